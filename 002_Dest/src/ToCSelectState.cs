/*
 * Pulses the colour of whatever object is currently selected in the floor-plan editor, stepping a
 * grey level up and down on every physics tick. FixedUpdate runs only when the program's current
 * port is 1. It then reads the selection from DrawWallSizeInfo in 3D mode or from DrawLineTo2D in
 * 2D mode and calls the matching routine. Both routines share the num/isAdd counter, so switching
 * between 2D and 3D keeps the pulse phase. Each routine picks its targets by the selected object's
 * tag and writes the same grey into sprites, textures or mesh materials.
 */
using UnityEngine;
using System.Collections.Generic;
using BrareNia;

public class ToCSelectState : MonoBehaviour
{
    /// <summary>
    /// Awake stores the instance here, so the field points at whichever instance ran Awake last.
    /// </summary>
    public static ToCSelectState current;
    /// <summary>
    /// Only written in the fallback 2D branch, where it holds the last tapped object whose texture
    /// gets the pulse colour.
    /// </summary>
    public GameObject Producte;

    private GameObject _new;

    /// <summary>
    /// Current grey level on a 0–255 scale. It moves by fixNum each tick, and because the bounds
    /// are checked after the colour is applied it swings between 140 and 260, which makes one full
    /// cycle 24 fixed updates.
    /// </summary>
    int num = 150;
    int fixNum = 10;
    /// <summary>
    /// Direction of the pulse: true counts up, false counts down.
    /// </summary>
    bool isAdd = true;

