/*
 * Shows selection feedback in the 3D view: a green outline around the picked object, its length,
 * width and height as screen labels, and red lines from the object to the nearest walls with
 * millimetre labels. Tap handlers set currentObj and currentXNT by raycast, group lookups and name
 * comparisons, and a second tap on the same object ends the selection through OnTapChooseEnd. Drag
 * handlers then switch on showObjectBounds and showWallSize, and refreshWallSize or
 * refreshWallSizeOfBoDaXian rebuild the four joints in wallLineJoint and wallSizeLines.
 * OnPostRender draws the lines with GL quads and OnGUI draws the labels, reading only the state
 * the input handlers left in these fields. setPro3DSizePoint must run after a selection change
 * before the outline corners and size labels match the new object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DrawWallSizeInfo : MonoBehaviour
{
    /// <summary>
    /// Gives static access to the instance. It is assigned in Awake, so when several instances
    /// exist the last one to wake is the one stored.
    /// </summary>
    public static DrawWallSizeInfo current;

    /// <summary>
    /// Switched on by taps and drag starts that land on the selected object, and switched off by
    /// OnTapChooseEnd. OnDragMoveUpDate rebuilds the distance lines only while both this flag and
    /// showObjectBounds are true.
    /// </summary>
    public static bool showWallSize = false;

    /// <summary>
    /// Gates the OnGUI labels. Together with the margin mode of ShareMethods, it also gates the red
    /// distance lines drawn in OnPostRender.
    /// </summary>
    public static bool showObjectBounds = false;

    /// <summary>
    /// Set only by the window, door and hole path of OnDragMoveUpDate. It keeps OnGUI running just
    /// as showObjectBounds does, and no method in this class sets it back to false.
    /// </summary>
    public static bool accurateShowObjectBounds = false;

    /// <summary>
    /// After a refresh this holds the up, down, left and right joints of wallLineJoint, in that
    /// order. OnGUI labels each shown entry at its center with its length. The list is emptied when
    /// a selection ends and at the start of every refresh.
    /// </summary>
    public static List<LineJoint> wallSizeLines = new List<LineJoint>();
    /// <summary>
    /// Holds the lasting up, down, left and right joints, whose values the two refresh methods
    /// overwrite through setValue. drawWallSize reads them, and their InBounds checks, directly
    /// from here.
    /// </summary>
    public static OnWallLineJoint wallLineJoint = new OnWallLineJoint();

    /// <summary>
    /// Replaced on each selection by a single LineJoint spanning the selected object's min and max
    /// bounds, and emptied by OnTapChooseEnd.
    /// </summary>
    public static List<LineJoint> furnitureBounds = new List<LineJoint>();

    /// <summary>
    /// GUI skin for every label. Its label text color is changed in place: white for the halo
    /// copies, then black for the final text.
    /// </summary>
    public GUISkin skin;
    /// <summary>
    /// Pass material for the red distance lines and for the GL.LINES box in drawObjectBounds.
    /// </summary>
    public Material matGL;
    /// <summary>
    /// Pass material for the green outline quads drawn by drawLine and drawLineByPoint.
    /// </summary>
    public Material matGreen;
    private Vector3 wallPoint = Vector3.zero;

    /// <summary>
    /// Size of each label rectangle in GUI pixels. A label is centered on its projected anchor by
    /// subtracting half of each size.
    /// </summary>
    private float labelWidth = 320f;
    private float labelHeight = 60f;

    /// <summary>
    /// The selection root, used to spot a second tap on the same thing by comparing names. It is
    /// the group node for grouped products, the hit's grandparent for ordinary products, and the
    /// hit object itself for patterned sheets, custom images and boDaXian items.
    /// </summary>
    public GameObject currentObj = null;
    /// <summary>
    /// The object that was actually hit. Its FurnitureInfo3D sizes, renderer and collider feed the
    /// outline, the size labels and refreshWallSize. A null value means nothing is selected.
    /// </summary>
    public GameObject currentXNT = null;
    /// <summary>
    /// The object whose level-1 group was last tinted. OnPostRender uses it to reset that group to
    /// white before tinting the current group.
    /// </summary>
    private GameObject lastDrawLine2DProductObj = null;
    /// <summary>
    /// The reference surface for refreshWallSize. A Wall tag switches to the measurements taken
    /// inside the wall's outline; any other object switches to floor or ceiling raycasts. A null
    /// value stops the refresh.
    /// </summary>
    private GameObject parentWall;
    /// <summary>
    /// When true, OnPostRender outlines the box between boDaXianLeftDown and boDaXianRightUp.
    /// OnTapChooseBoDaXian fills both corners from the bounding corners of the boDaXianFenQu
    /// points.
    /// </summary>
    public bool isBoDaXianDrawLine;
    public Vector3 boDaXianLeftDown;
    public Vector3 boDaXianRightUp;
    /// <summary>
    /// The group and the level-1 group of the product under the pointer when a drag starts. A
    /// non-null level-1 group makes drag updates and displayDistance treat the selection as a group
    /// and take its size from the group's realSize.
    /// </summary>
    private HouseGroupProduct cDragObjHouseGroup;
    private HouseGroupProduct cDragObjHouseGroupLeve1;
    /// <summary>
    /// Set when a drag starts on a selected product that lies in the currently clicked room and has
    /// the diaodeng, ceilingLine or tieQiang category. It changes the start height in
    /// refreshWallSize and the endpoint order in drawWallSize. Only OnTapChooseEnd resets it.
    /// </summary>
    public bool isMoveCeilPro;
    /// <summary>
    /// Toggled by OnTapChooseLight and OnTapChooseLightEnd. While it is true, OnPostRender outlines
    /// the collider of the first child of the light selected in CHouse3D.
    /// </summary>
    private bool isLightDrawLine;

    /// <summary>
    /// Results of the last four wall raycasts. drawWallSize skips any direction whose flag is
    /// false, so a side with no wall gets no line.
    /// </summary>
    private bool IsUp = true;
    private bool IsDown = true;
    private bool IsRight = true;
    private bool IsLeft = true;

    /// <summary>
    /// World-space anchors for the length, width and height labels. setPro3DSizePoint writes them
    /// and showFurSize reads them.
    /// </summary>
    private Vector3 proLengthCenter = Vector3.zero;
    private Vector3 proWidthCenter = Vector3.zero;
    private Vector3 proHeightCenter = Vector3.zero;
    /// <summary>
    /// World-space corners of the outline box, written by setPro3DSizePoint. P1 to P4 form one
    /// face, and P5 to P8 are the same face moved by the height, so each Pn and Pn+4 share a
    /// vertical edge.
    /// </summary>
    private Vector3 proP1Position = Vector3.zero;
    private Vector3 proP2Position = Vector3.zero;
    private Vector3 proP3Position = Vector3.zero;
    private Vector3 proP4Position = Vector3.zero;
    private Vector3 proP5Position = Vector3.zero;
    private Vector3 proP6Position = Vector3.zero;
    private Vector3 proP7Position = Vector3.zero;
    private Vector3 proP8Position = Vector3.zero;

    /// <summary>
    /// Thickness factor for drawLine and drawWallSize. The half-width is 1 / Screen.width *
    /// lineWidth * 0.5; at a screen width of 1920 that is about 0.0039 world units. Lines therefore
    /// get thinner in world space as the screen gets wider.
    /// </summary>
    private int lineWidth = 15;

    private void Awake()
    {
        current = this;
    }

    private void Start()
    {
    }

    void OnGUI()
    {
        // Labels are drawn only while a bounds flag is on. Margin mode labels the wall distances;
        // otherwise the selected object's own sizes are shown.
        if ((showObjectBounds || accurateShowObjectBounds))
        {
            if (ShareMethods.shareMethods.isShowMarginWall)
            {
                GUI.skin = skin;

                for (int i = 0; i < wallSizeLines.Count; i++)
                {
                    if (wallSizeLines[i].isShow && wallSizeLines[i].showLabel)
                    {
                        // WorldToScreenPoint puts its origin at the bottom-left, but GUI
                        // rectangles start at the top-left. That is why every Rect below uses
                        // Screen.height - y.
                        Vector3 guiP2 = GlobalObject.camera3D.WorldToScreenPoint(wallSizeLines[i].center);
                        // skin.label is changed in place, so every label drawn afterwards with
                        // this skin uses the color set last.
                        skin.label.normal.textColor = Color.white;

                        // The int cast cuts the length to whole hundredths, and the result is then
                        // multiplied by 10. A length of 1.2345 gives 123, then 1230 mm, so the
                        // shown value always ends in 0.
                        int dis = (int)(wallSizeLines[i].length * 100);

                        dis = dis * 10;

                        //画阴影
                        GUI.Label(new Rect(guiP2.x - labelWidth / 2f - 1f, Screen.height - guiP2.y - labelHeight / 2f - 1, labelWidth, labelHeight), string.Format("{0:0} mm", dis));
                        // With the white label just above, these four copies sit one pixel off in
                        // each diagonal direction. Together they form a halo around the black
                        // text, which is drawn last at the exact center.
                        GUI.Label(new Rect(guiP2.x - labelWidth / 2f + 1f, Screen.height - guiP2.y - labelHeight / 2f + 1, labelWidth, labelHeight), string.Format("{0:0} mm", dis));
                        GUI.Label(new Rect(guiP2.x - labelWidth / 2f + 1f, Screen.height - guiP2.y - labelHeight / 2f - 1, labelWidth, labelHeight), string.Format("{0:0} mm", dis));
                        GUI.Label(new Rect(guiP2.x - labelWidth / 2f - 1f, Screen.height - guiP2.y - labelHeight / 2f + 1, labelWidth, labelHeight), string.Format("{0:0} mm", dis));

                        //画文字
                        skin.label.normal.textColor = Color.black;
                        GUI.Label(new Rect(guiP2.x - labelWidth / 2f, Screen.height - guiP2.y - labelHeight / 2f, labelWidth, labelHeight), string.Format("{0:0} mm", dis));
                    }
                }
            }
            else if (currentXNT != null)
            {
                // The sizes stay 0 when the object has no FurnitureInfo3D or none of its four
                // DTOs; showFurSize then prints 0 three times.
                int length = 0;
                int with = 0;
                int height = 0;
                // The DTOs are tried in the order product, window, door, hole, and the first
                // non-null one wins. realSize must hold at least three underscore-separated
                // integers, such as "1200_600_750", or the index or int.Parse throws inside OnGUI.
                if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
                {
                    RoomProductDto _pro = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                    string[] xyz = _pro.realSize.Split('_');
                    length = int.Parse(xyz[0]);
                    with = int.Parse(xyz[1]);
                    height = int.Parse(xyz[2]);
                }
                else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null)
                {
                    string[] xyz = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto().realSize.Split('_');
                    length = int.Parse(xyz[0]);
                    with = int.Parse(xyz[1]);
                    height = int.Parse(xyz[2]);
                }
                else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null)
                {
                    string[] xyz = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto().realSize.Split('_');
                    length = int.Parse(xyz[0]);
                    with = int.Parse(xyz[1]);
                    height = int.Parse(xyz[2]);
                }
                else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto() != null)
                {
                    string[] xyz = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto().realSize.Split('_');
                    length = int.Parse(xyz[0]);
                    with = int.Parse(xyz[1]);
                    height = int.Parse(xyz[2]);
                }
                // The labels are placed at the anchors last stored by setPro3DSizePoint, not at
                // positions worked out in this method.
                showFurSize(length, with, height);
            }
        }
    }

    /// <summary>
    /// Draws the three numbers, with no unit, at the length, width and height anchors. Each gets
    /// the same one-pixel white halo and black text as the wall labels.
    /// </summary>
    void showFurSize(int length, int width, int height)
    {
        GUI.skin = skin;
        Vector3 guiP2 = GlobalObject.camera3D.WorldToScreenPoint(proLengthCenter);

        skin.label.normal.textColor = Color.white;

        //画阴影
        GUI.Label(new Rect(guiP2.x - labelWidth / 2f - 1f, Screen.height - guiP2.y - labelHeight / 2f - 1, labelWidth, labelHeight), string.Format("{0:0}", length));
        GUI.Label(new Rect(guiP2.x - labelWidth / 2f + 1f, Screen.height - guiP2.y - labelHeight / 2f + 1, labelWidth, labelHeight), string.Format("{0:0}", length));
        GUI.Label(new Rect(guiP2.x - labelWidth / 2f + 1f, Screen.height - guiP2.y - labelHeight / 2f - 1, labelWidth, labelHeight), string.Format("{0:0}", length));
        GUI.Label(new Rect(guiP2.x - labelWidth / 2f - 1f, Screen.height - guiP2.y - labelHeight / 2f + 1, labelWidth, labelHeight), string.Format("{0:0}", length));

        //画文字
        skin.label.normal.textColor = Color.black;
        GUI.Label(new Rect(guiP2.x - labelWidth / 2f, Screen.height - guiP2.y - labelHeight / 2f, labelWidth, labelHeight), string.Format("{0:0}", length));

        Vector3 guiP21 = GlobalObject.camera3D.WorldToScreenPoint(proWidthCenter);

        skin.label.normal.textColor = Color.white;

        //画阴影
        GUI.Label(new Rect(guiP21.x - labelWidth / 2f - 1f, Screen.height - guiP21.y - labelHeight / 2f - 1, labelWidth, labelHeight), string.Format("{0:0}", width));
        GUI.Label(new Rect(guiP21.x - labelWidth / 2f + 1f, Screen.height - guiP21.y - labelHeight / 2f + 1, labelWidth, labelHeight), string.Format("{0:0}", width));
        GUI.Label(new Rect(guiP21.x - labelWidth / 2f + 1f, Screen.height - guiP21.y - labelHeight / 2f - 1, labelWidth, labelHeight), string.Format("{0:0}", width));
        GUI.Label(new Rect(guiP21.x - labelWidth / 2f - 1f, Screen.height - guiP21.y - labelHeight / 2f + 1, labelWidth, labelHeight), string.Format("{0:0}", width));

        //画文字
        skin.label.normal.textColor = Color.black;
        GUI.Label(new Rect(guiP21.x - labelWidth / 2f, Screen.height - guiP21.y - labelHeight / 2f, labelWidth, labelHeight), string.Format("{0:0}", width));


        Vector3 guiP22 = GlobalObject.camera3D.WorldToScreenPoint(proHeightCenter);

        skin.label.normal.textColor = Color.white;

        //画阴影
        GUI.Label(new Rect(guiP22.x - labelWidth / 2f - 1f, Screen.height - guiP22.y - labelHeight / 2f - 1, labelWidth, labelHeight), string.Format("{0:0}", height));
        GUI.Label(new Rect(guiP22.x - labelWidth / 2f + 1f, Screen.height - guiP22.y - labelHeight / 2f + 1, labelWidth, labelHeight), string.Format("{0:0}", height));
        GUI.Label(new Rect(guiP22.x - labelWidth / 2f + 1f, Screen.height - guiP22.y - labelHeight / 2f - 1, labelWidth, labelHeight), string.Format("{0:0}", height));
        GUI.Label(new Rect(guiP22.x - labelWidth / 2f - 1f, Screen.height - guiP22.y - labelHeight / 2f + 1, labelWidth, labelHeight), string.Format("{0:0}", height));

        //画文字
        skin.label.normal.textColor = Color.black;
        GUI.Label(new Rect(guiP22.x - labelWidth / 2f, Screen.height - guiP22.y - labelHeight / 2f, labelWidth, labelHeight), string.Format("{0:0}", height));
    }

    /// <summary>
    /// Unity calls OnPostRender only on scripts attached to a camera, after that camera has
    /// rendered. The GL calls below therefore take their vertices as world coordinates under that
    /// camera's matrices.
    /// </summary>
    void OnPostRender()
    {
        // Distance lines need the bounds flag, margin mode and at least one joint in the list.
        if (showObjectBounds && ShareMethods.shareMethods.isShowMarginWall && wallSizeLines.Count > 0)
        {
            drawWallSize();
        }
        // In margin mode only the distance lines are drawn. The selection outline, the boDaXian
        // box and the light box are all skipped.
        if (ShareMethods.shareMethods.isShowMarginWall)
        {
            return;
        }
        //以下代码为花纹显示边框
        if (currentXNT != null)
        {
            // The previous group is reset to white first and the current group is then tinted
            // again. As a result, every frame re-tints the whole group.
            if (lastDrawLine2DProductObj != null)
            {
                setGroupObjsColor(lastDrawLine2DProductObj, Color.white);
                lastDrawLine2DProductObj = null;
            }
            // A grouped product is outlined as its whole level-1 group, not as the part that was
            // hit.
            HouseGroupProduct cLastHouseGroup = getFirstGroup(currentXNT);
            if (cLastHouseGroup != null)
            {
                if (lastDrawLine2DProductObj == null)
                    lastDrawLine2DProductObj = currentXNT;
                setGroupObjsColor(currentXNT, ShareMethods.shareMethods.currentClickGroupColor);
                Vector3 tmpLeftDownP3;
                tmpLeftDownP3 = new Vector3();
                Vector3 tmpRightUpP3;
                tmpRightUpP3 = new Vector3();
                GameObject cGroupNodeObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cLastHouseGroup.GUID);
                if (cGroupNodeObj != null)
                {
                    // Only the first two parts are used. The x half-extent is part 0 / exceptNum /
                    // 2 and the z half-extent is part 1 / exceptNum / 2, both around the group
                    // node's localPosition; y runs from 0 to 1. With fewer than two parts, no box
                    // is drawn.
                    string[] realsize = cLastHouseGroup.realSize.Split('_');
                    if (realsize.Length >= 2)
                    {
                        tmpLeftDownP3 = new Vector3(cGroupNodeObj.transform.localPosition.x - float.Parse(realsize[0]) / ShareMethods.exceptNum / 2, 0, cGroupNodeObj.transform.localPosition.z - float.Parse(realsize[1]) / ShareMethods.exceptNum / 2);
                        tmpRightUpP3 = new Vector3(cGroupNodeObj.transform.localPosition.x + float.Parse(realsize[0]) / ShareMethods.exceptNum / 2, 1, cGroupNodeObj.transform.localPosition.z + float.Parse(realsize[1]) / ShareMethods.exceptNum / 2);
                        drawLine(tmpLeftDownP3, tmpRightUpP3);
                    }
                }
            }
            else
            {

                Vector3 min = Vector3.zero;
                Vector3 max = Vector3.zero;
                if (currentXNT.CompareTag("3DFloorMarkTag") || currentXNT.CompareTag("3DWallMarkTag") || currentXNT.CompareTag("3DBeamTag"))
                {
                    min = currentXNT.GetComponent<BoxCollider>().bounds.min;
                    max = currentXNT.GetComponent<BoxCollider>().bounds.max;
                }
                else
                {
                    min = currentXNT.GetComponent<Renderer>().bounds.min;
                    max = currentXNT.GetComponent<Renderer>().bounds.max;
                }

                if (currentXNT.CompareTag("CeilingPartitionFloor"))
                {
                    min = min - new Vector3(0.1f, 0, 0.1f);
                    max = max + new Vector3(0.1f, 0, 0.1f);
                }

                // The outline comes from the eight corners cached by setPro3DSizePoint. After a
                // selection change, that method has to run before the box matches the new object.
                drawLineByPoint();
            }

        }
        //以下代码为提大吸线显示边框
        if (isBoDaXianDrawLine)
        {
            // The boDaXian box is drawn whenever its flag is set, whether or not currentXNT is
            // set. Its height runs from 0 to 0.05, as set by OnTapChooseBoDaXian.
            drawLine(boDaXianLeftDown, boDaXianRightUp);
        }

        //以下代码为画灯带的bounds
        if (isLightDrawLine)
        {
            // The selected light needs at least one child, and that child needs a BoxCollider;
            // GetChild(0) throws when there are no children.
            if (CHouse3D.cHouse3D.curTapOneSelectLight != null && CHouse3D.cHouse3D.curTapOneSelectLight.transform != null)
            {
                Vector3 lightMin = CHouse3D.cHouse3D.curTapOneSelectLight.transform.GetChild(0).GetComponent<BoxCollider>().bounds.min;
                Vector3 lightMax = CHouse3D.cHouse3D.curTapOneSelectLight.transform.GetChild(0).GetComponent<BoxCollider>().bounds.max;
                drawLine(lightMin, lightMax);
            }
        }
    }

    /// <summary>
    /// Builds the eight outline corners and the three label anchors for currentXNT in world space.
    /// It reads length, width and height from the first available DTO and divides each by 1000, so
    /// "1200_600_750" gives 1.2, 0.6 and 0.75. It then lays out a box in the object's local space:
    /// x across the length, y across the width and z along the height.
    /// </summary>
    public void setPro3DSizePoint()
    {
        if (currentXNT != null)
        {
            float length = 0;
            float with = 0;
            float height = 0;
            // Only products can set this, not windows, doors or holes. For the four ceiling sorts
            // below, the box hangs from the object's origin down to minus the height instead of
            // rising to plus the height.
            bool isDiaoDing = false;
            if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
            {
                RoomProductDto _pro = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                string[] realsize = _pro.realSize.Split('_');
                length = float.Parse(realsize[0]) / 1000;
                with = float.Parse(realsize[1]) / 1000;
                height = float.Parse(realsize[2]) / 1000;

                Debug.Log("_pro.wallGUID = " + _pro.wallGUID);
                if (currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultDiaoDing ||
                    currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultDiaoDengID ||
                    currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultXiDingDengID ||
                    currentXNT.GetComponent<FurnitureInfo3D>().myProSort == ProduceSortList.defaultLiang)
                {
                    isDiaoDing = true;
                }
            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null)
            {
                string[] realsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto().realSize.Split('_');
                length = float.Parse(realsize[0]) / 1000;
                with = float.Parse(realsize[1]) / 1000;
                height = float.Parse(realsize[2]) / 1000;
            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null)
            {
                string[] realsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto().realSize.Split('_');
                length = float.Parse(realsize[0]) / 1000;
                with = float.Parse(realsize[1]) / 1000;
                height = float.Parse(realsize[2]) / 1000;
            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto() != null)
            {
                string[] realsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto().realSize.Split('_');
                length = float.Parse(realsize[0]) / 1000;
                with = float.Parse(realsize[1]) / 1000;
                height = float.Parse(realsize[2]) / 1000;
            }

            // The temporary child has the object's position and no local rotation, so its
            // localPosition starts at zero. Each local point assigned below is read back as a
            // world position through the parent's full transform, scale included.
            GameObject tmpObj = new GameObject();
            tmpObj.transform.position = currentXNT.transform.position;
            tmpObj.transform.parent = currentXNT.transform;
            tmpObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

            Vector3 tmpP1 = Vector3.zero;
            Vector3 tmpP2 = Vector3.zero;
            Vector3 tmpP3 = Vector3.zero;
            Vector3 tmpP4 = Vector3.zero;
            Vector3 tmpP5 = Vector3.zero;
            Vector3 tmpP6 = Vector3.zero;
            // Plain objects get their first face at local z 0 and rise to the height. Ceiling
            // sorts get their first face at minus the height and end at z 0.
            if (isDiaoDing)
            {
                Debug.Log("111111");

                tmpP1 = new Vector3(tmpObj.transform.localPosition.x - length / 2, tmpObj.transform.localPosition.y - with / 2, tmpObj.transform.localPosition.z - height);
                tmpP2 = new Vector3(tmpObj.transform.localPosition.x + length / 2, tmpObj.transform.localPosition.y - with / 2, tmpObj.transform.localPosition.z - height);
                tmpP3 = new Vector3(tmpObj.transform.localPosition.x + length / 2, tmpObj.transform.localPosition.y + with / 2, tmpObj.transform.localPosition.z - height);
                tmpP4 = new Vector3(tmpObj.transform.localPosition.x - length / 2, tmpObj.transform.localPosition.y + with / 2, tmpObj.transform.localPosition.z - height);
                tmpP5 = new Vector3(tmpObj.transform.localPosition.x + length / 2, tmpObj.transform.localPosition.y - with / 2, tmpObj.transform.localPosition.z - height);
                tmpP6 = new Vector3(tmpObj.transform.localPosition.x + length / 2, tmpObj.transform.localPosition.y - with / 2, tmpObj.transform.localPosition.z);
            }
            else
            {
                tmpP1 = new Vector3(tmpObj.transform.localPosition.x - length / 2, tmpObj.transform.localPosition.y - with / 2, tmpObj.transform.localPosition.z);
                tmpP2 = new Vector3(tmpObj.transform.localPosition.x + length / 2, tmpObj.transform.localPosition.y - with / 2, tmpObj.transform.localPosition.z);
                tmpP3 = new Vector3(tmpObj.transform.localPosition.x + length / 2, tmpObj.transform.localPosition.y + with / 2, tmpObj.transform.localPosition.z);
                tmpP4 = new Vector3(tmpObj.transform.localPosition.x - length / 2, tmpObj.transform.localPosition.y + with / 2, tmpObj.transform.localPosition.z);
                tmpP5 = new Vector3(tmpObj.transform.localPosition.x + length / 2, tmpObj.transform.localPosition.y - with / 2, tmpObj.transform.localPosition.z);
                tmpP6 = new Vector3(tmpObj.transform.localPosition.x + length / 2, tmpObj.transform.localPosition.y - with / 2, tmpObj.transform.localPosition.z + height);
            }

            // One transform is reused for every point, and each assignment to localPosition is
            // read back through position straight away. Each pair must therefore stay together in
            // this order.
            tmpObj.transform.localPosition = tmpP1;
            proP1Position = tmpObj.transform.position;
            tmpObj.transform.localPosition = tmpP2;
            proP2Position = tmpObj.transform.position;
            tmpObj.transform.localPosition = tmpP3;
            proP3Position = tmpObj.transform.position;
            tmpObj.transform.localPosition = tmpP4;
            proP4Position = tmpObj.transform.position;

            // P5 to P8 repeat P1 to P4, raised by the height along local z.
            tmpObj.transform.localPosition = new Vector3(tmpP1.x, tmpP1.y, tmpP1.z + height);
            proP5Position = tmpObj.transform.position;
            tmpObj.transform.localPosition = new Vector3(tmpP2.x, tmpP2.y, tmpP2.z + height);
            proP6Position = tmpObj.transform.position;
            tmpObj.transform.localPosition = new Vector3(tmpP3.x, tmpP3.y, tmpP3.z + height);
            proP7Position = tmpObj.transform.position;
            tmpObj.transform.localPosition = new Vector3(tmpP4.x, tmpP4.y, tmpP4.z + height);
            proP8Position = tmpObj.transform.position;

            // GetCenterPoint returns a Vector2, so the z component becomes 0 when the result is
            // assigned to localPosition. The length anchor uses the x and y it returns for P1 and
            // P2, and the width anchor uses those it returns for P2 and P3.
            Vector2 sp = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(tmpP1, tmpP2);
            tmpObj.transform.localPosition = sp;
            proLengthCenter = tmpObj.transform.position;

            sp = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(tmpP2, tmpP3);
            tmpObj.transform.localPosition = sp;
            proWidthCenter = tmpObj.transform.position;

            // MoveTowards by half the P2 to P6 distance stops at the midpoint of that vertical
            // edge, in world space.
            proHeightCenter = Vector3.MoveTowards(proP2Position, proP6Position, Vector3.Distance(proP2Position, proP6Position) / 2);

            // Destroy removes the helper at the end of the frame; only the positions read from it
            // are kept.
            Destroy(tmpObj);
        }
    }

    /// <summary>
    /// Draws the twelve edges of the cached box P1 to P8 as thin green quads. It uses a fixed
    /// half-width of 0.01 world units instead of the screen-based width of drawLine.
    /// </summary>
    private void drawLineByPoint()
    {
        GL.PushMatrix();

        // Points come in pairs, one pair per edge: four edges of the first face, four of the
        // opposite face, then the four edges joining each Pn to Pn+4. That makes 24 points.
        List<Vector3> points = new List<Vector3>();

        points.Add(proP1Position);
        points.Add(proP2Position);
        points.Add(proP2Position);
        points.Add(proP3Position);
        points.Add(proP3Position);
        points.Add(proP4Position);
        points.Add(proP4Position);
        points.Add(proP1Position);

        points.Add(proP5Position);
        points.Add(proP6Position);
        points.Add(proP6Position);
        points.Add(proP7Position);
        points.Add(proP7Position);
        points.Add(proP8Position);
        points.Add(proP8Position);
        points.Add(proP5Position);

        points.Add(proP1Position);
        points.Add(proP5Position);

        points.Add(proP2Position);
        points.Add(proP6Position);

        points.Add(proP3Position);
        points.Add(proP7Position);

        points.Add(proP4Position);
        points.Add(proP8Position);

        int p = points.Count;

        float width = 0.01f;

        matGreen.SetPass(0);
        GL.Begin(GL.QUADS);

        for (int i = 0; i < (p / 2); i++)
        {

            Vector3 dir;
            dir = new Vector3();

            // The offset is the edge vector with two axes swapped, scaled to width. For an edge
            // with equal y, x and z are swapped, so an edge along x, (dx,0,0), gets an offset
            // along z and the quad lies flat. Otherwise the axes are rotated, so a vertical edge,
            // (0,dy,0), also gets an offset along z. A zero-length edge gives a zero offset and a
            // collapsed quad.
            if (points[i * 2].y == points[i * 2 + 1].y)
            {
                dir = (new Vector3(points[i * 2].z, points[i * 2].y, points[i * 2].x) - new Vector3(points[i * 2 + 1].z, points[i * 2 + 1].y, points[i * 2 + 1].x)).normalized * width;
            }
            else
            {
                dir = (new Vector3(points[i * 2].z, points[i * 2].x, points[i * 2].y) - new Vector3(points[i * 2 + 1].z, points[i * 2 + 1].x, points[i * 2 + 1].y)).normalized * width;
            }

            Vector3 vec1 = new Vector3(points[i * 2].x, points[i * 2].y, points[i * 2].z);
            Vector3 vec2 = new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].y, points[i * 2 + 1].z);

            // The four corners run around the edge in this order: start minus offset, start plus
            // offset, end plus offset, end minus offset.
            GL.Vertex(vec1 - dir);
            GL.Vertex(vec1 + dir);
            GL.Vertex(vec2 + dir);
            GL.Vertex(vec2 - dir);
        }

        GL.End();

        GL.PopMatrix();
    }

    /// <summary>
    /// Drops the current object without the rest of OnTapChooseEnd. The group tint is reset and
    /// currentXNT and lastDrawLine2DProductObj are cleared. currentObj, the flags and the line
    /// lists are kept.
    /// </summary>
    public void setCurrentXNTNull()
    {
        if (currentXNT != null)
        {
            HouseGroupProduct cLastHouseGroup = getFirstGroup(currentXNT);
            ShareMethods.shareMethods.AddLogStrMessage("setCurrentXNTNull cHouseLeve1Group =" + cLastHouseGroup);
            if (cLastHouseGroup != null)
            {
                setGroupObjsColor(currentXNT, Color.white);
            }
            currentXNT = null;
            lastDrawLine2DProductObj = null;
        }
    }

    /// <summary>
    /// 获取它所属的一级组，没有则为null
    /// </summary>
    private HouseGroupProduct getFirstGroup(GameObject cObj)
    {
        // Returns the second out value of GetProductInGroupAndLevel1Group; the direct group is
        // discarded. The result is null for a null object, an object with no FurnitureInfo3D on it
        // or its children, a null GUID, or a GUID with no product.
        HouseGroupProduct cGroup = null;
        if (cObj != null)
        {
            // GetComponentInChildren checks the object itself first and then its children. A node
            // that keeps its info on a child therefore still resolves.
            FurnitureInfo3D furNitureInfo3DScript = cObj.GetComponentInChildren<FurnitureInfo3D>();

            if (furNitureInfo3DScript != null && furNitureInfo3DScript.myProGUID != null)
            {
                RoomProductDto _pro = ShareMethods.GetProductDataByGUID(furNitureInfo3DScript.myProGUID);
                HouseGroupProduct tmpClickHouseGroup = null;
                if (_pro != null)
                {
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_pro.gUID, out tmpClickHouseGroup, out cGroup);
                }
            }
        }

        return cGroup;
    }
    /// <summary>
    /// 设置组内所有产品的颜色
    /// </summary>
    private void setGroupObjsColor(GameObject cObj, Color cColor)
    {
        // Every sub-product of the level-1 group is tinted, not only cObj. For each product
        // object, renderers on its direct children and on their children get cColor, two levels
        // deep; the product object's own renderer is left alone.
        HouseGroupProduct cGroup = getFirstGroup(cObj);
        ShareMethods.shareMethods.AddLogStrMessage("setGroupObjsColor clastHouseLeve1Group =" + cGroup);
        if (cGroup != null)
        {
            List<string> groupSubProductGUIDs = ShareMethods.shareMethods.GetGroupAllSubProduct(cGroup);//获取一级组下产品的guid
            if (groupSubProductGUIDs != null && groupSubProductGUIDs.Count > 0)
            {
                for (int i = 0; i < groupSubProductGUIDs.Count; i++)
                {
                    GameObject groupPro = ShareMethods.GetProduct3DGObj(groupSubProductGUIDs[i]);
                    if (groupPro != null && groupPro.transform.childCount > 0)
                    {
                        for (int j = 0; j < groupPro.transform.childCount; j++)
                        {
                            GameObject cObj1 = groupPro.transform.GetChild(j).gameObject;
                            if (cObj1 != null)
                            {
                                if (cObj1.GetComponent<Renderer>() != null)
                                {
                                    // Reading Renderer.material gives this renderer its own
                                    // material instance, so the tint does not reach other objects
                                    // that share the material.
                                    cObj1.GetComponent<Renderer>().material.color = cColor;
                                }

                                if (cObj1.transform.childCount > 0)
                                {
                                    for (int k = 0; k < cObj1.transform.childCount; k++)
                                    {
                                        GameObject cObj2 = cObj1.transform.GetChild(k).gameObject;
                                        if (cObj2.GetComponent<Renderer>() != null)
                                        {
                                            // Grandchildren with alpha below 1 keep their color,
                                            // so transparent parts are not made opaque. Direct
                                            // children get no such check.
                                            if (cObj2.GetComponent<Renderer>().material.color.a < 1) continue;
                                            cObj2.GetComponent<Renderer>().material.color = cColor;
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws the twelve edges of the axis-aligned box between min and max as green quads, with a
    /// half-width that follows the screen width. The point list and the quad layout match
    /// drawLineByPoint.
    /// </summary>
    private void drawLine(Vector3 min, Vector3 max)
    {
        GL.PushMatrix();

        List<Vector3> points = new List<Vector3>();

        points.Add(new Vector3(min.x, min.y, min.z));
        points.Add(new Vector3(min.x, min.y, max.z));
        points.Add(new Vector3(min.x, min.y, max.z));
        points.Add(new Vector3(max.x, min.y, max.z));
        points.Add(new Vector3(max.x, min.y, max.z));
        points.Add(new Vector3(max.x, min.y, min.z));
        points.Add(new Vector3(max.x, min.y, min.z));
        points.Add(new Vector3(min.x, min.y, min.z));

        points.Add(new Vector3(min.x, max.y, min.z));
        points.Add(new Vector3(min.x, max.y, max.z));
        points.Add(new Vector3(min.x, max.y, max.z));
        points.Add(new Vector3(max.x, max.y, max.z));
        points.Add(new Vector3(max.x, max.y, max.z));
        points.Add(new Vector3(max.x, max.y, min.z));
        points.Add(new Vector3(max.x, max.y, min.z));
        points.Add(new Vector3(min.x, max.y, min.z));

        points.Add(new Vector3(min.x, min.y, min.z));
        points.Add(new Vector3(min.x, max.y, min.z));

        points.Add(new Vector3(min.x, min.y, max.z));
        points.Add(new Vector3(min.x, max.y, max.z));

        points.Add(new Vector3(max.x, min.y, max.z));
        points.Add(new Vector3(max.x, max.y, max.z));

        points.Add(new Vector3(max.x, min.y, min.z));
        points.Add(new Vector3(max.x, max.y, min.z));

        int p = points.Count;

        float width = 1f / Screen.width * lineWidth * 0.5f;

        matGreen.SetPass(0);
        GL.Begin(GL.QUADS);

        for (int i = 0; i < (p / 2); i++)
        {

            Vector3 dir;
            dir = new Vector3();

            if (points[i * 2].y == points[i * 2 + 1].y)
            {
                dir = (new Vector3(points[i * 2].z, points[i * 2].y, points[i * 2].x) - new Vector3(points[i * 2 + 1].z, points[i * 2 + 1].y, points[i * 2 + 1].x)).normalized * width;
            }
            else
            {
                dir = (new Vector3(points[i * 2].z, points[i * 2].x, points[i * 2].y) - new Vector3(points[i * 2 + 1].z, points[i * 2 + 1].x, points[i * 2 + 1].y)).normalized * width;
            }

            Vector3 vec1 = new Vector3(points[i * 2].x, points[i * 2].y, points[i * 2].z);
            Vector3 vec2 = new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].y, points[i * 2 + 1].z);

            GL.Vertex(vec1 - dir);
            GL.Vertex(vec1 + dir);
            GL.Vertex(vec2 + dir);
            GL.Vertex(vec2 - dir);
        }

        GL.End();

        GL.PopMatrix();
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// 点击家具
    /// </summary>
    public void onTapChooseBegin(int fingerIndex, Vector2 fingerPos)
    {
        // Taps do nothing while the 3D view is locked or cloud lights are being set.
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin");
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(fingerPos);
        
        RaycastHit hit;
        // Every layer except layer 15 is tested, up to a distance of 10000.
        LayerMask mask = ~(1 << 15);
        if (Physics.Raycast(ray, out hit, 10000, mask.value))
        {
            // Only the Furniture and CustomImage tags select something. Any other hit, like a
            // miss, resets the group tint and clears currentXNT, but leaves currentObj as it was.
            if (hit.transform.CompareTag("Furniture"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin Furniture");
                if (hit.transform.gameObject.GetComponent<FurnitureInfo3D>() != null)
                {
                    FurnitureInfo3D furNitureInfo3DScript = hit.transform.gameObject.GetComponent<FurnitureInfo3D>();

                    RoomProductDto _pro = ShareMethods.GetProductDataByGUID(furNitureInfo3DScript.myProGUID);
                    // Grouped products are tested first, then patterned sheets, then all other
                    // products. The branch taken decides what currentObj refers to.
                    HouseGroupProduct cHouseLeve1Group = getFirstGroup(hit.transform.gameObject);
                    if (cHouseLeve1Group != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin cHouseLeve1Group!=null");
                        GameObject obj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
                        currentObj = obj;
                        currentXNT = hit.transform.gameObject;
                        parentWall = currentXNT;
                        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin cHouseLeve1Group!=null end");
                    }
                    else if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_pro))//单个花纹片材
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin is pinhua ");
                        // A second tap on an object with the same name ends the selection instead
                        // of selecting it again. Identity is by name, so two objects that share a
                        // name count as one.
                        if (currentObj != null && currentObj.name == hit.transform.name)
                        {
                            OnTapChooseEnd();
                            return;
                        }
                        currentObj = hit.transform.gameObject;
                        currentXNT = hit.transform.gameObject;
                        isBoDaXianDrawLine = false;

                        // A MeshRenderer is added when missing, so that the Renderer bounds read
                        // below exist. The added component stays on the object.
                        UnityEngine.MeshRenderer cRenderer = currentXNT.GetComponent<MeshRenderer>();
                        if (cRenderer == null)
                            cRenderer = currentXNT.AddComponent<MeshRenderer>();

                        // After any of these selections, furnitureBounds holds exactly one entry.
                        furnitureBounds.Clear();
                        furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));

                        showWallSize = true;
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont pinhua ");
                        // An ordinary product needs a grandparent, which becomes currentObj.
                        // Without one, the tap ends the selection.
                        if (hit.transform.parent == null || hit.transform.parent.parent == null)
                        {
                            OnTapChooseEnd();
                            return;
                        }
                        // For these products, a repeat tap ends the selection only when
                        // fingerIndex is 1.
                        if (fingerIndex == 1 && currentObj != null && currentObj.name == hit.transform.parent.parent.name)
                        {
                            OnTapChooseEnd();
                            return;
                        }
                        currentObj = hit.transform.parent.parent.gameObject;
                        currentXNT = hit.transform.gameObject;
                        isBoDaXianDrawLine = false;
                        // parentWall defaults to the great-grandparent. If that object is tagged
                        // WallParent and its name lacks WallMesh, its child WallMesh_A is used
                        // instead; that child must exist, or the next step throws.
                        if (hit.transform.parent != null && hit.transform.parent.parent != null && hit.transform.parent.parent.parent != null)
                        {
                            parentWall = hit.transform.parent.parent.parent.gameObject;
                        }
                        else
                        {
                            parentWall = null;
                        }
                        if (hit.transform.parent != null && hit.transform.parent.parent != null && hit.transform.parent.parent.parent != null &&
                            hit.transform.parent.parent.parent.CompareTag("WallParent") && parentWall != null)
                        {
                            if (!parentWall.name.Contains("WallMesh"))
                            {
                                Transform WallMeshTf = parentWall.transform.FindChild("WallMesh_A");
                                parentWall = WallMeshTf.gameObject;
                            }
                        }
                        // A product with a wallGUID overrides the scene nesting. The child
                        // WallMesh_A under that wall's 3D object becomes parentWall.
                        if (_pro != null)
                        {
                            if (_pro.wallGUID != null && _pro.wallGUID != string.Empty)
                            {
                                RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_pro.wallGUID);
                                if (_wall != null)
                                {
                                    GameObject wall = ShareMethods.GetWall3DGObj(_wall);
                                    if (wall != null)
                                    {
                                        Transform WallMeshTf = wall.transform.FindChild("WallMesh_A");
                                        parentWall = WallMeshTf.gameObject;
                                    }
                                }

                            }
                        }

                        UnityEngine.MeshRenderer cRenderer = currentXNT.GetComponent<MeshRenderer>();
                        if (cRenderer == null)
                            cRenderer = currentXNT.AddComponent<MeshRenderer>();

                        furnitureBounds.Clear();
                        furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));

                        showWallSize = true;

                        if (currentXNT.GetComponent<BoxCollider>() != null)
                        {
                            currentXNT.GetComponent<BoxCollider>().enabled = true;
                        }
                    }
                }
            }
            else if (hit.transform.CompareTag("CustomImage"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage 111");
                // Custom images are selected like patterned sheets: the hit becomes both
                // currentObj and currentXNT, with the same name-based toggle.
                if (currentObj != null && currentObj.name == hit.transform.name)
                {
                    OnTapChooseEnd();
                    return;
                }
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage 222");
                currentObj = hit.transform.gameObject;
                currentXNT = hit.transform.gameObject;
                isBoDaXianDrawLine = false;

                UnityEngine.MeshRenderer cRenderer = currentXNT.GetComponent<MeshRenderer>();
                if (cRenderer == null)
                    cRenderer = currentXNT.AddComponent<MeshRenderer>();
                furnitureBounds.Clear();
                furnitureBounds.Add(new LineJoint(currentXNT.GetComponent<Renderer>().bounds.min, currentXNT.GetComponent<Renderer>().bounds.max));

                showWallSize = true;
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin CustomImage end");
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin else");
                HouseGroupProduct cLastHouseGroup = getFirstGroup(currentXNT);
                if (cLastHouseGroup != null)
                {
                    setGroupObjsColor(currentXNT, Color.white);
                }
                currentXNT = null;
                lastDrawLine2DProductObj = null;
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin else end");
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont hit");
            if (currentXNT != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin currentXNT != null");
                HouseGroupProduct cLastHouseGroup = getFirstGroup(currentXNT);
                if (cLastHouseGroup != null)
                {
                    setGroupObjsColor(currentXNT, Color.white);
                }
                currentXNT = null;
                lastDrawLine2DProductObj = null;
            }
            ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose Begin dont hit end");
        }
        ShareMethods.shareMethods.AddLogStrMessage("on Tap Choose end");
    }

    /// <summary>
    /// 点击了灯带，显示灯带大小
    /// </summary>
    public void OnTapChooseLight()
    {
        isLightDrawLine = true;
    }
    /// <summary>
    /// 取消灯带示意
    /// </summary>
    public void OnTapChooseLightEnd()
    {
        isLightDrawLine = false;
    }

    /// <summary>
    /// 点击提大吸线
    /// </summary>
    public void OnTapChooseBoDaXian(int fingerIndex, GameObject cBoObj)
    {
        // Uses the same guards as a normal tap. A tap on the object already selected, matched by
        // name, only ends the selection. Otherwise the previous selection is ended first and then
        // replaced.
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            return;
        }
        if (currentObj != null && currentObj.name == cBoObj.transform.name)
        {
            OnTapChooseEnd();
            return;
        }

        OnTapChooseEnd();
        // cBoObj must carry FurnitureInfo3D. A null boDaXianDto selects nothing new after the
        // earlier OnTapChooseEnd.
        BoDaXianDto _boDaXian = cBoObj.GetComponent<FurnitureInfo3D>().boDaXianDto;
        if (_boDaXian != null)
        {
            currentObj = cBoObj.transform.gameObject;
            if (cBoObj.CompareTag("boDaXianFenQu"))
            {
                // The zone's 2D points map x to world x and y to world z. Their bounding corners
                // give a bounds entry with height 0 to 1 and a drawn box with height 0 to 0.05.
                List<Vector2> points = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointsVec(_boDaXian.BoDaXianPoints, true);
                Vector2 mPointLeftDown;
                mPointLeftDown = new Vector2();
                Vector2 mPointRightUp;
                mPointRightUp = new Vector2();

                ShareMethods.getLeftDownAndRightUpPoint(points, out mPointLeftDown, out mPointRightUp);

                furnitureBounds.Clear();
                furnitureBounds.Add(new LineJoint(new Vector3(mPointLeftDown.x, 0, mPointLeftDown.y), new Vector3(mPointRightUp.x, 1, mPointRightUp.y)));

                showWallSize = true;
                isBoDaXianDrawLine = true;
                // parentWall becomes the shared boDaXian parent, which refreshWallSize treats as a
                // wall only if it is tagged Wall.
                parentWall = GlobalObject.boDaXianParent;

                boDaXianLeftDown = new Vector3(mPointLeftDown.x, 0, mPointLeftDown.y);
                boDaXianRightUp = new Vector3(mPointRightUp.x, 0.05f, mPointRightUp.y);
            }
            else
            {
                // Other boDaXian objects are only set as currentXNT, so OnPostRender outlines them
                // through the general currentXNT path.
                currentXNT = cBoObj.transform.gameObject;
            }
        }
    }

    /// <summary>
    /// 点击吊顶花
    /// </summary>
    public void OnTapChooseCeilingPartition(int fingerIndex, GameObject cBoObj, bool istap)
    {
        // istap decides whether hitting the already selected object ends the selection. With istap
        // false, the selection is always replaced by cBoObj.
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            return;
        }
        if (currentObj != null && currentObj.name == cBoObj.transform.name && istap)
        {
            OnTapChooseEnd();
            return;
        }

        OnTapChooseEnd();
        if (cBoObj != null)
        {
            currentObj = cBoObj.transform.gameObject;
            currentXNT = cBoObj.transform.gameObject;
        }
    }

    /// <summary>
    /// Decides whether this drag shows distances. The flags are switched on only when the drag
    /// starts on the object that is already selected, so a tap must select an object before a drag
    /// can show its distances.
    /// </summary>
    public void OnDragMoveBegin(int fingerIndex, Vector2 fingerPos)
    {
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            // While cloud lights are being set, showObjectBounds is switched on without any
            // raycast.
            showObjectBounds = true;
            return;
        }

        //显示物体尺寸大小的条件：点击显示对象有物体时
        cDragObjHouseGroup = null;
        cDragObjHouseGroupLeve1 = null;

        // The ray uses Input.mousePosition, not fingerPos, and skips layer 15 like the tap
        // raycast.
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        LayerMask mask = ~(1 << 15);
        if (Physics.Raycast(ray, out hit, 10000, mask.value) && hit.collider != null)
        {
            if (hit.collider.CompareTag("Furniture"))
            {
                FurnitureInfo3D cDragObjXNT = hit.transform.gameObject.GetComponent<FurnitureInfo3D>();
                RoomProductDto cDragPro = null;
                if (cDragObjXNT != null)
                {
                    cDragPro = ShareMethods.GetProductDataByGUID(cDragObjXNT.myProGUID);
                }

                if (cDragPro != null)
                {
                    // Both group fields were cleared above, so a drag on an ungrouped object does
                    // not keep the last group.
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(cDragPro.gUID, out cDragObjHouseGroup, out cDragObjHouseGroupLeve1);
                }
                // Grouped products match when currentObj's name equals the level-1 group GUID.
                // Patterned sheets match the hit's own name, and other products the name of the
                // hit's grandparent, which must exist. These mirror what the tap stored in
                // currentObj.
                if (cDragObjHouseGroupLeve1 != null)
                {
                    if (currentObj != null && currentObj.name == cDragObjHouseGroupLeve1.GUID)
                    {
                        showObjectBounds = true;
                        showWallSize = true;
                    }
                }
                else if (cDragPro != null)
                {
                    if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(cDragPro))
                    {
                        if (currentObj != null && currentObj.name == hit.collider.transform.name)
                        {
                            showObjectBounds = true;
                            showWallSize = true;

                        }
                    }
                    else
                    {
                        if (currentObj != null && currentObj.name == hit.collider.transform.parent.parent.name)
                        {
                            showObjectBounds = true;
                            showWallSize = true;
                        }
                    }
                    // isMoveCeilPro is decided from the selected object, not the object hit, and
                    // only when that product lies in the currently clicked room.
                    RoomProductDto pro2 = null;
                    if (currentXNT != null && currentXNT.GetComponent<FurnitureInfo3D>() != null)
                    {
                        if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
                        {
                            pro2 = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                        }
                        if (pro2 != null && pro2.RoomDtoGuid == ShareMethods.currentClickRoomGUID)
                        {
                            if (pro2.categoryID == (int)ProductSort.diaodeng || pro2.categoryID == (int)ProductSort.ceilingLine || pro2.categoryID == (int)ProductSort.tieQiang)
                            {
                                isMoveCeilPro = true;
                            }
                        }
                    }
                }
            }
            else if (hit.collider.CompareTag("boDaXian") || hit.collider.CompareTag("boDaXianFenQu"))
            {
                if (currentObj != null && currentObj.name == hit.collider.transform.name)
                {
                    showObjectBounds = true;
                    showWallSize = true;
                }
            }
            else if (hit.collider.CompareTag("CustomImage"))
            {
                if (currentObj != null && currentObj.name == hit.collider.transform.name)
                {
                    showObjectBounds = true;
                    showWallSize = true;
                }
            }
        }
    }

    /// <summary>
    /// 拖拉移动过程中显示图片的距离AB墙的1、2距离
    /// </summary>
    public void OnDragMoveUpDate(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        // With both flags on, the lines are rebuilt for the selection type. The group check comes
        // before the tag checks on currentObj, and boDaXianFenQu objects match none of the
        // branches.
        if (showWallSize && showObjectBounds)
        {
            if (currentObj != null)
            {
                if (cDragObjHouseGroupLeve1 != null)//说明它是组件
                {
                    refreshWallSize(fingerPos);
                }
                else if (currentObj.CompareTag("Furniture"))
                {
                    refreshWallSize(fingerPos);
                }
                else if (currentObj.CompareTag("CustomImage"))
                {
                    refreshWallSize(fingerPos);
                }
                else if (currentObj.CompareTag("boDaXian"))
                {
                    refreshWallSizeOfBoDaXian(fingerPos);
                }

            }
        }
        else
        {
            // Without the flags, dragging a selected window, door or hole switches them on. A
            // window is pushed out along local z by its second size part / 1000 / 2.05, so
            // "1500_240_1200" gives about 0.117; a door moves 0.01 and a hole not at all. The old
            // lines are then cleared and refreshWallSize runs, which may move the object again.
            if (currentObj != null && currentXNT != null)
            {
                if (currentObj.CompareTag("Furniture"))
                {
                    if ((currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null) ||
                    currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto() != null ||
                    currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null)
                    {
                        if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null)
                        {
                            string[] realsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto().realSize.Split('_');
                            currentXNT.transform.localPosition = new Vector3(0, 0, float.Parse(realsize[1]) / 1000 / 2.05f);
                        }
                        else if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null)
                        {
                            currentXNT.transform.localPosition = new Vector3(0, 0, 0.01f);
                        }
                        wallSizeLines.Clear();
                        accurateShowObjectBounds = true;
                        showObjectBounds = true;
                        refreshWallSize(fingerPos);
                    }
                }
            }
        }
    }

    public void OnDragMoveEnd()
    {
    }

    /// <summary>
    /// 取消提大线尺寸标号的隐藏
    /// </summary>
    public void OnTapChooseEnd()
    {
        ShareMethods.shareMethods.AddLogStrMessage("void OnTapChooseEnd ");
        // Returns at once when nothing is selected, leaving currentObj and the flags untouched.
        // Otherwise the group tint is cleared and windows, doors and holes go back to local
        // (0,0,0), undoing the drag offsets. Every selection flag and list is then reset, and
        // camera orbit and rotation are enabled again.
        if (currentXNT == null)
        {
            return;
        }
        HouseGroupProduct cLastHouseGroup = getFirstGroup(currentXNT);
        if (cLastHouseGroup != null)
        {
            setGroupObjsColor(currentXNT, Color.white);
        }

        if ((currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null) ||
           (currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto() != null || currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null))
        {
            if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null)
            {
                string[] realsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto().realSize.Split('_');
                currentXNT.transform.localPosition = new Vector3(0, 0, 0);
            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null)
            {
                currentXNT.transform.localPosition = new Vector3(0, 0, 0);
            }
            else if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto() != null)
            {
                currentXNT.transform.localPosition = new Vector3(0, 0, 0);
            }
        }

        showWallSize = false;
        wallSizeLines.Clear();
        furnitureBounds.Clear();
        showObjectBounds = false;
        currentObj = null;
        currentXNT = null;
        lastDrawLine2DProductObj = null;
        isBoDaXianDrawLine = false;
        isMoveCeilPro = false;
        // isLightDrawLine and accurateShowObjectBounds are not touched by this reset.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        ShareMethods.shareMethods.AddLogStrMessage("void OnTapChooseEnd end");
    }

    /// <summary>
    /// Measures from the midpoint of a boDaXian segment to the nearest wall in the four world
    /// directions. The segment is found by the object's name in its boDaXianDto. Point X maps to
    /// world x and Y to world z, at height 1.
    /// </summary>
    private void refreshWallSizeOfBoDaXian(Vector2 fingerPos)
    {
        FurnitureInfo3D cFurniture = currentObj.GetComponent<FurnitureInfo3D>();
        BoDaXianWallDto cBoDaXianWallDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianWallDto(currentObj.name, cFurniture.boDaXianDto);
        BoDaXianPointDto startPoint = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(cBoDaXianWallDto.BeginPointGUID, cFurniture.boDaXianDto);
        BoDaXianPointDto endPoint = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(cBoDaXianWallDto.EndPointGUID, cFurniture.boDaXianDto);
        // The midpoint is the average of the begin and end points divided by exceptNum. For begin
        // X 1000 and end X 3000, the average is 2000 before that division.
        Vector2 midPos = new Vector2((float)(startPoint.X + endPoint.X) / 2 / ShareMethods.exceptNum, (float)(startPoint.Y + endPoint.Y) / 2 / ShareMethods.exceptNum);

        wallLineJoint.onWall = false;
        wallSizeLines.Clear();

        LineJoint upJoint = null;
        LineJoint downJoint = null;
        LineJoint leftJoint = null;
        LineJoint rightJoint = null;

        Vector3 currentPoint = Vector3.zero;
        // size is the collider's world-space bounding size. Half of it along the helper's rotated
        // x and z gives the start of each line.
        Vector3 size = currentObj.GetComponent<Collider>().bounds.size;
        Bounds objectBounds = currentObj.GetComponent<Renderer>().bounds;

        // The shared helper from CHouse3D_Drag is moved and rotated here, and its earlier pose is
        // not restored.
        Transform tmpTransform = CHouse3D_Drag.tmpTransform.transform;
        tmpTransform.position = new Vector3(midPos.x, 1, midPos.y);
        tmpTransform.rotation = currentObj.transform.rotation;

        currentPoint = new Vector3(midPos.x, 1, midPos.y);
        tmpTransform.position = currentPoint;

        // The four rays run along world axes from the midpoint. Ray normalizes the direction and
        // RaycastAll has no distance limit, so the factor of 100 does not shorten them.
        RaycastHit hitUp = raycastWall(currentPoint, Vector3.forward * 100);
        RaycastHit hitDown = raycastWall(currentPoint, Vector3.back * 100);
        RaycastHit hitLeft = raycastWall(currentPoint, Vector3.left * 100);
        RaycastHit hitRight = raycastWall(currentPoint, Vector3.right * 100);

        Transform tmpHitUpTransform = hitUp.transform;
        Transform tmpHitDownTransform = hitDown.transform;
        Transform tmpHitLeftTransform = hitLeft.transform;
        Transform tmpHitRightTransform = hitRight.transform;

        // A direction with no wall leaves hit.point at zero. The false flag stops drawWallSize
        // from drawing that side.
        IsUp = tmpHitUpTransform != null ? true : false;
        IsDown = tmpHitDownTransform != null ? true : false;
        IsRight = tmpHitRightTransform != null ? true : false;
        IsLeft = tmpHitLeftTransform != null ? true : false;

        upJoint = new LineJoint(tmpTransform.position + tmpTransform.TransformDirection(0, 0, size.z / 2), hitUp.point, IsUp);
        downJoint = new LineJoint(tmpTransform.position + tmpTransform.TransformDirection(0, 0, -size.z / 2), hitDown.point, IsDown);
        leftJoint = new LineJoint(tmpTransform.position + tmpTransform.TransformDirection(-size.x / 2, 0, 0), hitLeft.point, IsLeft);
        rightJoint = new LineJoint(tmpTransform.position + tmpTransform.TransformDirection(size.x / 2, 0, 0), hitRight.point, IsRight);
        wallLineJoint.up.setValue(upJoint);
        wallLineJoint.down.setValue(downJoint);
        wallLineJoint.left.setValue(leftJoint);
        wallLineJoint.right.setValue(rightJoint);

        Debug.Log("up= " + upJoint);
        Debug.Log("down= " + downJoint);
        Debug.Log("left= " + leftJoint);
        Debug.Log("right= " + rightJoint);

        // wallSizeLines receives wallLineJoint's own members, so OnGUI and drawWallSize read the
        // same four joints.
        wallSizeLines.Add(wallLineJoint.up);
        wallSizeLines.Add(wallLineJoint.down);
        wallSizeLines.Add(wallLineJoint.left);
        wallSizeLines.Add(wallLineJoint.right);
    }

    /// <summary>
    /// 在拖拉中刷新物体的实时数据，用于绘制物体边框和获得与墙的距离
    /// </summary>
    /// <param name="fingerPos"></param>
    private void refreshWallSize(Vector2 fingerPos)
    {
        if (currentXNT == null || currentObj == null || parentWall == null)//任一为null，则无需绘制
        {
            return;
        }
        // The list is emptied before any later return, so a refresh that stops early leaves no old
        // labels.
        wallSizeLines.Clear();

        Transform tmpTransform = CHouse3D_Drag.tmpTransform.transform;
        tmpTransform.rotation = currentObj.transform.rotation;

        int j = 5;
        if (j > -1)
        {
            Ray ray;

            Transform cTransform = parentWall.transform;
            tmpTransform.rotation = currentObj.transform.rotation;

            // By default size is the collider's world bounds. A group replaces it with its first
            // two realSize parts divided by exceptNum and a zero height, and the wall branch
            // replaces it again from the DTO.
            Vector3 size = currentXNT.GetComponent<Collider>().bounds.size;

            bool isGroup = false;
            if (cDragObjHouseGroupLeve1 != null)
            {
                string[] realsize = cDragObjHouseGroupLeve1.realSize.Split('_');
                size = new Vector3(float.Parse(realsize[0]) / ShareMethods.exceptNum, 0,
                    float.Parse(realsize[1]) / ShareMethods.exceptNum);
                isGroup = true;
            }
            Bounds objectBounds = currentXNT.GetComponent<Renderer>().bounds;

            tmpTransform.position = objectBounds.center;

            Vector3 currentPoint = Vector3.zero;
            LineJoint upJoint = null;
            LineJoint downJoint = null;
            LineJoint leftJoint = null;
            LineJoint rightJoint = null;
            // Wall branch: the object lies on parentWall's surface, and the four lines are
            // measured against that wall's own points instead of by raycasts.
            if (cTransform.CompareTag("Wall"))
            {
                // dd moves every line start off the surface along local z: 0.001 for products and
                // 0.1 for windows, doors and holes.
                float dd = 0.001f;
                if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
                {
                    RoomProductDto _pro = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                    string[] realsize = _pro.realSize.Split('_');
                    // realSize lists length, width, height, but size stores length in x, height in
                    // y and width in z. For example, "800_400_2000" becomes (0.8, 2.0, 0.4),
                    // because y is the vertical axis used for the up and down lines.
                    size = new Vector3(float.Parse(realsize[0]) / 1000, float.Parse(realsize[2]) / 1000, float.Parse(realsize[1]) / 1000);
                }
                else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null)
                {
                    dd = 0.1f;
                    string[] realsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto().realSize.Split('_');
                    // The window is pushed out along local z by width / 1000 / 2.5 on each
                    // refresh; a width of 240 gives 0.096.
                    currentXNT.transform.localPosition = new Vector3(0, 0, float.Parse(realsize[1]) / 1000 / 2.5f);
                    string[] realsize1 = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto().realSize.Split('_');
                    size = new Vector3(float.Parse(realsize1[0]) / 1000, float.Parse(realsize1[2]) / 1000, float.Parse(realsize1[1]) / 1000);
                }
                else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null)
                {
                    dd = 0.1f;
                    currentXNT.transform.localPosition = new Vector3(0, 0, 0.02f);
                    string[] realsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto().realSize.Split('_');
                    size = new Vector3(float.Parse(realsize[0]) / 1000, float.Parse(realsize[2]) / 1000, float.Parse(realsize[1]) / 1000);
                }
                else if (currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto() != null)
                {
                    dd = 0.1f;
                    currentXNT.transform.localPosition = new Vector3(0, 0, 0.01f);
                    string[] realsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto().realSize.Split('_');
                    size = new Vector3(float.Parse(realsize[0]) / 1000, float.Parse(realsize[2]) / 1000, float.Parse(realsize[1]) / 1000);
                }

                WallMeshInfo cWall = cTransform.GetComponent<WallMeshInfo>();

                // Without a WallMeshInfo on parentWall nothing is measured, and wallSizeLines
                // stays empty.
                if (cWall == null) { return; }

                wallLineJoint.onWall = true;

                currentPoint = objectBounds.center;
                // The bounds center is projected onto parentWall. The first hit on parentWall's
                // own transform replaces currentPoint; with no such hit, the center is kept.
                ray = new Ray(currentPoint, currentPoint + tmpTransform.TransformDirection(Vector3.back * 100));
                tmpTransform.position = currentPoint;

                if (parentWall != null)
                {
                    RaycastHit[] hits = Physics.RaycastAll(ray);
                    for (int k = 0; k < hits.Length; k++)
                    {
                        if (hits[k].transform == parentWall.transform)
                        {
                            currentPoint = hits[k].point;
                            tmpTransform.position = currentPoint;
                            break;
                        }
                    }
                }

                Vector3 heightP1 = Vector3.zero;
                Vector3 heightP2 = Vector3.zero;
                Vector3 widthP1 = Vector3.zero;
                Vector3 widthP2 = Vector3.zero;
                // The wall's points are used only when there are exactly four. Otherwise all four
                // references stay zero, so the lines end at height 0 and at the world origin's x
                // and z.
                if (cWall.points.Count == 4)
                {
                    heightP1 = cWall.points[1];
                    heightP2 = cWall.points[0];
                    widthP1 = cWall.points[2];
                    widthP2 = cWall.points[3];
                }

                // The up and down lines start half the object's height above and below the
                // projected point and run straight up or down, to the y of points[0] and
                // points[2]. The left and right lines end at points[1] and points[0] in x and z,
                // at the projected point's height.
                Vector3 upOrigin = tmpTransform.position + tmpTransform.TransformDirection(0, size.y / 2, dd);
                Vector3 downOrigin = tmpTransform.position + tmpTransform.TransformDirection(0, -size.y / 2, dd);
                // This branch passes true for every joint and does not update IsUp, IsDown, IsLeft
                // or IsRight. drawWallSize still applies the flags from the last raycast
                // measurement.
                upJoint = new LineJoint(upOrigin, new Vector3(upOrigin.x, heightP2.y, upOrigin.z), true);
                downJoint = new LineJoint(downOrigin, new Vector3(downOrigin.x, widthP1.y, downOrigin.z), true);
                leftJoint = new LineJoint(tmpTransform.position + tmpTransform.TransformDirection(-size.x / 2, 0, dd), new Vector3(heightP1.x, currentPoint.y, heightP1.z), true);
                rightJoint = new LineJoint(tmpTransform.position + tmpTransform.TransformDirection(size.x / 2, 0, dd), new Vector3(heightP2.x, currentPoint.y, heightP2.z), true);
            }
            else
            {
                // Floor and ceiling branch: rays from the middle of each side of the footprint go
                // out along the world axes to the nearest wall.
                if (isMoveCeilPro)
                {
                    RoomProductDto _pro = currentXNT.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                    GameObject parentWall1 = ShareMethods.GetProduct3DGObj(_pro.gUID);
                    if (parentWall1 != null)
                    {
                        // For these ceiling items x and z follow currentObj and the height is
                        // fixed at 2.78. If the product's 3D object is not found, currentPoint
                        // stays at zero.
                        currentPoint = new Vector3(currentObj.transform.position.x, 2.78f, currentObj.transform.position.z);
                    }
                }
                else
                {
                    currentPoint = currentObj.transform.position;
                }

                wallLineJoint.onWall = false;
                currentPoint.y = cTransform.CompareTag("Celling") ? (currentPoint.y - 0.1f) : (currentPoint.y + 0.02f);//如果与顶面接触，那么就让它向下一点
                GameObject holde = null;
                // For groups, a temporary holder takes the place of tmpTransform. It sits under
                // the helper's parent with zero local rotation, so the footprint offsets follow
                // the parent's axes instead of currentObj's rotation. The holder is destroyed once
                // the joints are built.
                if (isGroup)
                {
                    holde = new GameObject();
                    holde.transform.parent = tmpTransform.parent;
                    holde.transform.localPosition = tmpTransform.localPosition;
                    holde.transform.localEulerAngles = new Vector3(0, 0, 0);
                    tmpTransform = holde.transform;
                }
                tmpTransform.position = currentPoint;

                // Each ray starts at the middle of one side. For an unrotated 2 by 1 footprint
                // centered at the origin, the up ray starts at z 0.5 going +z and the left ray at
                // x -1 going -x.
                RaycastHit hitUp = raycastWall(currentPoint + tmpTransform.TransformDirection(0, 0, size.z / 2), Vector3.forward * 100);
                RaycastHit hitDown = raycastWall(currentPoint + tmpTransform.TransformDirection(0, 0, -size.z / 2), Vector3.back * 100);
                RaycastHit hitLeft = raycastWall(currentPoint + tmpTransform.TransformDirection(-size.x / 2, 0, 0), Vector3.left * 100);
                RaycastHit hitRight = raycastWall(currentPoint + tmpTransform.TransformDirection(size.x / 2, 0, 0), Vector3.right * 100);

                Transform tmpHitUpTransform = hitUp.transform;
                Transform tmpHitDownTransform = hitDown.transform;
                Transform tmpHitLeftTransform = hitLeft.transform;
                Transform tmpHitRightTransform = hitRight.transform;

                IsUp = tmpHitUpTransform != null ? true : false;
                IsDown = tmpHitDownTransform != null ? true : false;
                IsRight = tmpHitRightTransform != null ? true : false;
                IsLeft = tmpHitLeftTransform != null ? true : false;

                // tmpTransform.position equals currentPoint, so each line starts where its ray
                // started.
                upJoint = new LineJoint(tmpTransform.position + tmpTransform.TransformDirection(0, 0, size.z / 2), hitUp.point, IsUp);
                downJoint = new LineJoint(tmpTransform.position + tmpTransform.TransformDirection(0, 0, -size.z / 2), hitDown.point, IsDown);
                leftJoint = new LineJoint(tmpTransform.position + tmpTransform.TransformDirection(-size.x / 2, 0, 0), hitLeft.point, IsLeft);
                rightJoint = new LineJoint(tmpTransform.position + tmpTransform.TransformDirection(size.x / 2, 0, 0), hitRight.point, IsRight);
                if (holde != null)
                {
                    Destroy(holde);
                }
            }
            // Both branches end the same way: the four joints go into the shared wallLineJoint,
            // and its members are listed for OnGUI.
            wallLineJoint.up.setValue(upJoint);
            wallLineJoint.down.setValue(downJoint);
            wallLineJoint.left.setValue(leftJoint);
            wallLineJoint.right.setValue(rightJoint);

            wallSizeLines.Add(wallLineJoint.up);
            wallSizeLines.Add(wallLineJoint.down);
            wallSizeLines.Add(wallLineJoint.left);
            wallSizeLines.Add(wallLineJoint.right);
        }
    }

    /// <summary>
    /// Returns the nearest hit that is a wall: either a product whose sort maps to "wall" or
    /// "wallparent", or an object tagged "Wall". With no such hit, it returns a default RaycastHit
    /// whose transform is null.
    /// </summary>
    private RaycastHit raycastWall(Vector3 start, Vector3 dir)
    {
        Ray ray = new Ray(start, dir);
        // RaycastAll does not sort its results by distance, so they are sorted here and the first
        // matching wall found is the nearest one.
        RaycastHit[] hits = Physics.RaycastAll(ray);
        Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        RaycastHit curHit;
        curHit = new RaycastHit();

        for (int i = 0; i < hits.Length; ++i)
        {
            // An object with FurnitureInfo3D is judged only by its product sort, so it is passed
            // over even when tagged Wall. The Wall tag counts only for objects without that
            // component.
            FurnitureInfo3D cItem3D = hits[i].transform.GetComponent<FurnitureInfo3D>();
            if (cItem3D != null)
            {
                if (cItem3D.dtoParms != null)
                {
                    if (TypeManager.getTag(cItem3D.dtoParms.proSort) == "wall" || TypeManager.getTag(cItem3D.dtoParms.proSort) == "wallparent")
                    {
                        curHit = hits[i];
                        break;
                    }
                }
            }
            else if (hits[i].transform.CompareTag("Wall"))
            {
                curHit = hits[i];
                break;
            }
        }

        return curHit;
    }

    /// <summary>
    /// 绘制物体与墙之间的距离线
    /// </summary>
    private void drawWallSize()
    {
        GL.PushMatrix();

        // Only joints that lie inside bounds and whose flag is set add a pair, so zero to four
        // lines are drawn.
        List<Vector3> points = new List<Vector3>();

        if (wallLineJoint.upInBounds() && IsUp)
        {
            points.Add(wallLineJoint.up.begin);
            points.Add(wallLineJoint.up.end);
        }

        if (wallLineJoint.downInBounds() && IsDown)
        {
            points.Add(wallLineJoint.down.begin);
            points.Add(wallLineJoint.down.end);
        }

        if (wallLineJoint.leftInBounds() && IsLeft)
        {
            points.Add(wallLineJoint.left.begin);
            points.Add(wallLineJoint.left.end);
        }

        if (wallLineJoint.rightInBounds() && IsRight)
        {
            points.Add(wallLineJoint.right.begin);
            points.Add(wallLineJoint.right.end);
        }

        int p = points.Count;

        float width = 1f / Screen.width * lineWidth * 0.5f;

        matGL.SetPass(0);
        // GL.Color before Begin tints every vertex red, with matGL as the pass.
        GL.Color(Color.red);
        GL.Begin(GL.QUADS);
        for (int i = 0; i < (p / 2); i++)
        {
            Vector3 dir = new Vector3();
            Vector3 vec1;
            Vector3 vec2;

            // isMoveCeilPro only swaps which endpoint is vec1. Since the offset is applied around
            // both ends, the swap changes the winding of each quad.
            if (isMoveCeilPro)
            {
                vec2 = new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].y, points[i * 2 + 1].z);
                vec1 = new Vector3(points[i * 2].x, points[i * 2].y, points[i * 2].z);
            }
            else
            {
                vec2 = new Vector3(points[i * 2].x, points[i * 2].y, points[i * 2].z);
                vec1 = new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].y, points[i * 2 + 1].z);
            }
            // On a wall each line gets two quads at right angles, each emitted in both windings so
            // it shows from either side. The two offsets come from swapping x with y, then y with
            // z, of the line vector. For a vertical line (0,dy,0), that gives one offset along x
            // and one along z.
            if (parentWall != null && parentWall.CompareTag("Wall"))
            {
                #region 当前选中物体所在面为墙面时线的绘制情况
                //Box面

                dir = (new Vector3(points[i * 2].y, points[i * 2].x, points[i * 2].z) - new Vector3(points[i * 2 + 1].y, points[i * 2 + 1].x, points[i * 2 + 1].z)).normalized * width;

                GL.Vertex(vec1 - dir);
                GL.Vertex(vec1 + dir);
                GL.Vertex(vec2 + dir);
                GL.Vertex(vec2 - dir);

                GL.Vertex(vec2 - dir);
                GL.Vertex(vec2 + dir);
                GL.Vertex(vec1 + dir);
                GL.Vertex(vec1 - dir);

                dir = (new Vector3(points[i * 2].x, points[i * 2].z, points[i * 2].y) - new Vector3(points[i * 2 + 1].x, points[i * 2 + 1].z, points[i * 2 + 1].y)).normalized * width;

                GL.Vertex(vec1 - dir);
                GL.Vertex(vec1 + dir);
                GL.Vertex(vec2 + dir);
                GL.Vertex(vec2 - dir);

                GL.Vertex(vec2 - dir);
                GL.Vertex(vec2 + dir);
                GL.Vertex(vec1 + dir);
                GL.Vertex(vec1 - dir);
                #endregion
            }
            else
            {
                #region 非墙面时
                // Off the wall a single flat quad is used, with x and z swapped, so a line along
                // z, (0,0,dz), gets an offset along x.
                dir = (new Vector3(points[i * 2].z, points[i * 2].y, points[i * 2].x) - new Vector3(points[i * 2 + 1].z, points[i * 2 + 1].y, points[i * 2 + 1].x)).normalized * width;

                // i counts the pairs actually added. i 2 and 3 are the left and right lines only
                // when up and down were both drawn; those two use the opposite winding.
                if (i == 2 || i == 3)
                {
                    GL.Vertex(vec1 - dir);
                    GL.Vertex(vec1 + dir);
                    GL.Vertex(vec2 + dir);
                    GL.Vertex(vec2 - dir);
                }
                else
                {
                    GL.Vertex(vec2 - dir);
                    GL.Vertex(vec2 + dir);
                    GL.Vertex(vec1 + dir);
                    GL.Vertex(vec1 - dir);
                }
                #endregion
            }
        }

        GL.End();

        GL.PopMatrix();
    }

    /// <summary>
    /// 绘制物体的包围盒边线
    /// </summary>
    private void drawObjectBounds(Vector3 min, Vector3 max)
    {
        // Outlines the axis-aligned box from min to max with one-pixel red GL.LINES: four bottom
        // edges, four top edges and four vertical edges, with matGL as the pass.
        GL.PushMatrix();

        matGL.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(Color.red);
        //底
        GL.Vertex3(min.x, min.y, min.z);
        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(min.x, min.y, min.z);

        //顶
        GL.Vertex3(min.x, max.y, min.z);
        GL.Vertex3(min.x, max.y, max.z);
        GL.Vertex3(min.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);
        GL.Vertex3(max.x, max.y, min.z);
        GL.Vertex3(max.x, max.y, min.z);
        GL.Vertex3(min.x, max.y, min.z);

        //脚
        GL.Vertex3(min.x, min.y, min.z);
        GL.Vertex3(min.x, max.y, min.z);

        GL.Vertex3(min.x, min.y, max.z);
        GL.Vertex3(min.x, max.y, max.z);

        GL.Vertex3(max.x, min.y, max.z);
        GL.Vertex3(max.x, max.y, max.z);

        GL.Vertex3(max.x, min.y, min.z);
        GL.Vertex3(max.x, max.y, min.z);

        GL.End();

        GL.PopMatrix();
    }

    /// <summary>
    /// Refreshes the distance lines for the current selection without the flag checks that
    /// OnDragMoveUpDate makes. Windows and doors get the same outward offsets as the drag path
    /// before refreshWallSize runs. boDaXian objects use the segment midpoint measurement, and
    /// boDaXianFenQu objects match no branch.
    /// </summary>
    public void displayDistance(Vector2 fingerPos)
    {
        if (currentObj != null)
        {
            if (cDragObjHouseGroupLeve1 != null)//说明它是组件
            {
                refreshWallSize(fingerPos);
            }
            else if (currentObj.CompareTag("Furniture"))
            {
                // currentXNT must be set and carry FurnitureInfo3D here, because the hole and door
                // checks read the component without a null test.
                if ((currentXNT.GetComponent<FurnitureInfo3D>() != null && currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null) ||
                currentXNT.GetComponent<FurnitureInfo3D>().GetMyHoleDto() != null ||
                currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null)
                {
                    if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto() != null)
                    {
                        string[] realsize = currentXNT.GetComponent<FurnitureInfo3D>().GetMyWinDto().realSize.Split('_');
                        currentXNT.transform.localPosition = new Vector3(0, 0, float.Parse(realsize[1]) / 1000 / 2.05f);
                    }
                    else if (currentXNT.GetComponent<FurnitureInfo3D>().GetMyDoorDto() != null)
                    {
                        currentXNT.transform.localPosition = new Vector3(0, 0, 0.01f);
                    }
                }
                refreshWallSize(fingerPos);
            }
            else if (currentObj.CompareTag("CustomImage"))
            {
                refreshWallSize(fingerPos);
            }
            else if (currentObj.CompareTag("boDaXian"))
            {
                refreshWallSizeOfBoDaXian(fingerPos);
            }
        }
    }
}