    void Start()
    {

    }
    void Awake()
    {
        current = this;
    }
    /// <summary>
    /// Nothing is coloured when no object is selected, but the counter is not reset either, so the
    /// next selection resumes from the current level.
    /// </summary>
    void FixedUpdate()
    {
        if (ShareMethods.currentProgramData.CurUsePort == 1)
        {
            if (ShareMethods.is3D)
            {
                if (DrawWallSizeInfo.current.currentObj != null)
                {
                    changeSpriteIs3D();
                }
                else { }
            }
            else
            {
                if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
                {
                    changeSpriteIs2D();
                }
            }
        }
    }
    /// <summary>
    /// Advances the counter, builds the grey, then dispatches on the tag of the 2D selection. Tags
    /// not listed fall through to the last tapped room object instead.
    /// </summary>
    void changeSpriteIs2D()
    {
        if (isAdd)
        {
            num = num + fixNum;
        }
        else
        {
            num = num - fixNum;
        }
        // An equal red, green and blue value gives a grey; for example num 200 gives about 0.78
        // per channel. At the top of the swing num is 260, so this value exceeds 1.
        Color c1 = new Color(num / 255.0f, num / 255.0f, num / 255.0f);
        if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Door")
        {
            // Doors are made of differently named child parts, and each part is looked up by name
            // under the selected object.
            GameObject obj_menshi = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "TuiLaMen");
            GameObject obj_left = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "LeftMenBan");
            GameObject obj_right = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "RightMenBan");
            GameObject obj_menban = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "MenBan");
            GameObject obj_menkuang = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "MenKuang");
            GameObject obj_men = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "Men");
            // Handles a single-leaf door (frame and one leaf). The next check handles a double
            // door with left and right leaves. Both checks and the sliding-door check run
            // independently, so more than one can apply.
            if (obj_men != null && obj_menkuang != null && obj_menban != null)
            {
                obj_men.GetComponent<UISprite>().color = c1;
                obj_menkuang.GetComponent<UISprite>().color = c1;
                obj_menban.GetComponent<UISprite>().color = c1;
            }
            if (obj_men != null && obj_menkuang != null && obj_left != null && obj_right != null)
            {
                obj_men.GetComponent<UISprite>().color = c1;
                obj_menkuang.GetComponent<UISprite>().color = c1;
                obj_left.GetComponent<UISprite>().color = c1;
                obj_right.GetComponent<UISprite>().color = c1;
            }
            if (obj_menshi != null)
            {
                obj_menshi.GetComponent<UISprite>().color = c1;
            }
        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Floor")
        {
            DrawLineTo2D.current.currentDrawLine2DProductObj.GetComponent<MeshRenderer>().material.color = c1;
            //根据名字去获取一堆GUID  用GUID去查找墙  让墙的颜色全变

            string name = DrawLineTo2D.current.currentDrawLine2DProductObj.name;//Floor_XXX_GUID

            // Floor object names carry a room GUID, so every room whose GUID occurs anywhere in
            // the name is matched by substring. If the room list is null or empty, only the floor
            // itself changes colour.
            List<GaiaRoom> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
            if (rooms != null && rooms.Count > 0)
            {
                foreach (GaiaRoom room in rooms)
                {
                    if (name.Contains(room.GUID))
                    {
                        // Records the clicked room as a side effect. If several rooms match, the
                        // last one in the list wins.
                        ShareMethods.currentClickRoomGUID = room.GUID;

                        List<GaiaWall> walls = room.GetWalls();
                        foreach (GaiaWall gw in walls)
                        {
                            // Each wall of the matched room is recoloured, together with its start
                            // and end point markers. Any of these that cannot be found is skipped.
                            GameObject wall = AccurateDrawShareMathods.current.get2DWallGObjByName(gw.GUID);//wallName（墙名 Wall_XXX_GUID）
                            if (wall != null)
                                wall.transform.GetComponent<UITexture>().color = c1;

                            GameObject wallPointStart = AccurateDrawShareMathods.current.get2DWallPoint(gw.StartingPoint.GUID);
                            GameObject wallPointEnd = AccurateDrawShareMathods.current.get2DWallPoint(gw.EndingPoint.GUID);
                            if (wallPointStart != null)
                                wallPointStart.GetComponent<UISprite>().color = c1;
                            if (wallPointEnd != null)
                                wallPointEnd.GetComponent<UISprite>().color = c1;
                        }
                    }
                }

            }
        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Wall")
        {
            GameObject wall = null;
            GameObject wallPointStart = null;
            GameObject wallPointEnd = null;

            wall = DrawLineTo2D.current.currentDrawLine2DProductObj;
            string wallName = DrawLineTo2D.current.currentDrawLine2DProductObj.name;//Wall_XXX_GUID
            // The full object name is passed to the lookup as the wall key.
            GaiaWall gw = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallName);
            if (gw != null)
            {
                wallPointStart = AccurateDrawShareMathods.current.get2DWallPoint(gw.StartingPoint.GUID);
                wallPointEnd = AccurateDrawShareMathods.current.get2DWallPoint(gw.EndingPoint.GUID);
                // All three visuals are recoloured together or not at all. If either endpoint
                // marker is missing, the wall stays uncoloured.
                if (wall != null && wallPointStart != null && wallPointEnd != null)
                {
                    wall.transform.GetComponent<UITexture>().color = c1;
                    wallPointStart.GetComponent<UISprite>().color = c1;
                    wallPointEnd.GetComponent<UISprite>().color = c1;
                }
            }
        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Window")
        {
            GameObject obj_back = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "LuoDiChuang");
            GameObject obj_ChuangHu = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "ChuangHu");
            GameObject obj_PiaoChuang = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "PiaoChuang");
            // Only the first window type found, in this order, is coloured, even if an object had
            // more than one of these children.
            if (obj_back != null)//落地窗
            {
                obj_back.GetComponent<UISprite>().color = c1;
            }
            else if (obj_ChuangHu != null)//窗强
            {
                obj_ChuangHu.GetComponent<UISprite>().color = c1;
            }
            else if (obj_PiaoChuang != null)//飘窗
            {
                obj_PiaoChuang.GetComponent<UISprite>().color = c1;
            }
        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj.tag == "Hole")
        {
            GameObject obj_lamen = ShareMethods.GetSubGameObjectBySubName(DrawLineTo2D.current.currentDrawLine2DProductObj, "TuiLaMen");
            if (obj_lamen != null)
            {
                obj_lamen.GetComponent<UISprite>().color = c1;
            }
        }

        else
        {
            // Any other tag uses the object last tapped in the room drawing rather than the 2D
            // selection, and expects it to carry a UITexture.
            Producte = DrawRoomScript.drawRoomScript.ontapGObj;
            Producte.GetComponent<UITexture>().color = c1;
        }

        // The bounds are tested after colouring. The colour at 260 or 140 is therefore shown once
        // before the direction flips.
        if (num > 255)
        {
            isAdd = false;
        }
        if (num < 150)
        {
            isAdd = true;
        }
    }
    /// <summary>
    /// Same counter step as in 2D, but it colours mesh materials by tag. For any other tag the
    /// counter still moves while nothing is coloured.
    /// </summary>
    void changeSpriteIs3D()
    {
        if (isAdd)
        {
            num = num + fixNum;
        }
        else
        {
            num = num - fixNum;
        }
        Color c1 = new Color(num / 255.0f, num / 255.0f, num / 255.0f);
        if (DrawWallSizeInfo.current.currentObj.CompareTag("Furniture"))
        {
            is3DFurnitureSetCloor(DrawWallSizeInfo.current.currentObj.gameObject, c1);
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Floor"))
        {
            is3DFloorSetCloor(DrawWallSizeInfo.current.currentObj.gameObject, c1);
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Wall"))
        {
            is3DWallSetCloor(DrawWallSizeInfo.current.currentObj.gameObject, c1);
        }
        else if (DrawWallSizeInfo.current.currentObj.CompareTag("Celling"))
        {
            is3DCellingSetCloor(DrawWallSizeInfo.current.currentObj.gameObject, c1);
        }

        if (num > 255)
        {
            isAdd = false;
        }
        if (num < 150)
        {
            isAdd = true;
        }
    }
    /// <summary>
    /// Furniture meshes sit under the object's first child, and only that child's direct children
    /// are coloured. The child named Furniture_XNT is left untouched, and so are children without a
    /// MeshRenderer.
    /// </summary>
    void is3DFurnitureSetCloor(GameObject obj, Color heibai)
    {
        GameObject go = obj.transform.GetChild(0).transform.gameObject;
        for (int i = go.transform.childCount - 1; i >= 0; i--)
        {
            if (go.transform.GetChild(i).gameObject.name != "Furniture_XNT")
            {
                if (go.transform.GetChild(i).gameObject.GetComponent<MeshRenderer>() != null)
                {
                    // Assigning through Renderer.material gives this renderer its own material
                    // instance, so other objects that share the original material are not tinted.
                    go.transform.GetChild(i).gameObject.GetComponent<MeshRenderer>().material.color = heibai;
                }
            }
        }
    }
    /// <summary>
    /// Floor, wall and ceiling are single meshes, so only the object's own renderer is tinted.
    /// These three setters are identical.
    /// </summary>
    void is3DFloorSetCloor(GameObject obj, Color heibai)
    {
        if (obj.transform.gameObject.GetComponent<MeshRenderer>() != null)
        {
            obj.GetComponent<MeshRenderer>().material.color = heibai;
        }
    }
    void is3DWallSetCloor(GameObject obj, Color heibai)
    {
        if (obj.transform.gameObject.GetComponent<MeshRenderer>() != null)
        {
            obj.GetComponent<MeshRenderer>().material.color = heibai;
        }
    }
    void is3DCellingSetCloor(GameObject obj, Color heibai)
    {
        if (obj.transform.gameObject.GetComponent<MeshRenderer>() != null)
        {
            obj.GetComponent<MeshRenderer>().material.color = heibai;
        }
    }
}
