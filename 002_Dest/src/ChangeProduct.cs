/*
 * Applies user edit commands to the selected product or room element and keeps three things in
 * step: the 2D plan object, its 3D twin, and the RoomProductDto or other record in
 * ShareMethods.currentProgramData. Undo entries go to the 2D or 3D undo stack before a change is
 * made. The two dispatchers parse a JSON ChangeType and route on methodType to the edit methods.
 * Most edit methods find the twin object (the 2D one by its GUID name, the 3D one through
 * CHouse3D_Drag.getXNT and its FurnitureInfo3D), and a product inside a level-1 group is handled
 * by changing the whole group node. 2D positions are plan units, 3D positions are those divided by
 * ShareMethods.exceptNum, and realSize values divided by ShareMethods.furnitureScale give 2D pixel
 * sizes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;

public class ChangeProduct : MonoBehaviour
{

    /// <summary>
    /// Singleton handle assigned in Start through fnInitSence; it stays null until this component's
    /// Start has run, so other scripts must not use it before then.
    /// </summary>
    public static ChangeProduct Instance;
    //保存每面墙上的门窗
    Dictionary<string, List<GameObject>> allwindoorDics;
    //保存挂在墙上的产品到墙起点的距离
    Dictionary<string, float> allguashiDics;

    /// <summary>
    /// Copy of DrawRoomScript's current 2D selection, refreshed at the start of every
    /// fnUserModifyProduce2D call, so a whole command works on one object.
    /// </summary>
    GameObject gaCurrenChoose2D = null;
    /// <summary>
    /// Copy of CHouse3D's current 3D selection taken by fnUserModifyProduce3D; DeleteFurniture sets
    /// it to null after a 3D delete so the destroyed object is not used again.
    /// </summary>
    GameObject gaCurrenChoose3D = null;

    /// <summary>
    /// GUID of the product or level-1 group that FurnitureCopyTo copied last. When the same source
    /// is copied again, the new copy is placed relative to lastCopyV2 and not relative to the
    /// source, so repeated copies step across the plan instead of landing on one spot.
    /// </summary>
    private string lastCopyGUID;

    /// <summary>
    /// 2D plan position given to the last copy. With pW 80 and a source at x 100, the first copy
    /// lands at 180 and a second copy of the same source at 260.
    /// </summary>
    private Vector2 lastCopyV2 = Vector2.zero;

    /// <summary>
    /// Base grey level for the lamp body tint in ChangeCeilingLightType, about 0.588 per channel
    /// before the intensity term is added.
    /// </summary>
    const float fMainColor = 150f / 255f;
    /// <summary>
    /// Tint gain per unit of light intensity. Intensity 5 adds 0.4, so each channel becomes about
    /// 0.988.
    /// </summary>
    const float fManColorXishu = 0.08f;



    /// <summary>
    /// Unity calls Start once, before the first frame in which this component updates; all set-up
    /// is done in fnInitSence.
    /// </summary>
    void Start()
    {
        fnInitSence();
    }


    /// <summary>
    /// Test
    /// </summary>
    void OnGUI()
    {
        // Debug buttons are drawn only when the platform is not iOS. t0_2D turns the selected 3D
        // ceiling a further 90 degrees, and t1_3D gives the selected 3D product a random turn
        // followed by a fixed resize.
        if (!ShareMethods.CheckPlatformIsiOS())
        {
            if (GUI.Button(new Rect(Screen.width / 2, Screen.height - 50, 100, 30), "t0_2D"))
            {

                // paramsData can be null here because ModificationFurredCeilingAngle never reads
                // it.
                ModificationFurredCeilingAngle(null, CHouse3D.cHouse3D.currentChooseProduct);
            }

            if (GUI.Button(new Rect(100, 50, 100, 30), "t1_3D"))
            {
                // Random.Range with int arguments excludes the upper bound, so the angle is a
                // whole number from 15 to 59. Is3D and Is3DRecord are both true, so the turn goes
                // on the 3D undo stack.
                fnRotateProduct(CHouse3D.cHouse3D.currentChooseProduct, UnityEngine.Random.Range(15, 60), true, true);

                // A fixed size of 1500 by 1000 by 1500 with a margin of 100, in realSize units, is
                // passed to ModificationSucaiScale as if the user had typed it.
                Params paramsData = new Params();
                paramsData.length = 1500;
                paramsData.width = 1000;
                paramsData.height = 1500;
                paramsData.margin = 100;

                ModificationSucaiScale(paramsData, CHouse3D.cHouse3D.currentChooseProduct);
            }
        }
    }

    /// <summary>
    /// 场景入口
    /// </summary>
    void fnInitSence()
    {
        // Makes this component reachable from other scripts as ChangeProduct.Instance.
        Instance = this;
    }

    /// <summary>
    /// 修改产品
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnUserModifyProduce2D(string jsonvalue)
    {
        // Logs the raw command so that a failing edit can be traced back to its input.
        ShareMethods.shareMethods.AddLogStrMessage("fnUserModifyProduce2D jsonvalue = " + jsonvalue);
        ChangeType changeType = new ChangeType();
        // LitJson fills a ChangeType from the JSON text. methodType picks the action and paramsAry
        // carries its arguments, such as angle for a rotation or changeType for a wall nudge
        // direction.
        changeType = JsonMapper.ToObject<ChangeType>(jsonvalue);

        // 2D commands act on the 2D plan selection, not on the 3D one.
        gaCurrenChoose2D = DrawRoomScript.drawRoomScript.currentChooseProduct;

        // A methodType with no matching case leaves the scene and the data untouched.
        switch (changeType.methodType)
        {
            //2D产品旋转
            case "rotation_2DProduct":
                //旋转家居家具（商品）
                if (gaCurrenChoose2D != null)
                {
                    // With Is3D false, fnRotateProduct finds the 3D twin from the 2D object's
                    // name. The Is3DRecord value has no effect on that path.
                    fnRotateProduct(gaCurrenChoose2D, changeType.paramsAry.angle, false, false);
                }
                break;
            //2D产品微调
            case "finetuning_2DProduct":
                break;
            //2D墙微调
            case "finetuning_2DWall":
                // Here paramsAry.changeType holds the nudge direction ("up", "down", "left" or
                // "right"), and the selected 2D object must be a wall whose name is its wall GUID.
                WallFineTuning(changeType.paramsAry.changeType, gaCurrenChoose2D);
                break;
            //2D产品删除
            case "delete_2DProduct":
                // Is3D false makes DeleteFurniture record a 2D undo entry before the product is
                // hidden and flagged as deleted.
                DeleteFurniture(gaCurrenChoose2D, true, false);
                break;
            //2D复制
            case "copy_2DProduct":
                // FurnitureCopyTo yields only once, at its end, so StartCoroutine runs the whole
                // copy before it returns.
                StartCoroutine(FurnitureCopyTo(gaCurrenChoose2D, false));
                break;
            //2D产品镜像
            case "mirror_2DProduct":
                break;
            //2D门窗复制
            case "copy_2DDoorAndWindow":
                break;
            //2D门窗镜像
            case "mirror_2DDoorAndWindow":
                break;
            //2D门窗删除
            case "delete_2DDoorAndWindow":
                break;
            //2D门窗确定
            case "sure_2DDoorAndWindow":
                break;
            //2D墙分离
            case "separate_WallAndPoint":
                break;
            //2D墙删除
            case "delete_WallAndPoint":
                break;
            //2D墙确定
            case "sure_WallAndPoint":
                break;
            //2D点删除
            case "delete_2DPoint":
                break;
            //修改光照
            case "ChangeLightValue":
                break;
            //房间删除
            case "delete_Room":
                break;
            //改变房间
            case "sure_ChangeRoom":
                break;
        }
    }



    /// <summary>
    /// 修改产品
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnUserModifyProduce3D(string jsonvalue)
    {
        // Logs the raw 3D command for tracing.
        ShareMethods.shareMethods.AddLogStrMessage("fnUserModifyProduce3D jsonvalue = " + jsonvalue);
        ChangeType changeType = new ChangeType();
        // Parsed the same way as the 2D command. paramsAry.angle is the absolute target angle for
        // a rotation, not a step.
        changeType = JsonMapper.ToObject<ChangeType>(jsonvalue);

        // Reads the 3D selection from CHouse3D, the counterpart of the 2D selection used by
        // fnUserModifyProduce2D.
        gaCurrenChoose3D = CHouse3D.cHouse3D.currentChooseProduct;

        switch (changeType.methodType)
        {
        
            //3D产品旋转
            case "rotation_3DProduct":
                if (gaCurrenChoose3D != null)
                {
                    // With Is3D and Is3DRecord both true, the turn goes on the 3D undo stack and
                    // the positions of products resting on this one are recorded before and after
                    // the turn.
                    fnRotateProduct(gaCurrenChoose3D, changeType.paramsAry.angle, true, true);
                }
                break;

                //3D产品微调
            case "finetuning_3DProduct":
                break;
                
            //3D墙砖删除
            case "delete_3DWallShi":
            //3D造型顶删除
            case "delete_3DZaoxingding":
            //3D产品删除
            case "delete_3DProduct":
            //3D造型墙删除
            case "delete_3DZaoxingQiang":
            //3D吊灯删除
            case "delete_3DLight_DJ":
            //3D喷灯删除
            case "delete_3DLight_JY":
                // The six delete commands share one path. DeleteFurniture chooses between a group
                // delete and a single delete from the product's data, and Is3D true selects the 3D
                // undo stack.
                DeleteFurniture(gaCurrenChoose3D, true, true);
                break;

                //3D复制
            case "copy_3DProduct":
                // A copy with Is3D true also builds the copy's 3D group at once; see
                // FurnitureCopyTo.
                StartCoroutine(FurnitureCopyTo(gaCurrenChoose3D, true));
                break;

            //3D产品镜像
            case "mirror_3DProduct":
                break;
            
            //3D造型顶确定
            case "sure_3DZaoxingding":
                //3D全屋确定
            case "Full_3DZaoxingding":
                break;
                
            //3D墙砖镜像
            case "mirror_3DWallShi":
                break;
            //3D墙砖微调
            case "finetuning_3DWallShi":
                break;

            //3D墙窗更换
            case "ChangeModel_3DProduct":
                break;
            //3D喷灯大小
            case "change_RangeLight_JY":
                break;
            //3D喷灯亮度
            case "change_IintensityLight_JY":
                break;
            //3D吊灯大小
            case "change_RangeLight_DJ":
                break;
            //3D吊灯亮度
            case "change_IintensityLight_DJ":
                break;
            //3D吊灯冷光
            case "LengLight_DJ":
            //3D吊灯暖光
            case "NuanLight_DJ":
            //3D吊灯自然光
            case "ZiranLight_DJ":
                break;

            //3D喷灯冷光
            case "LengLight_JY":
            //3D喷灯暖光
            case "NuanLight_JY":
            //3D喷灯自然光
            case "ZiranLight_JY":
                break;
            //造型墙
            case "sure_3DZaoxingqiang":
                break;
            //3D素材
            case "sure_3DProductSucai":
                break;
        }
    }

    /// <summary>
    /// 旋转产品
    /// </summary>
    /// <param name="proObj"></param>
    /// <param name="angle"></param>
    /// <param name="Is3D"></param>
    /// <param name="Is3DRecord"></param>
    public void fnRotateProduct(GameObject proObj,double angle,bool Is3D = true, bool Is3DRecord = true)
    {
        // Sets an absolute angle, in degrees, on a product in both views. The 2D object turns
        // about Z by angle, and the 3D model turns about Y by the negated angle. When the product
        // belongs to a level-1 group, the group nodes are turned instead, and the group's
        // surrounding products and real size are recomputed. A null object leaves everything
        // unchanged.
        if (proObj == null)
            return;

        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin");

        GameObject _2dObj = null;
        GameObject _3dObj = null;
        FurnitureInfo3D _2dInfo = null;
        FurnitureInfo3D _3dInfo = null;

        RoomProductDto roomPro = null;

        // On the 3D side, FurnitureInfo3D is taken from the getXNT child when there is one,
        // otherwise from the object itself. If there is no FurnitureInfo3D, or no product data,
        // the method returns before changing anything.
        if (Is3D)
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is3D");
            _3dObj = proObj;
            GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
            if (xnt != null)
            {
                _3dInfo = xnt.GetComponent<FurnitureInfo3D>();
            }
            else if (_3dObj != null)
            {
                _3dInfo = _3dObj.GetComponent<FurnitureInfo3D>();
            }

            if (_3dInfo == null)
            {
                return;
            }
            //是软装产品 3d和2d产品旋转角度与产品数据里的角度一致
            roomPro = _3dInfo.GetMyProductDto();

            if (roomPro == null)
                return;

            // The 2D twin is found from the GUID held in FurnitureInfo3D.myProGUID.
            _2dObj = ShareMethods.GetProductGObj(_3dInfo.myProGUID);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct begin Is2D");
            _2dObj = proObj;
            // On the 2D side the object's name is the product GUID, and that name finds the 3D
            // twin.
            _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);

            if (_3dObj != null)
            {
                GameObject xnt3d = CHouse3D_Drag.getXNT(_3dObj);
                if (xnt3d != null)
                {
                    _3dInfo = xnt3d.GetComponent<FurnitureInfo3D>();

                }
                else
                {
                    _3dInfo = _3dObj.GetComponent<FurnitureInfo3D>();

                }
            }
            else
            {
                // When there is no 3D twin, the 2D object's own FurnitureInfo3D supplies the
                // product data.
                _3dInfo = _2dObj.GetComponent<FurnitureInfo3D>();
            }
            roomPro = _3dInfo.GetMyProductDto();
        }

        HouseGroupProduct _groupPro = null;
        HouseGroupProduct cHouseLeve1Group = null;
        // GetProductInGroupAndLevel1Group fills both out values. A non-null level-1 group means
        // the product is turned only as part of that group.
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(roomPro.gUID, out _groupPro, out cHouseLeve1Group);

        if (cHouseLeve1Group != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct cHouseLeve1Group!=null");

            GameObject groupNode2d = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
            if (groupNode2d != null)
            {
                // Only the level-1 group node turns; members keep their local angles. The stored
                // group angle is read back from the transform, so Unity's normalisation to the 0
                // to 360 range applies: an angle of -30 is saved as 330.
                groupNode2d.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)angle));
                cHouseLeve1Group.angel = (float)(groupNode2d.transform.localEulerAngles.z);

            }

            GameObject groupNode3d = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
            if (groupNode3d != null)
            {
                // The 3D group node turns about Y by the negated angle, the same sign used for
                // single products further down, but without the 180 offset, because the node
                // itself is turned rather than its child.
                groupNode3d.transform.localEulerAngles = new Vector3(0, -((float)angle), 0);
            }

            // Recomputes the products placed around the group's main product for the new angle.
            // setGroupRealSize receives false here, where the mirror path passes true.
            ShareMethods.shareMethods.setHouseAroundMainPro(cHouseLeve1Group);

            ShareMethods.shareMethods.setGroupRealSize(cHouseLeve1Group, false);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct cHouseLeve1Group==null");

            if (Is3D)
            {
                // This call with true, and the later call with false on the same object, bracket
                // the turn; only angles change between them.
                CHouse2D_API.RecordOnProductsRelativePos(_3dObj, true, true);

                // The undo snapshot is taken before any angle field changes, so undo returns to
                // the old angle. A linked bedding product is included when its GUID is longer than
                // five characters.
                if (Is3DRecord)
                {
                    roomPro = _3dInfo.GetMyProductDto();
                    RoomProductDto bedRoomPro = null;
                    if (roomPro.BeddingGUID != null && roomPro.BeddingGUID.Length > 5)
                    {
                        bedRoomPro = ShareMethods.GetProductDataByGUID(roomPro.BeddingGUID);
                    }

                    CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.RotationFurniture, null, null, roomPro, null, null, null, null, bedRoomPro);
                }

            }

            if (_2dObj != null)
            {
                // The 2D turn is applied first and the saved angle is read back from it, so the
                // stored value is normalised: a request of 400 degrees is stored as 40.
                _2dObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)angle));
                roomPro = _3dInfo.GetMyProductDto();
                roomPro.angle = (_2dObj.transform.localEulerAngles.z);
            }
            else
            {
                // With no 2D object, the requested angle is stored as given, without
                // normalisation.
                roomPro.angle = angle;
            }

            if (_3dObj != null)
            {
                // Child 0 holds the model's rotation. The 180 offset means angle 0 gives Y 180 and
                // angle 90 gives Y 90.
                _3dObj.transform.GetChild(0).localEulerAngles = new Vector3(0, -((float)angle) + 180, 0);
            }
            // For these three category IDs, a linked bedding product that is not deleted turns
            // with the main product, to the same angle in both views.
            if (roomPro.categoryID == 3175
                || roomPro.categoryID == 1010
                || roomPro.categoryID == 1160)
            {
                if (roomPro.BeddingGUID != null && roomPro.BeddingGUID.Length > 5)
                {
                    RoomProductDto bedPro = ShareMethods.GetProductDataByGUID(roomPro.BeddingGUID);

                    if (bedPro != null && bedPro.DeleteStatus == 0)
                    {
                        GameObject bedPro2d = ShareMethods.GetProductGObj(bedPro.gUID);
                        if (bedPro2d != null)
                        {
                            bedPro2d.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)angle));
                        }
                        GameObject bedPro3d = ShareMethods.GetProduct3DGObj(bedPro.gUID);
                        if (bedPro3d != null)
                        {
                            bedPro3d.transform.GetChild(0).localEulerAngles = new Vector3(0, -((float)angle) + 180, 0);
                        }
                        // The bedding product's stored angle is copied from the main product's
                        // normalised 2D angle.
                        bedPro.angle = (_2dObj.transform.localEulerAngles.z);
                    }
                }
            }

            if (Is3D)
            {
                if (_3dObj != null)
                {
                    // Second half of the bracket opened before the turn; it runs only for a 3D
                    // turn that has a 3D object.
                    CHouse2D_API.RecordOnProductsRelativePos(_3dObj, false, true);
                }
            }
        }

        if (!Is3D)
        {
            // After a 2D turn, the wall-size annotations in the plan are redrawn.
            DrawLineTo2D.current.refreshWallSize(Vector2.zero);
        }

        ShareMethods.shareMethods.AddLogStrMessage("fnRotateProduct end");
    }

    /// <summary>
    /// Nudges a 3D ceiling object by 0.05 scene units in its own local frame, because
    /// Transform.Translate defaults to Space.Self. "up" moves along local forward, "down" along
    /// local back, "left" along local left and "right" the opposite way. The record is found by the
    /// object's full name, and only its coordinate is updated. A null object or an unknown product
    /// makes no move. An unknown direction makes no move but still rewrites the coordinate from the
    /// current position.
    /// </summary>
    public void ThreeDZaoXingDingFineTuning(string tuningType,GameObject _Obj)
    {
        if (_Obj == null)
            return;

        GameObject _3dObj = _Obj;

        RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(_3dObj.name);
        if (roomPro == null)
            return;

        // One nudge step in scene units; the plan coordinate changes by this step times exceptNum.
        float fScale = 0.05f;

        Vector3 startWeiZhi = _3dObj.transform.localPosition;
        if (tuningType == "up")
        {
            _3dObj.transform.Translate(Vector3.forward * fScale);
        }
        else if (tuningType == "down")
        {
            _3dObj.transform.Translate(-Vector3.forward * fScale);
        }
        else if (tuningType == "left")
        {
            _3dObj.transform.Translate(Vector3.left * fScale);
        }
        else if (tuningType == "right")
        {
            _3dObj.transform.Translate(-Vector3.left * fScale);
        }
        // The coordinate is stored in plan units, built from the 3D X and Z each multiplied by
        // exceptNum and joined by an underscore.
        roomPro.coordinate = _3dObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3dObj.transform.localPosition.z * ShareMethods.exceptNum;

    }

    /// <summary>
    /// 产品微调2D和3d
    /// </summary>
    /// <param name="tuningType"></param>
    /// <param name="_Obj"></param>
    /// <param name="Is3D"></param>
    public void FurnitureFineTuning(string tuningType,GameObject _Obj,bool Is3D = true)
    {
        // Nudges a product one step in the view the user is working in and copies the move to the
        // other view. For a grouped product, the whole level-1 group moves instead. Each direction
        // string picks one axis: 3D steps are 0.05 scene units and 2D steps are 5 plan units. A
        // single product gets an undo entry before it moves; the group path pushes none. A null
        // object or a missing FurnitureInfo3D returns without change.
        if (_Obj == null)
            return;

        ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin");

        GameObject _2dObj = null;
        GameObject _3dObj = null;
        FurnitureInfo3D _2dInfo = null;
        FurnitureInfo3D _3dInfo = null;

        RoomProductDto roomPro = null;

        // On the 3D side, a FurnitureInfo3D on the getXNT child is required. Unlike
        // fnRotateProduct, the object itself is not tried.
        if (Is3D)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin Is3D");
            _3dObj = _Obj;

            GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
            if (xnt != null)
            {
                if (xnt.GetComponent<FurnitureInfo3D>() != null)
                {
                    _3dInfo = xnt.GetComponent<FurnitureInfo3D>();
                    _2dObj = ShareMethods.GetProductGObj(_3dInfo.myProGUID);
                    roomPro = _3dInfo.GetMyProductDto();
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            // On the 2D side the object must carry FurnitureInfo3D. The 3D twin is looked up by
            // the object's name and may be null.
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin ! Is3D");
            _2dObj = _Obj;
            _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);

            _2dInfo = _2dObj.GetComponent<FurnitureInfo3D>();

            if (_2dInfo != null)
            {
                roomPro = _2dInfo.GetMyProductDto();
            }
            else
            {
                return;
            }
        }
        HouseGroupProduct _groupPro = null;
        HouseGroupProduct cHouseLeve1Group = null;
        // A non-null level-1 group routes the nudge to the group nodes instead of the product.
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(roomPro.gUID, out _groupPro, out cHouseLeve1Group);

        if (cHouseLeve1Group != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin cHouseLeve1Group!=null");

            // The same nudge in the two units this method uses: 5 plan units in 2D and 0.05 scene
            // units in 3D.
            float _2dScale = 5;
            float _3dScale = 0.05f;

            GameObject _2dGroup = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
            GameObject _3dGroup = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);

            if (_3dGroup != null)
            {
                Vector3 weizhi = _3dGroup.transform.localPosition;
                if (tuningType == "up")
                {
                    // In 3D, "up" is +Z and "right" is +X in the group node's parent frame.
                    _3dGroup.transform.localPosition = new Vector3(weizhi.x, weizhi.y, weizhi.z + _3dScale);
                }
                else if (tuningType == "down")
                {
                    _3dGroup.transform.localPosition = new Vector3(weizhi.x, weizhi.y, weizhi.z - _3dScale);
                }
                else if (tuningType == "left")
                {
                    _3dGroup.transform.localPosition = new Vector3(weizhi.x - _3dScale, weizhi.y, weizhi.z);
                }
                else if (tuningType == "right")
                {
                    _3dGroup.transform.localPosition = new Vector3(weizhi.x + _3dScale, weizhi.y, weizhi.z);
                }
            }

            if (_2dGroup != null)
            {
                Vector3 weizhi = _2dGroup.transform.localPosition;

                if (tuningType == "up")
                {
                    // In 2D, "up" is +Y. Z is set to -6, the depth that every 2D move in this file
                    // uses.
                    _2dGroup.transform.localPosition = new Vector3(weizhi.x, weizhi.y + _2dScale, -6);

                }
                else if (tuningType == "down")
                {
                    _2dGroup.transform.localPosition = new Vector3(weizhi.x, weizhi.y - _2dScale, -6);

                }
                else if (tuningType == "left")
                {
                    _2dGroup.transform.localPosition = new Vector3(weizhi.x - _2dScale, weizhi.y, -6);

                }
                else if (tuningType == "right")
                {
                    _2dGroup.transform.localPosition = new Vector3(weizhi.x + _2dScale, weizhi.y, -6);

                }
                // The group coordinate is stored in plan units from the 2D node. Without a 2D node
                // it is not updated.
                cHouseLeve1Group.coordinate = _2dGroup.transform.localPosition.x + "_" + _2dGroup.transform.localPosition.y;
            }

            // The products arranged around the group's main product are recomputed after the move.
            ShareMethods.shareMethods.setHouseAroundMainPro(cHouseLeve1Group);


        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning begin cHouseLeve1Group == null");

            if (Is3D)
            {
                if (_3dObj != null)
                {
                    // The snapshot is taken before the move, so undo restores the old position.
                    CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MoveFurniture, null, null, roomPro, null, null, null, null, null);

                    float fScale = 0.05f;

                    Vector3 startWeiZhi = _3dObj.transform.localPosition;
                    // A product whose parentWall is tagged Wall is wall-mounted. "up" and "down"
                    // change its height. "left" and "right" slide it along the wall with Translate
                    // in its own frame: "left" along local +X and "right" along local −X.
                    if (_3dInfo.parentWall!=null && _3dInfo.parentWall.CompareTag("Wall"))
                    {
                        if (tuningType == "up")
                        {
                            _3dObj.transform.localPosition = new Vector3(startWeiZhi.x, startWeiZhi.y + fScale, startWeiZhi.z);
                        }
                        else if (tuningType == "down")
                        {
                            _3dObj.transform.localPosition = new Vector3(startWeiZhi.x, startWeiZhi.y - fScale, startWeiZhi.z);
                        }
                        else if (tuningType == "left")
                        {
                            _3dObj.transform.Translate(-Vector3.left * fScale);
                        }
                        else if (tuningType == "right")
                        {
                            _3dObj.transform.Translate(Vector3.left * fScale);
                        }
                        // Both coordinate and marginFloor are written in plan units. The 2D twin
                        // is not moved in this branch.
                        roomPro.coordinate = _3dObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3dObj.transform.localPosition.z * ShareMethods.exceptNum;
                        roomPro.marginFloor = _3dObj.transform.localPosition.y * ShareMethods.exceptNum;
                    }
                    else
                    {
                        // A floor product moves along the parent frame's X and Z axes, and the 2D
                        // twin follows it below.
                        if (tuningType == "up")
                        {
                            _3dObj.transform.localPosition = new Vector3(startWeiZhi.x, startWeiZhi.y, startWeiZhi.z + fScale);
                        }
                        else if (tuningType == "down")
                        {
                            _3dObj.transform.localPosition = new Vector3(startWeiZhi.x, startWeiZhi.y, startWeiZhi.z - fScale);
                        }
                        else if (tuningType == "left")
                        {
                            _3dObj.transform.localPosition = new Vector3(startWeiZhi.x - fScale, startWeiZhi.y, startWeiZhi.z);
                        }
                        else if (tuningType == "right")
                        {
                            _3dObj.transform.localPosition = new Vector3(startWeiZhi.x + fScale, startWeiZhi.y, startWeiZhi.z);
                        }

                        //每次移动vector3 类型精度会损失
                        roomPro.coordinate = _3dObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3dObj.transform.localPosition.z * ShareMethods.exceptNum;

                        if (_2dObj != null)
                        {
                            // The 2D object is placed from the 3D position scaled by exceptNum, at
                            // depth -6. For example, 3D x 1.25 and z 0.4 become 1.25 times
                            // exceptNum and 0.4 times exceptNum.
                            _2dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x * ShareMethods.exceptNum, _3dObj.transform.localPosition.z * ShareMethods.exceptNum, -6);

                        }
                    }
                }
            }
            else
            {
                if (_2dObj != null)
                {
                    float _2dscale = 5;
                    // The undo entry goes on the 2D stack before the move; the long run of nulls
                    // fills slots this entry type does not use.
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveFurniture, null, null, null, roomPro, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);

                    Vector3 startWeiZhi = _2dObj.transform.localPosition;
                    if (tuningType == "up")
                    {
                        _2dObj.transform.localPosition = new Vector3(startWeiZhi.x, startWeiZhi.y + _2dscale, -6);

                    }
                    else if (tuningType == "down")
                    {
                        _2dObj.transform.localPosition = new Vector3(startWeiZhi.x, startWeiZhi.y - _2dscale, -6);

                    }
                    else if (tuningType == "left")
                    {
                        _2dObj.transform.localPosition = new Vector3(startWeiZhi.x - _2dscale, startWeiZhi.y, -6);

                    }
                    else if (tuningType == "right")
                    {
                        _2dObj.transform.localPosition = new Vector3(startWeiZhi.x + _2dscale, startWeiZhi.y, -6);

                    }
                    // In 2D the coordinate is the plan position itself, with no scaling.
                    roomPro.coordinate = _2dObj.transform.localPosition.x + "_" + _2dObj.transform.localPosition.y;

                    if (_3dObj != null)
                    {
                        // The 3D twin gets the plan position divided by exceptNum, and its height
                        // is set to 0.
                        _3dObj.transform.localPosition = new Vector3(_2dObj.transform.localPosition.x / ShareMethods.exceptNum, 0, _2dObj.transform.localPosition.y / ShareMethods.exceptNum);

                    }
                }

            }
        }

        // Only a 2D nudge redraws the wall-size annotations.
        if (!Is3D)
        {
            DrawLineTo2D.current.refreshWallSize(Vector2.zero);
        }

        ShareMethods.shareMethods.AddLogStrMessage("FurnitureFineTuning end");
    }

    /// <summary>
    /// 墙体微调
    /// </summary>
    /// <param name="tuningType"></param>
    /// <param name="_2dObj"></param>
    public void WallFineTuning(string tuningType, GameObject _2dObj)
    {
        // Moves one wall 5 plan units across its own direction and repairs what hangs on the
        // walls. Before the move, it collects each live wall's door and window objects and each
        // wall product's distance from the start point of its wall. After MoveWall_New and
        // MoveWallEnd, it hands the doors and windows back, rebuilds the wall meshes, and puts
        // each wall product back at its recorded distance along its wall.
        // ShareMethods.isDragWallandPoint is true for the span of the move.
        if (_2dObj == null)
            return;
        // Nothing is taken down or recorded when the user may not control the plan.
        if (!DrawRoomScript.drawRoomScript.IsUserCntrol)
            return;

        ShareMethods.shareMethods.AddLogStrMessage("WallFineTuning begin");
        // Both dictionaries are rebuilt on every call and only carry data from the before phase to
        // the after phase of the same call.
        allguashiDics = new Dictionary<string, float>();
        allwindoorDics = new Dictionary<string, List<GameObject>>();

        // Tells DrawRoomScript that a wall move is in progress; the flag is cleared once
        // MoveWall_New has run.
        DrawRoomScript.drawRoomScript.isMovePointOrWall = true;

        //清除所有门和窗户的模型,主要是为了清除那些倾斜的和虚墙上的门窗
        foreach (RoomWallDto rw in ShareMethods.currentProgramData.WallList)
        {
            if (rw.DeleteStatus != 1)
            {
                // Each live wall's door and window objects are kept by wall GUID for
                // EndRefreshDoorAndWinTo3D after the move. A repeated wall GUID would make
                // Dictionary.Add throw.
                List<GameObject> _3dObjDoorAll = ShareMethods.BeginRefreshDoorAndWinTo3D(rw.gUID);
                allwindoorDics.Add(rw.gUID, _3dObjDoorAll);
            }
        }
        //记录产品在墙上的pos
        foreach (RoomProductDto roproDt in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (roproDt.DeleteStatus == 1)
            {
                continue;
            }
            // For a product tied to a wall, the distance from the wall's start point to the
            // product's 2D coordinate is saved. A start point at (0,0) and a product at (300,400)
            // save 500.
            if (roproDt.wallGUID != null)
            {
                RoomWallDto roomWall = ShareMethods.GetWallDataByGUID(roproDt.wallGUID);

                if (roomWall != null)
                {
                    RoomPointDto roomBeginPoint = null;
                    RoomPointDto roomEndPoint = null;

                    ShareMethods.GetWallBeginAndEndPoint(roomWall, out roomBeginPoint, out roomEndPoint);

                    Vector2 beginPosition = new Vector2((float)roomBeginPoint.x, (float)roomBeginPoint.y);

                    // The coordinate string is "x_y" in plan units, and only its first two parts
                    // are read.
                    string[] pos = roproDt.coordinate.Split('_');
                    Vector2 pretPos = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(pos[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(pos[1]));

                    allguashiDics.Add(roproDt.gUID, Vector2.Distance(beginPosition, pretPos));
                }
            }
        }

        // Set before the move and cleared after the wall products have been restored.
        ShareMethods.isDragWallandPoint = true;

        RoomWallDto  currentDrawWall = ShareMethods.GetWallDataByGUID(_2dObj.name);
        RoomPointDto roomBeginPoint2 = null;
        RoomPointDto roomEndPoint2 = null;

        ShareMethods.GetWallBeginAndEndPoint(currentDrawWall, out roomBeginPoint2, out roomEndPoint2);

        // The undo entry holds the wall and its start point as they were before the move.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveWall, roomBeginPoint2, currentDrawWall, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);


        //移动墙
        float scale = 5;

        bool isHeng = true;

        // The wall angle is taken as an absolute whole number of degrees. Walls under 45 degrees,
        // between 135 and 225 exclusive, or over 315 are not isHeng and accept only "up" and
        // "down"; all others accept only "left" and "right". For example, 30 degrees accepts "up",
        // while exactly 45 accepts "left".
        int angle = (int)Mathf.Abs(ShareMethods.GetWallAngle(null, _2dObj.name));
        if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
        {
            isHeng = false;
        }
        else
        {
            isHeng = true;
        }

        // pos2 starts equal to pos3, so a direction that does not fit the wall's orientation gives
        // a zero X and Y offset.
        Vector3 pos2 = _2dObj.transform.localPosition;
        Vector3 pos3 = _2dObj.transform.localPosition;

        if (tuningType == "up" && !isHeng)
        {
            pos2 = new Vector3(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y + scale, -6);
        }
        else if (tuningType == "down" && !isHeng)
        {
            pos2 = new Vector3(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y - scale, -6);
        }
        else if (tuningType == "left" && isHeng)
        {
            pos2 = new Vector3(_2dObj.transform.localPosition.x - scale, _2dObj.transform.localPosition.y, -6);
        }
        else if (tuningType == "right" && isHeng)
        {
            pos2 = new Vector3(_2dObj.transform.localPosition.x + scale, _2dObj.transform.localPosition.y, -6);
        }

        // The X and Y of dis carry the 5-unit step. When a step applies, its Z is -6 minus the
        // wall's current depth.
        Vector3 dis = pos2 - pos3;

        RoomWallDto movedWall = ShareMethods.GetWallDataByGUID(_2dObj.name);

        // MoveWall_New moves the wall by dis. The calls that follow end the move, clear the
        // follow-mouse helpers, return the line target to the origin and finish the move in
        // DrawRoomScript.
        DrawRoomScript.drawRoomScript.MoveWall_New(_2dObj, dis);


        DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        GlobalObject.lineTarget.transform.localPosition = new Vector3(0, 0, 0);
        DrawRoomScript.drawRoomScript.MoveWallEnd(_2dObj);


        //根据门和窗户3d 的大小是否正确来判断是否需要重新画门窗 门窗都消失的情况
        foreach (RoomWallDto rw in ShareMethods.currentProgramData.WallList)
        {
            // Only walls recorded before the move get their doors and windows back and their mesh
            // rebuilt; a wall not in the dictionary is skipped.
            if (rw.DeleteStatus != 1)
            {
                if (allwindoorDics.ContainsKey(rw.gUID))
                {
                    ShareMethods.EndRefreshDoorAndWinTo3D(rw.gUID, allwindoorDics[rw.gUID]);
                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(rw);
                }
            }
        }
        //根据记录的产品在墙上的pos，还原产品在墙上的pos
        foreach (RoomProductDto roproDt in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (roproDt.DeleteStatus == 1)
            {
                continue;
            }
            // A product whose distance was saved is first placed at that distance from the start
            // point of its wall.
            if (allguashiDics.ContainsKey(roproDt.gUID))
            {
                Vector2 resultPos = ShareMethods.GetDisStartPointLocation(roproDt.wallGUID, allguashiDics[roproDt.gUID]);

                GameObject _3dObj = ShareMethods.GetProduct3DGObj(roproDt.gUID);
                GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);

                FurnitureInfo3D _3dInfo = xnt.GetComponent<FurnitureInfo3D>();

                // The corners of the parent wall's renderer bounds, in X and Z and scaled by
                // exceptNum, define the line onto which the point is projected at a right angle.
                Vector2 p1 = new Vector2(_3dInfo.parentWall.GetComponent<Renderer>().bounds.min.x * ShareMethods.exceptNum, _3dInfo.parentWall.GetComponent<Renderer>().bounds.min.z * ShareMethods.exceptNum);
                Vector2 p2 = new Vector2(_3dInfo.parentWall.GetComponent<Renderer>().bounds.max.x * ShareMethods.exceptNum, _3dInfo.parentWall.GetComponent<Renderer>().bounds.max.z * ShareMethods.exceptNum);
                resultPos = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(resultPos, p1, p2);

                // The product keeps its height; only its X and Z follow the wall.
                _3dObj.transform.localPosition = new Vector3(resultPos.x / ShareMethods.exceptNum, _3dObj.transform.localPosition.y, resultPos.y / ShareMethods.exceptNum);

                // The restored coordinate is stored in plan units, matching the saved distance.
                roproDt.coordinate = resultPos.x + "_" + resultPos.y;
            }
        }
        ShareMethods.isDragWallandPoint = false;

        //刷新地板和墙
        CHouse3D.cHouse3D.RefulshWall();

        //判断墙是否重合，重合的墙暂时先删除
        DrawRoomScript.drawRoomScript.DeleteOverlapWall(this.gameObject);

        // Marks the end of the whole wall move, including the overlap check above, in the log.
        ShareMethods.shareMethods.AddLogStrMessage("WallFineTuning end");
    }

    /// <summary>
    /// 删除产品
    /// </summary>
    /// <param name="_Obj"></param>
    /// <param name="isInsertUndoAndRedo"></param>
    /// <param name="Is3D"></param>
    public void DeleteFurniture(GameObject _Obj,bool isInsertUndoAndRedo = true,bool Is3D = true)
    {
        // Deletes a product, or its whole level-1 group, from both views. Records are flagged with
        // DeleteStatus 1, 2D objects are hidden and 3D objects are destroyed, and product usage
        // counts and default lights tied to the products are removed. When isInsertUndoAndRedo is
        // true, an undo entry is pushed: on the 2D stack for 2D deletes, and on the 3D stack for a
        // single 3D delete. Unknown products and null objects are ignored.
        if (_Obj == null)
            return;

        ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin");

        GameObject _2dObj = null;
        GameObject _3dObj = null;
        FurnitureInfo3D _2dInfo = null;
        FurnitureInfo3D _3dInfo = null;

        // Names are split on '_' so that both a 2D name (the GUID) and a 3D name (the GUID
        // followed by "_3D") find the same product.
        RoomProductDto _roomPro = ShareMethods.GetProductDataByGUID(_Obj.name.Split('_')[0]);

        if (_roomPro == null)
            return;


        HouseGroupProduct _groupPro = null;
        HouseGroupProduct cHouseLeve1Group = null;
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_roomPro.gUID, out _groupPro, out cHouseLeve1Group);

        if (cHouseLeve1Group != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin cHouseLeve1Group!=null");

            GameObject groupNode2d = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
            if (groupNode2d != null)
            {
                // The group's 2D node is only hidden, so the object remains in the scene; the 3D
                // node is destroyed.
                groupNode2d.SetActive(false);
            }

            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID) != null)
            {
                GameObject groupNode3d = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);

                // DrawWallSizeInfo's current XNT is cleared before the 3D node it may point into
                // is destroyed.
                DrawWallSizeInfo.current.setCurrentXNTNull();
                Destroy(groupNode3d);
            }

            // A group delete is put on the undo stack only from 2D.
            if (isInsertUndoAndRedo)
            {
                if (!Is3D)
                {
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, cHouseLeve1Group, null, null);
                }
            }

            // The level-1 group and every subgroup are flagged as deleted, and their records stay
            // in the list.
            cHouseLeve1Group.DeleteStatus = 1;

            List<HouseGroupProduct> deletegroupList = ShareMethods.shareMethods.GetGroupSubGroups(cHouseLeve1Group);
            foreach (HouseGroupProduct deleteGroupPro in deletegroupList)
            {
                if (deleteGroupPro != null)
                {
                    deleteGroupPro.DeleteStatus = 1;
                }
            }

            // Every product listed anywhere in the group is hidden, destroyed and flagged; GUIDs
            // without a record are skipped.
            List<string> _deleteSubProlist = ShareMethods.shareMethods.GetGroupAllSubProduct(cHouseLeve1Group);

            for (int i = 0; i < _deleteSubProlist.Count; i++)
            {
                RoomProductDto _deletePro = ShareMethods.GetProductDataByGUID(_deleteSubProlist[i]);

                if (_deletePro == null)
                    continue;

                ShareMethods.shareMethods.deleteDefaultLightByProGUID(_deletePro.gUID);

                GameObject _2d = ShareMethods.GetProductGObj(_deleteSubProlist[i]);
                GameObject _3d = ShareMethods.GetProduct3DGObj(_deleteSubProlist[i]);
                if (_2d != null)
                {
                    _2d.SetActive(false);
                }
                if (_3d != null)
                {
                    Destroy(_3d);
                }

                if (_deletePro != null)
                {
                    _deletePro.DeleteStatus = 1;

                    ShareMethods.shareMethods.removeProToUsed(_deletePro.productID);


                    // For category 3175, the partner's bedding link is cleared so that it no
                    // longer points at a deleted product.
                    if (_deletePro.categoryID == 3175)
                    {
                        if (_deletePro.BeddingGUID != null && _deletePro.BeddingGUID.Length > 5)
                        {
                            RoomProductDto bedPro = ShareMethods.GetProductDataByGUID(_deletePro.BeddingGUID);
                            if (bedPro != null)
                            {
                                bedPro.BeddingGUID = null;
                            }
                        }
                    }

                }

            }

            // Clears the plan's current draw-line product and hides the group delete button, since
            // the group they referred to is gone.
            if (DrawLineTo2D.current.currentDrawLine2DProductObj!=null)
            {
                DrawLineTo2D.current.currentDrawLine2DProductObj = null;
            }

            if (GlobalObject.groupDeleteBtn.activeSelf)
            {
                GlobalObject.groupDeleteBtn.SetActive(false);
            }

        }
        else
        {
            // For a single product, its default lights and usage count are removed before its
            // objects are.
            ShareMethods.shareMethods.deleteDefaultLightByProGUID(_roomPro.gUID);

            ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin cHouseLeve1Group==null");

            ShareMethods.shareMethods.removeProToUsed(_roomPro.productID);

            if (Is3D)
            {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin Is3D");
                // Orbit control of the 3D camera is turned back on and the 3D current XNT is
                // cleared.
                ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
                DrawWallSizeInfo.current.currentXNT = null;
                _3dObj = _Obj;
                GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
                if (xnt != null)
                {
                    _3dInfo = xnt.GetComponent<FurnitureInfo3D>();
                }
                else if (_3dObj.GetComponent<FurnitureInfo3D>() != null)
                {
                    _3dInfo = _3dObj.GetComponent<FurnitureInfo3D>();
                }

                // The 2D twin is looked up only when FurnitureInfo3D was found.
                if (_3dInfo != null)
                {
                    _2dObj = ShareMethods.GetProductGObj(_roomPro.gUID);
                }

                // The 3D undo entry is taken before DeleteStatus changes.
                if (isInsertUndoAndRedo)
                {
                    CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteFurniture, null, null, _roomPro, null, null, null, null, null);
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin ! Is3D");
                _2dObj = _Obj;
                // On the 2D path, the 3D twin is found by the 2D object's name and _3dInfo stays
                // null.
                _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);
            }


            // When a 2D object exists, it is hidden, the 3D twin is destroyed and the record is
            // flagged; the bedding link cleanup for the three category IDs also runs here.
            if (_2dObj != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin _2dObj != null");

                if (isInsertUndoAndRedo)
                {
                    if (!Is3D)
                    {
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteFurniture, null, null, null, _roomPro, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                    }
                }

                _2dObj.SetActive(false);
                if (_3dObj != null)
                {
                    Destroy(_3dObj);
                }
                _roomPro.DeleteStatus = 1;

                if (_roomPro.categoryID == 3175
                    || _roomPro.categoryID == 1010
                    || _roomPro.categoryID == 1160)
                {
                    if (_roomPro.BeddingGUID != null && _roomPro.BeddingGUID.Length > 5)
                    {
                        RoomProductDto bedPro = ShareMethods.GetProductDataByGUID(_roomPro.BeddingGUID);
                        if (bedPro != null)
                        {
                            bedPro.BeddingGUID = null;
                        }
                    }
                }

            }
            // This block needs _3dInfo, so it runs only on the 3D path. Overlapping products lose
            // their highlight colour before the 3D object is destroyed, and the same hide, flag
            // and bedding steps are applied.
            if (_3dObj != null)
            {
                if (_3dInfo!=null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture begin 3dGObj != null");
                    foreach (var _subinfo in _3dInfo.currentOverlapFurs)
                    {
                        if (_subinfo != null)
                        {
                            CHouse3D_Drag.setObjectColorWithChild(_subinfo, CHouse3D_Drag.outColor);

                        }
                    }

                    Destroy(_3dObj);
                    if (_2dObj != null)
                    {
                        _2dObj.SetActive(false);
                    }
                    _roomPro.DeleteStatus = 1;

                    if (_roomPro.categoryID == 3175
                        || _roomPro.categoryID == 1010
                        || _roomPro.categoryID == 1160)
                    {
                        if (_roomPro.BeddingGUID != null && _roomPro.BeddingGUID.Length > 5)
                        {
                            RoomProductDto bedPro = ShareMethods.GetProductDataByGUID(_roomPro.BeddingGUID);
                            if (bedPro != null)
                            {
                                bedPro.BeddingGUID = null;
                            }
                        }
                    }
                }
            }
        }

        // A 2D delete ends the plan's drag state; a 3D delete clears the stored 3D selection and
        // ends the tap selection.
        if (!Is3D)
        {
            DrawLineTo2D.current.OnDragMoveEnd(1, Vector2.zero);
        }
        else
        {
            gaCurrenChoose3D = null;
            DrawWallSizeInfo.current.OnTapChooseEnd();
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteFurniture end");

        // Rechecks whether the ZuHe button is shown, now that a product or group is gone.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// 复制产品
    /// </summary>
    /// <param name="_Obj"></param>
    /// <param name="Is3D"></param>
    public IEnumerator FurnitureCopyTo(GameObject _Obj, bool Is3D = true)
    {
        // Copies a product, or its level-1 group with all subgroups, to a spot beside it. Every
        // copied record gets a new GUID and its links to partner products are cleared. The copy is
        // placed one width to the right of the source, or of the last copy of the same source. If
        // ShareMethods.TriangleInPolygonOuter returns true for that spot against the source room's
        // walls, the copy is pulled back toward the nearest walls to its left and above. Undo
        // entries go to the stack of the calling view.
        if (_Obj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo begin");


            GameObject _2dObj = null;
            GameObject _3dObj = null;
            FurnitureInfo3D _2dInfo = null;
            FurnitureInfo3D _3dInfo = null;

            // The 2D object, 3D object and FurnitureInfo3D are resolved the same way as in
            // fnRotateProduct.
            if (Is3D)
            {
                _3dObj = _Obj;
                GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
                if (xnt != null)
                {
                    _3dInfo = xnt.GetComponent<FurnitureInfo3D>();
                }
                else if (_3dObj.GetComponent<FurnitureInfo3D>() != null)
                {
                    _3dInfo = _3dObj.GetComponent<FurnitureInfo3D>();
                }
                if (_3dInfo != null)
                {
                    _2dObj = ShareMethods.GetProductGObj(_3dInfo.myProGUID);
                }
            }
            else
            {
                _2dObj = _Obj;

                _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);

                if (_3dObj != null)
                {
                    GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
                    if (xnt != null)
                    {
                        _3dInfo = xnt.GetComponent<FurnitureInfo3D>();

                    }
                    else if (_3dObj.GetComponent<FurnitureInfo3D>() != null)
                    {
                        _3dInfo = _3dObj.GetComponent<FurnitureInfo3D>();

                    }
                }
                else
                {
                    _3dInfo = _2dObj.GetComponent<FurnitureInfo3D>();
                }
               

            }

            // This counter rises on every copy request, including ones where no product data is
            // found.
            ShareMethods.copycurrentObjNumber++;

            if (_3dInfo!=null)
            {
                RoomProductDto cRoomProduct = _3dInfo.GetMyProductDto();

                HouseGroupProduct _groupPro = null;
                HouseGroupProduct cHouseLeve1Group = null;
                if (cRoomProduct != null)
                {
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(cRoomProduct.gUID, out _groupPro, out cHouseLeve1Group);
                }


                // Group copy: the level-1 group is cloned and every record under it gets a new
                // GUID.
                if (cHouseLeve1Group != null)
                {
                    HouseGroupProduct copyGroup = cHouseLeve1Group.Clone();
                    copyGroup.GUID = Guid.NewGuid().ToString();

                    // guidDic maps each old group GUID to the GUID of its copy; it is used
                    // afterwards to repoint the ParentGUID and key fields.
                    Dictionary<string, string> guidDic = new Dictionary<string, string>();

                    List<HouseGroupProduct> lastgroup = new List<HouseGroupProduct>();

                    List<string> _copySubPros = new List<string>();
                    if (copyGroup.Products != null)
                    {
                        // Products is a comma-separated list of GUIDs. Each listed product is
                        // cloned, given a new GUID and tied to the copied group; GUIDs without a
                        // record are left out of the copy's list.
                        string[] _subNames = copyGroup.Products.Split(',');

                        for (int i = 0; i < _subNames.Length; i++)
                        {
                            RoomProductDto _proChidren1 = ShareMethods.GetProductDataByGUID(_subNames[i]);

                            if (_proChidren1 == null)
                                continue;


                            RoomProductDto resualtProduct = _proChidren1.Clone();

                            resualtProduct.gUID = Guid.NewGuid().ToString();
                            resualtProduct.GroupGUID = copyGroup.GUID;

                            // The bedding, on-products and up-product links are emptied so that
                            // the copy does not point at the source's partners.
                            if (resualtProduct.BeddingGUID != null && resualtProduct.BeddingGUID != string.Empty)
                            {
                                resualtProduct.BeddingGUID = string.Empty;
                            }

                            if (resualtProduct.OnProductsGUID != null && resualtProduct.OnProductsGUID != string.Empty)
                            {
                                resualtProduct.OnProductsGUID = string.Empty;
                            }

                            if (resualtProduct.UpProductGUID != null && resualtProduct.UpProductGUID != string.Empty)
                            {
                                resualtProduct.UpProductGUID = string.Empty;
                            }

                            ShareMethods.currentProgramData.RoomProductDtoList.Add(resualtProduct);
                            _copySubPros.Add(resualtProduct.gUID);
                        }
                        // The copy's Products list is rebuilt from the new GUIDs, in the original
                        // order.
                        copyGroup.Products = string.Join(",", _copySubPros.ToArray());
                    }

                    // The top group is registered here. lastgroup also holds it for GUID
                    // remapping, but it is skipped when the subgroups are added further down.
                    ShareMethods.currentProgramData.groupProductList.Add(copyGroup);

                    lastgroup.Add(copyGroup);

                    guidDic.Add(cHouseLeve1Group.GUID, copyGroup.GUID);


                    // Each subgroup of the source is found in groupProductList, cloned with a new
                    // GUID and given copies of its products, which are counted as used.
                    List<HouseGroupProduct> subGroup = ShareMethods.shareMethods.GetGroupSubGroups(cHouseLeve1Group);

                    if (subGroup != null && subGroup.Count > 0)
                    {
                        for (int i = 0; i < subGroup.Count; i++)
                        {
                            foreach (var _grp in ShareMethods.currentProgramData.groupProductList)
                            {
                                
                                if (subGroup[i].GUID==_grp.GUID)
                                {
                                    HouseGroupProduct copy_subGrp = _grp.Clone();

                                    copy_subGrp.GUID = Guid.NewGuid().ToString();
                                  
                                    List<string> _copySubPros2 = new List<string>();

                                    if (_grp.Products != null&& _grp.Products!=string.Empty)
                                    {
                                        string[] _subNames = _grp.Products.Split(',');

                                        for (int j = 0; j < _subNames.Length; j++)
                                        {
                                            RoomProductDto _proChidren1 = ShareMethods.GetProductDataByGUID(_subNames[j]);

                                            if (_proChidren1 == null)
                                                continue;


                                            RoomProductDto resualtProduct = _proChidren1.Clone();

                                            resualtProduct.gUID = Guid.NewGuid().ToString();
                                            resualtProduct.GroupGUID = copy_subGrp.GUID;

                                            ShareMethods.currentProgramData.RoomProductDtoList.Add(resualtProduct);
                                            _copySubPros2.Add(resualtProduct.gUID);
                                            ShareMethods.shareMethods.addProToUsed(resualtProduct.productID);

                                        }
                                    }


                                    // The old and new GUIDs of each subgroup are added to guidDic
                                    // so that nested ParentGUID values can be remapped.
                                    guidDic.Add(_grp.GUID, copy_subGrp.GUID);

                                    copy_subGrp.Products = string.Join(",", _copySubPros2.ToArray());

                                    lastgroup.Add(copy_subGrp);
                                }
                            }
                        }
                    }


                    // Subgroup copies are registered here; the top group was already added, so it
                    // is skipped to avoid a second entry.
                    for (int i = 0; i < lastgroup.Count; i++)
                    {
                        if (lastgroup[i].GUID != copyGroup.GUID)
                        {
                            ShareMethods.currentProgramData.groupProductList.Add(lastgroup[i]);
                        }
                    }

                    // Every copied group whose ParentGUID equals an old GUID is pointed at the new
                    // one, and any old GUID inside its key string is replaced. A key "A_B", with A
                    // mapped to C, becomes "C_B".
                    foreach (string key in guidDic.Keys)
                    {
                        for (int i = 0; i < lastgroup.Count; i++)
                        {
                            if (lastgroup[i].ParentGUID == key)
                            {
                                lastgroup[i].ParentGUID = guidDic[key];
                            }
                            if (lastgroup[i].key.Contains(key))
                            {
                                lastgroup[i].key = lastgroup[i].key.Replace(key, guidDic[key]);
                            }
                        }
                    }

                    // The group's realSize is used directly as plan width and height, truncated to
                    // whole numbers: "240.7_180" gives pW 240 and pH 180.
                    string[] _realSize = copyGroup.realSize.Split('_');

                    int pW = (int)float.Parse(_realSize[0]);
                    int pH = (int)float.Parse(_realSize[1]);

                    Vector2 locationWeizhi = new Vector2();

                    GameObject groupNode2d = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);

                    GameObject groupNode3d = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);

                    if (groupNode2d != null)
                    {
                        // Repeat copies of the same group start from the last copy's position and
                        // first copies from the source node; both step one width to the right.
                        if (lastCopyGUID != null && lastCopyGUID == cHouseLeve1Group.GUID)
                        {
                            locationWeizhi = new Vector2(lastCopyV2.x + pW, lastCopyV2.y );

                        }
                        else
                        {
                            locationWeizhi = new Vector2(groupNode2d.transform.localPosition.x  + pW, groupNode2d.transform.localPosition.y );
                        }


                        // The search below uses the walls of the room recorded on the source
                        // group.
                        RoomDto copyRoom = ShareMethods.GetRoomDtoDataByGUID(cHouseLeve1Group.RoomDtoGUID);

                        // When TriangleInPolygonOuter returns true for the candidate, the copy is
                        // moved back one width and down one height before the wall search below.
                        if (copyRoom != null && ShareMethods.TriangleInPolygonOuter(copyRoom.WallGUIDList, locationWeizhi))
                        {
                            locationWeizhi = new Vector2(locationWeizhi.x - pW, locationWeizhi.y - pH);

                            // The probe segment runs 10 units to the left. Of the wall crossings
                            // that GetCrossPoint reports, the largest x still left of the point is
                            // kept, which is the nearest wall on that side; deleted walls are
                            // skipped.
                            Vector2 ll = new Vector2(locationWeizhi.x - 10, locationWeizhi.y);

                            bool falgx = true;
                            float x_jiaodian = 0;

                            foreach (string wallGUID in copyRoom.WallGUIDList)
                            {
                                Vector2 jiaodian = Vector2.zero;

                                RoomWallDto copyWall = ShareMethods.GetWallDataByGUID(wallGUID);
                                if (copyWall.DeleteStatus == 1)
                                    continue;


                                RoomPointDto begin1 = ShareMethods.GetPointDataByGUID(copyWall.BeginPointGUID);
                                RoomPointDto end1 = ShareMethods.GetPointDataByGUID(copyWall.EndPointGUID);

                                Vector2 beginP = new Vector2((float)begin1.x, (float)begin1.y);
                                Vector2 endP = new Vector2((float)end1.x, (float)end1.y);

                                bool fanhui = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(locationWeizhi, ll, beginP, endP, out jiaodian);
                                //取点左侧最近的交点
                                if (fanhui)
                                {
                                    if (jiaodian.x < locationWeizhi.x)
                                    {
                                        if (falgx)
                                        {
                                            falgx = false;
                                            x_jiaodian = jiaodian.x;
                                        }
                                        else
                                        {
                                            if (x_jiaodian < jiaodian.x)
                                            {
                                                x_jiaodian = jiaodian.x;
                                            }
                                        }
                                    }
                                }
                            }

                            // The copy is centred half a width plus 10 units to the right of that
                            // wall: a wall at x 300 with pW 80 gives x 350. If no crossing was
                            // found, the value stays 0 and the result is pW/2 + 10. pW/2 is
                            // integer division, so pW 85 adds 42.
                            locationWeizhi = new Vector2(x_jiaodian + (pW / 2) + 10, locationWeizhi.y);

                            // If the candidate still returns true, the same search runs upward.
                            // The point moves up one height, and the smallest crossing y above it
                            // places the copy half a height plus 10 below that wall.
                            if (ShareMethods.TriangleInPolygonOuter(copyRoom.WallGUIDList, locationWeizhi))
                            {

                                locationWeizhi = new Vector2(locationWeizhi.x, locationWeizhi.y + pH);

                                ll = new Vector2(locationWeizhi.x, locationWeizhi.y + 10);

                                falgx = true;
                                float x_jiaodian2 = 0;

                                foreach (string wallGUID in copyRoom.WallGUIDList)
                                {
                                    Vector2 jiaodian = Vector2.zero;
                                    RoomWallDto copyWall = ShareMethods.GetWallDataByGUID(wallGUID);
                                    if (copyWall.DeleteStatus == 1)
                                        continue;
                                    RoomPointDto begin1 = ShareMethods.GetPointDataByGUID(copyWall.BeginPointGUID);
                                    RoomPointDto end1 = ShareMethods.GetPointDataByGUID(copyWall.EndPointGUID);

                                    Vector2 beginP = new Vector2((float)begin1.x, (float)begin1.y);
                                    Vector2 endP = new Vector2((float)end1.x, (float)end1.y);

                                    bool fanhui = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(locationWeizhi, ll, beginP, endP, out jiaodian);
                                    //取点上方最近的交点
                                    if (fanhui)
                                    {
                                        if (jiaodian.y > locationWeizhi.y)
                                        {
                                            if (falgx)
                                            {
                                                falgx = false;
                                                x_jiaodian2 = jiaodian.y;
                                            }
                                            else
                                            {
                                                if (x_jiaodian2 > jiaodian.y)
                                                {
                                                    x_jiaodian2 = jiaodian.y;
                                                }
                                            }
                                        }
                                    }
                                }
                                

                                // If no crossing is found above, the value stays 0 and the copy
                                // goes to y = -(pH/2) - 10.
                                locationWeizhi = new Vector2(locationWeizhi.x, x_jiaodian2 - (pH / 2) - 10);
                            }
                            
                        }
                        // Remembered so that the next copy of the same group continues from here.
                        lastCopyGUID = cHouseLeve1Group.GUID;
                        lastCopyV2 = new Vector2(locationWeizhi.x, locationWeizhi.y);
                    }

                    // If there is no 2D group node, the location is still (0,0) at this point.
                    copyGroup.coordinate = locationWeizhi.x + "_" + locationWeizhi.y + "_0";

                    GameObject newGroupObj2d = ShareMethods.shareMethods.create2DGroupByData(copyGroup);

                    // The coordinate is rewritten from the created node, so it records the node's
                    // actual position, including Z.
                    copyGroup.coordinate = newGroupObj2d.transform.localPosition.x + "_" + newGroupObj2d.transform.localPosition.y + "_" + newGroupObj2d.transform.localPosition.z;

                    // 3D copies build the 3D group at once; 2D copies record a CopyGroup undo
                    // entry instead.
                    if (Is3D)
                    {
                        ShareMethods.shareMethods.create3DGroupByData(copyGroup);
                    }
                    else
                    {
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.CopyGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, copyGroup, null, null);
                    }
                }
                else
                {
                    // Single-product copy: the record is cloned, given a new GUID and counted as
                    // used.
                    RoomProductDto roproDt = new RoomProductDto();

                    roproDt = cRoomProduct.Clone();
                    roproDt.gUID = System.Guid.NewGuid().ToString();
                    ShareMethods.shareMethods.addProToUsed(roproDt.productID);

                    // Partner links are cleared only when they are longer than five characters,
                    // the same presence test used elsewhere in this file.
                    if (roproDt.BeddingGUID != string.Empty && roproDt.BeddingGUID != null && roproDt.BeddingGUID.Length > 5)
                    {
                        roproDt.BeddingGUID = string.Empty;
                    }
                    if (roproDt.OnProductsGUID != null && roproDt.OnProductsGUID != string.Empty && roproDt.OnProductsGUID.Length > 5)
                    {
                        roproDt.OnProductsGUID = string.Empty;
                    }
                    if (roproDt.UpProductGUID != null && roproDt.UpProductGUID != string.Empty && roproDt.UpProductGUID.Length > 5)
                    {
                        roproDt.UpProductGUID = string.Empty;
                    }


                    string[] _realSize = roproDt.realSize.Split('_');

                    // Plan width and height are realSize divided by furnitureScale, truncated
                    // toward zero.
                    int pW = (int)((float.Parse(_realSize[0])) / ShareMethods.furnitureScale);
                    int pH = (int)((float.Parse(_realSize[1])) / ShareMethods.furnitureScale);

                    Vector2 locationWeizhi = new Vector2();
                    if (_2dObj != null)
                    {
                        // The same placement rules as the group copy above apply, starting from
                        // the 2D object and using the room in the product's RoomDtoGuid.
                        if (lastCopyGUID != null && lastCopyGUID == cRoomProduct.gUID)
                        {
                            locationWeizhi = new Vector2(lastCopyV2.x + pW, lastCopyV2.y);

                        }
                        else
                        {
                            locationWeizhi = new Vector2(_2dObj.transform.localPosition.x  + pW, _2dObj.transform.localPosition.y );
                        }

                        RoomDto copyRoom = ShareMethods.GetRoomDtoDataByGUID(roproDt.RoomDtoGuid);

                        if (copyRoom != null && ShareMethods.TriangleInPolygonOuter(copyRoom.WallGUIDList, locationWeizhi))
                        {
                            locationWeizhi = new Vector2(locationWeizhi.x - pW, locationWeizhi.y - pH);

                            Vector2 ll = new Vector2(locationWeizhi.x - 10, locationWeizhi.y);

                            bool falgx = true;
                            float x_jiaodian = 0;

                            foreach (string wallGUID in copyRoom.WallGUIDList)
                            {
                                Vector2 jiaodian = Vector2.zero;

                                RoomWallDto copyWall = ShareMethods.GetWallDataByGUID(wallGUID);
                                if (copyWall.DeleteStatus == 1)
                                    continue;


                                RoomPointDto begin1 = ShareMethods.GetPointDataByGUID(copyWall.BeginPointGUID);
                                RoomPointDto end1 = ShareMethods.GetPointDataByGUID(copyWall.EndPointGUID);

                                Vector2 beginP = new Vector2((float)begin1.x, (float)begin1.y);
                                Vector2 endP = new Vector2((float)end1.x, (float)end1.y);

                                bool fanhui = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(locationWeizhi, ll, beginP, endP, out jiaodian);
                                //取点左侧最近的交点
                                if (fanhui)
                                {
                                    if (jiaodian.x < locationWeizhi.x)
                                    {
                                        if (falgx)
                                        {
                                            falgx = false;
                                            x_jiaodian = jiaodian.x;
                                        }
                                        else
                                        {
                                            if (x_jiaodian < jiaodian.x)
                                            {
                                                x_jiaodian = jiaodian.x;
                                            }
                                        }
                                    }
                                }
                            }

                            locationWeizhi = new Vector2(x_jiaodian + (pW / 2) + 10, locationWeizhi.y);

                            if (ShareMethods.TriangleInPolygonOuter(copyRoom.WallGUIDList, locationWeizhi))
                            {

                                locationWeizhi = new Vector2(locationWeizhi.x, locationWeizhi.y + pH);

                                ll = new Vector2(locationWeizhi.x, locationWeizhi.y + 10);

                                falgx = true;
                                float x_jiaodian2 = 0;

                                foreach (string wallGUID in copyRoom.WallGUIDList)
                                {
                                    Vector2 jiaodian = Vector2.zero;
                                    RoomWallDto copyWall = ShareMethods.GetWallDataByGUID(wallGUID);
                                    if (copyWall.DeleteStatus == 1)
                                        continue;
                                    RoomPointDto begin1 = ShareMethods.GetPointDataByGUID(copyWall.BeginPointGUID);
                                    RoomPointDto end1 = ShareMethods.GetPointDataByGUID(copyWall.EndPointGUID);

                                    Vector2 beginP = new Vector2((float)begin1.x, (float)begin1.y);
                                    Vector2 endP = new Vector2((float)end1.x, (float)end1.y);

                                    bool fanhui = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(locationWeizhi, ll, beginP, endP, out jiaodian);
                                    //取点上方最近的交点
                                    if (fanhui)
                                    {
                                        if (jiaodian.y > locationWeizhi.y)
                                        {
                                            if (falgx)
                                            {
                                                falgx = false;
                                                x_jiaodian2 = jiaodian.y;
                                            }
                                            else
                                            {
                                                if (x_jiaodian2 > jiaodian.y)
                                                {
                                                    x_jiaodian2 = jiaodian.y;
                                                }
                                            }
                                        }
                                    }
                                }

                                locationWeizhi = new Vector2(locationWeizhi.x, x_jiaodian2 - (pH / 2) - 10);
                            }
                            
                        }

                        // Remembered so that the next copy of the same product continues from
                        // here.
                        lastCopyGUID = cRoomProduct.gUID;
                        lastCopyV2 = new Vector2(locationWeizhi.x, locationWeizhi.y);
                    }

                    GameObject _2dGameObject = null;
                    GameObject _3dGameObject = null;
                    FurnitureInfo3D _3dInfo2 = null;
                    // The 3D model is duplicated under the same parent and named with the "_3D"
                    // suffix that DeleteFurniture and FurnitureMirrorImage strip off. Its
                    // FurnitureInfo3D is pointed at the new record.
                    if (_3dObj != null)        //创建 3d模型
                    {
                        _3dGameObject = GameObject.Instantiate(_3dObj) as GameObject;
                        _3dGameObject.name = roproDt.gUID+"_3D";
                        _3dGameObject.transform.parent = _3dObj.transform.parent;
                        GameObject xnt = CHouse3D_Drag.getXNT(_3dGameObject);
                        if (xnt != null)
                        {
                            _3dInfo2 = xnt.GetComponent<FurnitureInfo3D>();
                        }
                        else if (_3dGameObject.GetComponent<FurnitureInfo3D>() != null)
                        {
                            _3dInfo2 = _3dGameObject.GetComponent<FurnitureInfo3D>();
                        }
                        _3dInfo2.myType = _3dInfo.myType;
                        _3dInfo2.myProGUID = roproDt.gUID;
                        _3dInfo2.myProSort = _3dInfo.myProSort;
                        _3dInfo2.dtoParms = _3dInfo.dtoParms;

                        _3dInfo2.parentWall = _3dInfo.parentWall;

                        if (_3dGameObject != null && _3dGameObject.transform.childCount > 0)
                        {
                            // For the defaultLiang and defaultZhuZi sorts, every grandchild under
                            // child 0 is switched to the Transparent/Diffuse shader.
                            // Renderer.material gives each renderer its own material instance, so
                            // the source's renderers keep theirs.
                            if (_3dInfo2.myProSort == ProduceSortList.defaultLiang || _3dInfo2.myProSort == ProduceSortList.defaultZhuZi)
                            {
                                GameObject oneChild = _3dGameObject.transform.GetChild(0).gameObject;
                                if (oneChild.transform.childCount > 0)
                                {
                                    for (int ij = 0; ij < oneChild.transform.childCount; ij++)
                                    {
                                        GameObject twoChild = oneChild.transform.GetChild(ij).gameObject;
                                        twoChild.GetComponent<Renderer>().material.shader= Shader.Find("Transparent/Diffuse"); 
                                    }
                                }
                            }
                        }

                        //大理石贴花需要重新设置大理石的Mesh
                        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(roproDt))
                        {
                            // Width and height divided by furnitureScale, then halved and divided
                            // by exceptNum, give the extents passed for the new decal mesh.
                            float fSizeW = float.Parse(roproDt.realSize.Split('_')[0]) / ShareMethods.furnitureScale;
                            float fSizeH = float.Parse(roproDt.realSize.Split('_')[1]) / ShareMethods.furnitureScale;

                            List<Vector2> mesh_Points = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0,0), fSizeW / ShareMethods.exceptNum / 2.0f, fSizeH / ShareMethods.exceptNum / 2.0f);

                            // The decal mesh on the clone is rebuilt from those points and the new
                            // record.
                            DownloadAndCreateAssect.downloadAndCreateAssect.RefreshPinHuaMesh(_3dGameObject, mesh_Points, roproDt);
                        }
                    }
                    if (_2dObj != null)
                    {
                        // The 2D clone is named with the bare GUID and always gets a
                        // FurnitureInfo3D carrying the same sort, type, parameters and parent wall
                        // as the source.
                        _2dGameObject = Instantiate(_2dObj) as GameObject;
                        _2dGameObject.name = roproDt.gUID;
                        _2dGameObject.transform.parent = _2dObj.transform.parent;
                        if (_2dGameObject.GetComponent<FurnitureInfo3D>() == null)
                        {
                            _2dGameObject.AddComponent<FurnitureInfo3D>();
                        }

                        FurnitureInfo3D _2dInfo2 = _2dGameObject.GetComponent<FurnitureInfo3D>();
                        _2dInfo2.myType = _3dInfo.myType;
                        _2dInfo2.myProGUID = roproDt.gUID;
                        _2dInfo2.myProSort = _3dInfo.myProSort;
                        _2dInfo2.dtoParms = _3dInfo.dtoParms;

                        _2dInfo2.parentWall = _3dInfo.parentWall;

                        // The copy keeps the source's 2D angle.
                        _2dGameObject.transform.localEulerAngles = new Vector3(0, 0, _2dObj.transform.localEulerAngles.z);
                        if (_3dGameObject != null)
                        {
                            // The 3D copy takes the plan location divided by exceptNum and keeps
                            // the source's height.
                            _3dGameObject.transform.localPosition = new Vector3((locationWeizhi.x ) / ShareMethods.exceptNum, _3dObj.transform.localPosition.y, (locationWeizhi.y ) / ShareMethods.exceptNum);
                        }
                        _2dGameObject.transform.localPosition = new Vector3(locationWeizhi.x , locationWeizhi.y , _2dObj.transform.localPosition.z);

                        // The coordinate is stored in plan units from the placed 2D clone.
                        roproDt.coordinate = _2dGameObject.transform.localPosition.x + "_" + _2dGameObject.transform.localPosition.y;

                        if (roproDt.categoryID == 7390)
                        {
                            _2dGameObject.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 9;
                        }
                        else if (roproDt.categoryID == 3180)
                        {
                            _2dGameObject.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 10;
                        }
                        else if (roproDt.categoryID == 3000)
                        {
                            _2dGameObject.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
                        }

                        if (roproDt.categoryID == 3175)
                        {
                            _2dGameObject.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
                        }
                        else
                        {
                            _2dGameObject.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 11;
                        }

                        // The source's scale is copied with its signs, so a mirrored source gives
                        // a mirrored copy.
                        _2dGameObject.transform.localScale = new Vector3(_2dObj.transform.localScale.x, _2dObj.transform.localScale.y, _2dObj.transform.localScale.z);
                        // The new FurnitureInfo3D and record are registered in both branches.
                        // Without a 2D object, the record keeps the source's coordinate.
                        CHouse3D.FurnitureInfoList.Add(_3dInfo2);
                        ShareMethods.currentProgramData.RoomProductDtoList.Add(roproDt);
                    }
                    else
                    {
                        CHouse3D.FurnitureInfoList.Add(_3dInfo2);
                        ShareMethods.currentProgramData.RoomProductDtoList.Add(roproDt);
                    }

                    // Assigns the new 2D object to a room.
                    CHouse2D.cHouse2D.SetProductInRoom(_2dGameObject);


                    // The undo entry for the added product goes on the stack of the calling view.
                    if (Is3D)
                    {
                        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddFurniture, null, null, roproDt, null, null, null, null, null);
                    }
                    else
                    {
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFurniture, null, null, null, roproDt, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);

                    }
                }
            }


            

            ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo end");

        }

        // This also runs when the object is null.
        ShareMethods.CheckZuHeBtnShowOrHidden();
        // This is the only yield, so all the work above happens in the frame in which the
        // coroutine is started.
        yield return 0;
    }

    /// <summary>
    /// 镜像产品
    /// </summary>
    /// <param name="MirrorType"></param>
    /// <param name="_Obj"></param>
    /// <param name="Is3D"></param>
    /// <param name="IsRecord"></param>
    public void FurnitureMirrorImage(string MirrorType, GameObject _Obj, bool Is3D = true, bool IsRecord = true)
    {
        // Mirrors a product, or its level-1 group, in both views by storing a two-character
        // FlipStatus and setting scale signs through MirrorOverturn: "00" none, "01" top-bottom,
        // "10" left-right, "11" both. The group path runs only when IsRecord is true; otherwise a
        // grouped product is mirrored on its own. Linked bedding products of three category IDs
        // follow the main product. When IsRecord is true, single-product undo entries are pushed
        // before FlipStatus changes.
        if (_Obj == null)
            return;
        ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage begin");

        GameObject _2dObj = null;
        GameObject _3dObj = null;
        FurnitureInfo3D _2dInfo = null;
        FurnitureInfo3D _3dInfo = null;

        // Names are split on '_' so that 2D and 3D names resolve to the same product.
        RoomProductDto _roomPro = ShareMethods.GetProductDataByGUID(_Obj.name.Split('_')[0]);

        HouseGroupProduct _groupPro = null;
        HouseGroupProduct cHouseLeve1Group = null;
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_roomPro.gUID, out _groupPro, out cHouseLeve1Group);

        if (cHouseLeve1Group != null && IsRecord)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage 此产品是组合");

            GameObject groupNode2d = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);
            // Group nodes are flipped as they are, without stepping into child 0.
            MirrorOverturn(MirrorType, groupNode2d, false, true);

            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID) != null)
            {
                GameObject groupNode3d = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseLeve1Group.GUID);
                MirrorOverturn(MirrorType, groupNode3d, true, true);
            }

            // A group mirror is recorded for undo only from 2D.
            if (!Is3D && IsRecord)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MirrorGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, cHouseLeve1Group, null, null);
            }

            cHouseLeve1Group.FlipStatus = MirrorType;

            ShareMethods.shareMethods.setHouseAroundMainPro(cHouseLeve1Group);

            // The group's stored size is recomputed with the true flag after a mirror.
            ShareMethods.shareMethods.setGroupRealSize(cHouseLeve1Group, true);


        }
        else if (Is3D)
        {
            // On the 3D path, the 2D twin is flipped first, then a linked bedding product in both
            // views, then the 3D model itself.
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage Is3D");
            _3dObj = _Obj;
            //获取XNT
            GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
            if (xnt != null)
            {
                _3dInfo = xnt.GetComponent<FurnitureInfo3D>();
            }
            else if (_3dObj.GetComponent<FurnitureInfo3D>() != null)
            {
                _3dInfo = _3dObj.GetComponent<FurnitureInfo3D>();
            }

            _2dObj = ShareMethods.GetProductGObj(_roomPro.gUID);

            if (_2dObj != null)
            {
                MirrorOverturn(MirrorType, _2dObj, false, false);
            }

            if (_3dInfo != null && _roomPro != null)
            {
                if (_roomPro.categoryID == 3175
                    || _roomPro.categoryID == 1010
                    || _roomPro.categoryID == 1160)
                {
                    if (_roomPro.BeddingGUID != null && _roomPro.BeddingGUID.Length > 5)
                    {
                        RoomProductDto bedPro = ShareMethods.GetProductDataByGUID(_roomPro.BeddingGUID);

                        if (bedPro != null && bedPro.DeleteStatus == 0)
                        {
                            GameObject bedPro2d = ShareMethods.GetProductGObj(bedPro.gUID);
                            if (bedPro2d != null)
                            {
                                MirrorOverturn(MirrorType, bedPro2d, false, false);
                            }
                            GameObject bedPro3d = ShareMethods.GetProduct3DGObj(bedPro.gUID);
                            if (bedPro3d != null)
                            {
                                MirrorOverturn(MirrorType, bedPro3d, true, false);
                            }
                        }
                    }
                }

                // The undo snapshot is taken before FlipStatus is written, so undo restores the
                // old flip.
                if (IsRecord)
                    CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MirrorFurniture, null, null, _roomPro, null, null, null, null, null);

                _roomPro.FlipStatus = MirrorType;

                MirrorOverturn(MirrorType, _3dObj, true, false);
            }


        }
        else
        {
            // On the 2D path, the 2D object is flipped first, then a linked bedding product in
            // both views, then the 3D twin if it exists.
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage !Is3D");
            _2dObj = _Obj;
            _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);

            MirrorOverturn(MirrorType, _2dObj, false, false);

            _2dInfo = _2dObj.GetComponent<FurnitureInfo3D>();
            if (_2dInfo != null && _roomPro != null)
            {
                if (_roomPro.categoryID == 3175
                    || _roomPro.categoryID == 1010
                    || _roomPro.categoryID == 1160)
                {
                    if (_roomPro.BeddingGUID != null && _roomPro.BeddingGUID.Length > 5)
                    {
                        RoomProductDto bedPro = ShareMethods.GetProductDataByGUID(_roomPro.BeddingGUID);

                        if (bedPro != null && bedPro.DeleteStatus == 0)
                        {
                            GameObject bedPro2d = ShareMethods.GetProductGObj(bedPro.gUID);
                            if (bedPro2d != null)
                            {
                                MirrorOverturn(MirrorType, bedPro2d, false, false);
                            }
                            GameObject bedPro3d = ShareMethods.GetProduct3DGObj(bedPro.gUID);
                            if (bedPro3d != null)
                            {
                                MirrorOverturn(MirrorType, bedPro3d, true, false);
                            }
                        }
                    }
                }
            }
            if (IsRecord)
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MirrorFurniture, null, null, null, _roomPro, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);

            _roomPro.FlipStatus = MirrorType;

            if (_3dObj != null)
                MirrorOverturn(MirrorType, _3dObj, true, false);

        }
        // After a 3D mirror, the plan's wall-size annotations are redrawn.
        if (Is3D)
        {
            ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage !Is3D 111");

            DrawLineTo2D.current.refreshWallSize(Vector2.zero);
        }
    }

    /// <summary>
    /// Sets the mirror state of one object. It takes the absolute value of each scale component and
    /// then negates the components MirrorValue asks for, so the result does not depend on earlier
    /// flips, and applying "10" twice still means left-right. In 3D, X and Z are flipped and Y, the
    /// height, is kept; in 2D, X and Y are flipped. For non-group 3D objects, child 0 is changed
    /// when there is one. An unknown MirrorValue leaves the scale as it was.
    /// </summary>
    public void MirrorOverturn(string MirrorValue, GameObject _Obj, bool Is3D, bool isGroup)
    {
        GameObject _go = null;

        if (Is3D)
        {
            if (isGroup)
            {
                _go = _Obj;
            }
            else
            {
                if (_Obj.transform.childCount > 0)
                {
                    _go = _Obj.transform.GetChild(0).gameObject;
                }
                else
                {
                    _go = _Obj;
                }
            }
        }
        else
        {
            _go = _Obj;
        }
        // Absolute values come first, so a 3D scale of (-2, 1, 3) given "01" becomes (2, 1, -3).
        float _X = Mathf.Abs(_go.transform.localScale.x);
        float _Y = Mathf.Abs(_go.transform.localScale.y);
        float _Z = Mathf.Abs(_go.transform.localScale.z);

        if (Is3D)
        {
            // 01 上下镜像 00 默认 10 左右镜像 11 中心对称
            if (MirrorValue == "01")
            {
                _go.transform.localScale = new Vector3(_X, _Y, -_Z);
            }
            else if (MirrorValue == "00")
            {
                _go.transform.localScale = new Vector3(_X, _Y, _Z);
            }
            else if (MirrorValue == "11")
            {
                _go.transform.localScale = new Vector3(-_X, _Y, -_Z);
            }
            else if (MirrorValue == "10")
            {
                _go.transform.localScale = new Vector3(-_X, _Y, _Z);
            }
        }
        else
        {
            // 01 上下镜像 00 默认 10 左右镜像 11 中心对称
            if (MirrorValue == "01")
            {
                _go.transform.localScale = new Vector3(_X, -_Y, _Z);
            }
            else if (MirrorValue == "00")
            {
                _go.transform.localScale = new Vector3(_X, _Y, _Z);
            }
            else if (MirrorValue == "11")
            {
                _go.transform.localScale = new Vector3(-_X, -_Y, _Z);
            }
            else if (MirrorValue == "10")
            {
                _go.transform.localScale = new Vector3(-_X, _Y, _Z);
            }
        }

    }

    /// <summary>
    /// 修造型顶长x宽x高
    /// </summary>
    /// <param name="paramsData"></param>
    /// <param name="_3dObj"></param>
    public void ModificationFurredCeilingWidthAndLength(Params paramsData, GameObject _3dObj, bool isInfoIOS = true)
    {
        // Resizes a 3D ceiling product. With isBeFullOf 1, it spans the bounding rectangle of the
        // wall faces that look into its room and is centred there. Otherwise, length, width and
        // height come from paramsData and the height above the floor from margin. Scale is size
        // divided by originalSize, with the length and width divisors swapped when the model is
        // turned away from 0 or 180 degrees. An undo snapshot is taken first; a null input, a
        // missing XNT or a missing FurnitureInfo3D returns without change.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength begin");

        if (paramsData == null || _3dObj == null)
            return;
        
        //获取XNT
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);
        if (xnt == null)
        {
            return;
        }

        FurnitureInfo3D _3dInfo = xnt.GetComponent<FurnitureInfo3D>();
        if (_3dInfo == null)
        {
            return;
        }
        RoomProductDto roomPro = _3dInfo.GetMyProductDto();

        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeDiaoDing, null, null, roomPro, null, null, null, null, null);


        //是否铺满
        if (paramsData.isBeFullOf == 1)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf == 1");
            // The room is found from the product's GUID, and its wall list drives the search
            // below.
            RoomDto WallinList = ShareMethods.GetRoomDtoDataByProduct(roomPro.gUID);

            List<Vector2> inRoomPoints = new List<Vector2>();

            //只获取在房间内的墙mesh上的位置
            if (WallinList != null && WallinList.WallGUIDList.Count > 0)
            {
                // Each live wall of the room adds the bounds corners, in X and Z, of its
                // WallMesh_A and WallMesh_B faces, but only for faces that GetWallMeshInRoom
                // places in this same room. Exact duplicate points are skipped.
                for (int i = 0; i < WallinList.WallGUIDList.Count; i++)
                {
                    RoomWallDto cwall = ShareMethods.GetWallDataByGUID(WallinList.WallGUIDList[i]);

                    if (cwall == null || cwall.DeleteStatus == 1)
                        continue;


                    GameObject wall3D1 = CHouse3D.cHouse3D.getWallByGUID(WallinList.WallGUIDList[i]);
                    if (wall3D1 != null)
                    {
                        GameObject meshA = null;

                        if (wall3D1.transform.FindChild("WallMesh_A") != null)
                        {
                            meshA = wall3D1.transform.FindChild("WallMesh_A").gameObject;
                        }

                        if (meshA != null)
                        {
                            RoomDto newInRoom = ShareMethods.GetWallMeshInRoom(cwall, meshA);
                            
                            if (newInRoom != null && newInRoom.gUID == WallinList.gUID)
                            {
                                Vector2 v1 = new Vector2(meshA.GetComponent<Renderer>().bounds.max.x, meshA.GetComponent<Renderer>().bounds.max.z);
                                Vector2 v2 = new Vector2(meshA.GetComponent<Renderer>().bounds.min.x, meshA.GetComponent<Renderer>().bounds.min.z);
                                if (!inRoomPoints.Contains(v1))
                                {
                                    inRoomPoints.Add(v1);
                                }
                                if (!inRoomPoints.Contains(v2))
                                {
                                    inRoomPoints.Add(v2);
                                }
                            }
                        }

                        GameObject meshB = null;

                        if (wall3D1.transform.FindChild("WallMesh_B") != null)
                        {
                            meshB = wall3D1.transform.FindChild("WallMesh_B").gameObject;
                        }

                        if (meshB != null)
                        {
                            RoomDto newInRoom = ShareMethods.GetWallMeshInRoom(cwall, meshB);
                            if (newInRoom != null && newInRoom.gUID == WallinList.gUID)
                            {
                                Vector2 v3 = new Vector2(meshB.GetComponent<Renderer>().bounds.max.x, meshB.GetComponent<Renderer>().bounds.max.z);
                                Vector2 v4 = new Vector2(meshB.GetComponent<Renderer>().bounds.min.x, meshB.GetComponent<Renderer>().bounds.min.z);
                                if (!inRoomPoints.Contains(v3))
                                {
                                    inRoomPoints.Add(v3);
                                }
                                if (!inRoomPoints.Contains(v4))
                                {
                                    inRoomPoints.Add(v4);
                                }
                            }
                        }
                    }

                }
            }

            // If no face was found, the ceiling is left as it is after the undo snapshot.
            if (inRoomPoints.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf == 1 inRoomPoints.Count ");

                // The minimum and maximum X and Z over all gathered corners give the rectangle the
                // ceiling should cover.
                float dizhiXZoomX = inRoomPoints[0].x;
                float dizhiXZoomDX = inRoomPoints[0].x;
                float dizhiXZoomZ = inRoomPoints[0].y;
                float dizhiXZoomDZ = inRoomPoints[0].y;

                for (int i = 0; i < inRoomPoints.Count; i++)
                {
                    Vector2 meshLin = inRoomPoints[i];

                    if (dizhiXZoomX > meshLin.x)
                    {
                        dizhiXZoomX = meshLin.x;
                    }

                    if (dizhiXZoomDX < meshLin.x)
                    {
                        dizhiXZoomDX = meshLin.x;
                    }

                    if (dizhiXZoomZ > meshLin.y)
                    {
                        dizhiXZoomZ = meshLin.y;
                    }

                    if (dizhiXZoomDZ < meshLin.y)
                    {
                        dizhiXZoomDZ = meshLin.y;
                    }
                }
                 
                // The rectangle size is converted from scene units to realSize units by
                // multiplying by furnitureScale and exceptNum.
                float XbiLi = Mathf.Abs(dizhiXZoomDX - dizhiXZoomX) * ShareMethods.furnitureScale * ShareMethods.exceptNum;
                float ZbiLi = Mathf.Abs(dizhiXZoomDZ - dizhiXZoomZ) * ShareMethods.furnitureScale * ShareMethods.exceptNum;

                string[] realSizeZuo = roomPro.originalSize.Split('_');

                string[] realSizeZuo2 = roomPro.realSize.Split('_');

                // The height keeps its current ratio of realSize height to originalSize height.
                float sizeY = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo2[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[2]);

                // 0.1 is added before taking the remainder by 180, so 0 and 180 degrees both give
                // 0.1 and count as unturned, while 90 gives 90.1 and swaps the divisors.
                if (Mathf.Abs((_3dObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180f) < 5f)
                {
                    _3dObj.transform.localScale = new Vector3(XbiLi / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[0]), sizeY, ZbiLi / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[1]));

                }
                else
                {
                    _3dObj.transform.localScale = new Vector3(XbiLi / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[1]), sizeY, ZbiLi / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[0]));
                }


                // The ceiling is centred in the rectangle and keeps its height.
                _3dObj.transform.localPosition = new Vector3((dizhiXZoomDX + dizhiXZoomX) / 2, _3dObj.transform.localPosition.y, (dizhiXZoomDZ + dizhiXZoomZ) / 2);
                // The coordinate written here is in scene units. The loop below writes the list
                // entry with the same GUID in plan units, multiplied by exceptNum.
                roomPro.coordinate = ((dizhiXZoomDX + dizhiXZoomX) / 2) + "_" + (dizhiXZoomDZ + dizhiXZoomZ) / 2;
                roomPro.realSize = XbiLi + "_" + ZbiLi + "_" + realSizeZuo2[2];


                foreach (RoomProductDto roproDt in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (roproDt.gUID == roomPro.gUID)
                    {
                        roproDt.realSize = XbiLi + "_" + ZbiLi + "_" + realSizeZuo2[2];
                        roproDt.coordinate = ((dizhiXZoomDX + dizhiXZoomX) / 2 * ShareMethods.exceptNum) + "_" + ((dizhiXZoomDZ + dizhiXZoomZ) / 2 * ShareMethods.exceptNum);
                    }
                }

                // TwoClickDiaoDing runs only when isInfoIOS is true, so callers can resize without
                // that call.
                if (isInfoIOS)
                {
                    CHouse3D.cHouse3D.TwoClickDiaoDing(roomPro);
                }

            }

        }
        else
        {
            // The margin, in realSize units, is converted to a 3D height by dividing by
            // furnitureScale and then by exceptNum.
            _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsData.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);

            if (paramsData.margin == 0)
            {
                roomPro.marginFloor = 0;
            }
            else
            {
                // The stored marginFloor is the margin divided by furnitureScale; a margin of 0
                // stores 0.
                roomPro.marginFloor = paramsData.margin / ShareMethods.furnitureScale;
            }

            ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf != 1");


            //调整尺寸的时候 7_0_135 是 宽_长_高
            string[] realSizeNow = roomPro.realSize.Split('_');

            string[] realSizeZuo = roomPro.originalSize.Split('_');


            // The requested height over the original height gives the Y scale: with originalSize
            // "1000_800_200" and height 300, it is 1.5.
            float sizeY = (float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[2]);

            // The same 0 or 180 test as above decides whether length is divided by the original
            // length or by the original width.
            if (Mathf.Abs((_3dObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180f) < 5f)
            {
                _3dObj.transform.localScale = new Vector3((float)(paramsData.length) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[0]), sizeY, (float)(paramsData.width) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[1]));
            }
            else
            {
                _3dObj.transform.localScale = new Vector3((float)(paramsData.length) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[1]), sizeY, (float)(paramsData.width) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[0]));
            }

            // realSize holds the requested values in length_width_height order.
            roomPro.realSize = paramsData.length + "_" + paramsData.width + "_" + paramsData.height;
        }

        ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf end");

    }

    /// <summary>
    /// 修改吊顶角度
    /// </summary>
    /// <param name="paramsData"></param>
    /// <param name="_3dObj"></param>
    public void ModificationFurredCeilingAngle(Params paramsData, GameObject _3dObj)
    {
        // Turns a 3D ceiling product's model a further 90 degrees about Y on each call and stores
        // the new angle on the record with the same GUID; paramsData is not read. The stored angle
        // is the sum before normalisation, so 270 becomes 360, and the next call reads the
        // normalised value back from the transform. realSize is rebuilt from its first three
        // parts, and TwoClickDiaoDing is called with the record.
        if (_3dObj == null)
            return;
        
        //获取XNT
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);

        FurnitureInfo3D _3dInfo = xnt.GetComponent<FurnitureInfo3D>();
        RoomProductDto roomPro = _3dInfo.GetMyProductDto();
        
        float _z = _3dObj.transform.GetChild(0).localEulerAngles.y;
        
        _z = _z + 90;

        _3dObj.transform.GetChild(0).localEulerAngles = new Vector3(0, (_z), 0);
        foreach (RoomProductDto roproDt in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (roproDt.gUID == roomPro.gUID)
            {
                roproDt.angle = _z;
            }
        }
        string[] realSizeZuo2 = roomPro.realSize.Split('_');
        // Only the first three parts are kept, so "1000_800_200_9" becomes "1000_800_200".
        roomPro.realSize = realSizeZuo2[0] + "_" + realSizeZuo2[1] + "_" + realSizeZuo2[2];

        CHouse3D.cHouse3D.TwoClickDiaoDing(roomPro);

    }

    /// <summary>
    /// 修改产品模型，包括修改产品的模型和皮肤
    /// </summary>
    /// <param name="ModelID">产品模型ID</param>
    /// <param name="MakeUpID">"1001|1005|1002" 是名字里面的产品模型ID（其中1001是模型ID，1005是皮肤ID，1002是另一种替换材质的皮肤ID）的拼接</param>
    /// <param name="priceID">0是不替换任何值</param>
    /// <param name="currentChooseProduct"></param>
    public IEnumerator ChangeProductModelAndMakeUp(string ModelID, string MakeUpID,int priceID, GameObject currentChooseProduct)
    {
        // Swaps a product's model, or only its textures, and optionally its price. A different
        // ModelID destroys the current object and downloads the new model, which
        // CHouse3D.DownLoadModelCallBackTo builds at the stored coordinate. The same ModelID with
        // a different MakeUpID only downloads new textures. priceID 0 leaves the price alone.
        // Nothing happens without an XNT.
        GameObject xnt = CHouse3D_Drag.getXNT(currentChooseProduct);
        if(xnt!=null)
        {
            FurnitureInfo3D furData = xnt.GetComponent<FurnitureInfo3D>();
            RoomProductDto _roomPro = furData.GetMyProductDto();
            if (ModelID != _roomPro.ModelID)
            {
                Destroy(currentChooseProduct);
                ProductModels modelData = CSencesController.Instance.fnGetProductModels(ModelID);
                FurnitureData furD = new FurnitureData();
                // The stored plan coordinate divided by exceptNum gives the 3D X and Z for the new
                // model.
                string[] size = _roomPro.coordinate.Split('_');
                furD.furLocation = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]) / ShareMethods.exceptNum, DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[1]) / ShareMethods.exceptNum);
                furD.GUID = _roomPro.gUID;
                // The IDs on the record are updated before the download starts.
                _roomPro.ModelID = ModelID;
                _roomPro.MakeupID = MakeUpID;
                DownloadManage.downloadManage.downloadModelAssetCallBackTo(modelData, CHouse3D.cHouse3D.DownLoadModelCallBackTo, furD, furData);
                // Yields one frame after the download has been started.
                yield return 0;
            }
            else
            {
                if (_roomPro.MakeupID != MakeUpID)
                {
                    _roomPro.MakeupID = MakeUpID;
                    ProductModelTextures MakeUpData = CSencesController.Instance.fnGetProductModelTextures(MakeUpID);
                    // The textures go to CHouse3D's current selection, using the old model's
                    // dtoParms.
                    if (CHouse3D.cHouse3D.currentChooseProduct != null)
                    {
                        StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(CHouse3D.cHouse3D.currentChooseProduct, MakeUpData, furData.dtoParms));
                    }
                }
            }

            // Price changes apply to CHouse3D's current selection, not to the object that was
            // passed in.
            if (priceID != 0)
            {
                ChangeCurProPriceID(priceID, CHouse3D.cHouse3D.currentChooseProduct);
            }
        }   
    }

    /// <summary>
    /// Sets the price ID and price on the first record whose GUID appears anywhere in the object's
    /// name, so both "GUID" and "GUID_3D" names match. Nothing changes for a null object.
    /// </summary>
    void ChangeCurProPriceID(int priceID, GameObject currentChooseProduct)
    {
        

        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            
            if (currentChooseProduct != null && currentChooseProduct.name.Contains(item.gUID))
            {
                item.productPriceID = priceID + "";
                item.price = CSencesController.Instance.GetProductPriceByPriceID(priceID);
                break;
            }
        }
    }

    /// <summary>
    /// 改变射灯光照范围
    /// </summary>
    /// <param name="range"></param>
    /// <param name="currentChooseProduct"></param>
    public void ChangeShadowLightRange(float range, GameObject currentChooseProduct)
    {
    }
    /// <summary>
    /// 改变射灯光照亮度
    /// </summary>
    /// <param name="bright"></param>
    /// <param name="currentChooseProduct"></param>
    public void ChangeShadowLightBright(float bright, GameObject currentChooseProduct)
    {
    }
    /// <summary>
    /// 改变射灯光的冷光、暖光和自然光
    /// </summary>
    /// <param name="changeType"></param>
    /// <param name="currentChooseProduct"></param>
    public void ChangeShadowLightType(string changeType, GameObject currentChooseProduct)
    {
    }

    /// <summary>
    /// 改变吊灯的光照范围
    /// </summary>
    /// <param name="range"></param>
    /// <param name="currentChooseProduct"></param>
    public void ChangeCeilingLightRange(float range, GameObject currentChooseProduct)
    {
        // Sets the lamp's Light range to ten times the given value and stores the unscaled value
        // on the record, so 0.5 gives a range of 5. The XNT needs a FurnitureInfo3D.
        GameObject xnt = CHouse3D_Drag.getXNT(currentChooseProduct);

        FurnitureInfo3D _3dInfo = xnt.GetComponent<FurnitureInfo3D>();
        Light le = xnt.GetComponent<Light>();
        if (le != null)
        {
            le.range = range * 10;
        }

        RoomProductDto roomPro = _3dInfo.GetMyProductDto();
        roomPro.lightRange = range;

    }
    /// <summary>
    /// 改变吊灯的光照缩放参数
    /// </summary>
    /// <param name="paramsData"></param>
    /// <param name="_3dObj"></param>
    public void ChangeCeilingLightScale(Params paramsData, GameObject _3dObj)
    {

        // Scales a lamp to the requested size: X from length, Y from height and Z from width, each
        // divided by the matching originalSize part, with no swap for rotation. For originalSize
        // "500_400_300" and length 1000, the X scale is 2. The height above the floor comes from
        // margin, as in the ceiling resize.
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);

        FurnitureInfo3D _3dInfo = xnt.GetComponent<FurnitureInfo3D>();

        RoomProductDto roomPro = _3dInfo.GetMyProductDto();

        string[] realSizeZuo = roomPro.realSize.Split('_');
        string[] realSizeZuo2 = roomPro.originalSize.Split('_');

        _3dObj.transform.localScale = new Vector3((float)(paramsData.length) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo2[0]),
           (float)(paramsData.height) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo2[2]),
           (float)(paramsData.width) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo2[1]));

        // realSize is written in length_width_height order.
        roomPro.realSize = paramsData.length + "_" + paramsData.width + "_" + paramsData.height;

        _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsData.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);

        roomPro.marginFloor = paramsData.margin / ShareMethods.furnitureScale;
    }

    /// <summary>
    /// 微调吊灯的位置
    /// </summary>
    /// <param name="tuningType"></param>
    /// <param name="_3dGObj"></param>
    public void ChangCeilingLightFineTuning(string tuningType, GameObject _3dGObj)
    {

        // Moves a lamp 0.05 scene units along the parent frame's X or Z axis, with "up" as +Z, and
        // stores its plan coordinate as the position times exceptNum. An unknown direction only
        // rewrites the coordinate.
        GameObject xnt = CHouse3D_Drag.getXNT(_3dGObj);


        FurnitureInfo3D _3dInfo = xnt.GetComponent<FurnitureInfo3D>();

        RoomProductDto roomPro = _3dInfo.GetMyProductDto();



        float fScale = 0.05f;

        Vector3 startWeiZhi = _3dGObj.transform.localPosition;
        if (tuningType == "up")
        {
            _3dGObj.transform.localPosition = new Vector3(startWeiZhi.x, startWeiZhi.y, startWeiZhi.z + fScale);
        }
        else if (tuningType == "down")
        {
            _3dGObj.transform.localPosition = new Vector3(startWeiZhi.x, startWeiZhi.y, startWeiZhi.z - fScale);
        }
        else if (tuningType == "left")
        {
            _3dGObj.transform.localPosition = new Vector3(startWeiZhi.x - fScale, startWeiZhi.y, startWeiZhi.z);
        }
        else if (tuningType == "right")
        {
            _3dGObj.transform.localPosition = new Vector3(startWeiZhi.x + fScale, startWeiZhi.y, startWeiZhi.z);
        }

        //每次移动vector3 类型精度会损失
        roomPro.coordinate = _3dGObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3dGObj.transform.localPosition.z * ShareMethods.exceptNum;
    }

    /// <summary>
    /// 改变吊灯灯光的亮度
    /// </summary>
    /// <param name="bright"></param>
    /// <param name="currentChooseProduct"></param>
    public void ChangeCeilingLightBright(float bright, GameObject currentChooseProduct)
    {
        // Sets the Light intensity to ten times the given value and stores the unscaled value, so
        // 0.3 gives intensity 3.
        GameObject xnt = CHouse3D_Drag.getXNT(currentChooseProduct);

        FurnitureInfo3D _3dInfo = xnt.GetComponent<FurnitureInfo3D>();
        Light le = xnt.GetComponent<Light>();
        if (le != null)
        {
            le.intensity = bright * 10;
        }

        RoomProductDto roomPro = _3dInfo.GetMyProductDto();
        roomPro.lightness = bright;

    }
    /// <summary>
    /// 改变吊灯灯光的冷光、暖光和自然光
    /// </summary>
    /// <param name="changType"></param>
    /// <param name="currentChooseProduct"></param>
    public void ChangeCeilingLightType(string changType, GameObject currentChooseProduct)
    {
        // Applies one of three light presets and stores the range and intensity divided by ten on
        // the record. "NuanLight_DJ" gives intensity 5 and range 10, saved as 0.5 and 1. Without a
        // Light component nothing changes; an unknown type keeps the current values but still
        // saves them and tints the lamp.
        GameObject xnt = CHouse3D_Drag.getXNT(currentChooseProduct);

        FurnitureInfo3D _3dInfo = xnt.GetComponent<FurnitureInfo3D>();
        Light le = xnt.GetComponent<Light>();

        if (le == null)
            return;
        if (changType == "LengLight_DJ")
        {
            le.intensity = 1;
            le.range = 10;
        }
        else if (changType == "NuanLight_DJ")
        {
            le.intensity = 5;
            le.range = 10;
        }
        else if (changType == "ZiranLight_DJ")
        {
            le.intensity = 2.5f;
            le.range = 5;
        }

        RoomProductDto roomPro = _3dInfo.GetMyProductDto();
        roomPro.lightRange = le.range / 10;
        roomPro.lightness = le.intensity / 10;

        // Every child of the XNT's parent is tinted grey according to intensity: 150/255 plus
        // intensity times 0.08. Intensity 1 gives about 0.67 and 2.5 about 0.79.
        Transform tt = xnt.transform.parent;

        for (int i = 0; i < tt.childCount; i++)
        {
            Transform _3dChild = tt.GetChild(i);
            _3dChild.GetComponent<Renderer>().material.color = new Color(fMainColor + le.intensity * fManColorXishu,
                fMainColor + le.intensity * fManColorXishu,
                fMainColor + le.intensity * fManColorXishu, 1f);
        }


        // Hands the updated record to CHouse3D.TwoClickXiDingDeng after the Light and tint are
        // set.
        CHouse3D.cHouse3D.TwoClickXiDingDeng(roomPro);
    }

    /// <summary>
    /// 造型墙
    /// </summary>
    /// <param name="paramsData"></param>
    /// <param name="_3dObj"></param>
    public void ModificationSculptureWidthAndLength(Params paramsData, GameObject _3dObj)
    {

        // Resizes a wall panel in its own plane: X from width and Y from height, each divided by
        // the matching originalSize part, while Z stays 1. realSize keeps the original depth, so
        // originalSize "1200_50_2400" and a request of 600 by 1200 give scale (0.5, 0.5, 1) and
        // realSize "600_50_1200". An undo snapshot is taken first.
        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);

        FurnitureInfo3D _3dInfo = xnt.GetComponent<FurnitureInfo3D>();

        RoomProductDto roomPro = _3dInfo.GetMyProductDto();

        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeZaoXingQiang, null, null, roomPro, null, null, null, null, null);

        string[] realSizeZuo = roomPro.originalSize.Split('_');

        _3dObj.transform.localScale = new Vector3((float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[0]), (float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[2]), 1);



        roomPro.realSize = paramsData.width + "_" + realSizeZuo[1] + "_" + paramsData.height;
    }

    /// <summary>
    /// 素材修改长宽
    /// </summary>
    /// <param name="paramsAry"></param>
    /// <param name="_3dObj"></param>
    public void ModificationSucaiScale(Params paramsAry, GameObject _3dObj)
    {
        // Resizes a surface product from the 3D view and updates its 2D footprint. The steps are:
        // undo snapshot; height above the floor from margin; scale from originalSize, keeping the
        // existing mirror signs; realSize and marginFloor; 2D widget and collider size; UV refresh
        // for some sorts; and ending the current tap selection. A missing object, XNT,
        // FurnitureInfo3D or record returns first.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale begin");

        if (_3dObj == null)
            return;

        GameObject xnt = CHouse3D_Drag.getXNT(_3dObj);

        if (xnt == null)
            return;


        FurnitureInfo3D _3dInfo = xnt.GetComponent<FurnitureInfo3D>();

        if (_3dInfo == null)
            return;

        RoomProductDto roomPro = _3dInfo.GetMyProductDto();

        if (roomPro == null)
            return;

        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeSuCai, null, null, roomPro, null, null, null, null, null);

        //修改高度
        if (roomPro.categoryID == 3180)
        {
            // For category 3180, a margin under 10 sets the height to 0.003, and any other margin
            // leaves the height alone.
            ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale _roomPro.categoryID == 3180");

            if (paramsAry.margin < 10)
            {
                _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, 0.003f, _3dObj.transform.localPosition.z);
            }
        }
        else
        {
            Debug.Log("paramsAry.margin" + paramsAry.margin);
            // Other products get the margin divided by furnitureScale and by exceptNum as their
            // height.
            _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsAry.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);

        }

     
        string[] realSizeZuo = roomPro.originalSize.Split('_');

        // Length over the original first part gives X, and width over the original second part
        // gives Z.
        float sizeX = (float)paramsAry.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[0]);
        float sizeZ = (float)paramsAry.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[1]);
        float parms_height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[2]);
        // An original height of 0 is treated as 10 and a requested height of 0 as 1, so the Y
        // scale never divides by zero; when both are zero it is 0.1. paramsAry.height is changed
        // in place.
        if (parms_height == 0)
        {
            parms_height = 10f;
        }

        if (paramsAry.height == 0)
        {
            paramsAry.height = 1;
        }

        // Wall products (a wallGUID not containing "_3DFloor") and category 7333 scale the whole
        // object; others scale child 0. The current sign of X and Z is kept, so a mirrored scale
        // of -1.2 set to 1.5 becomes -1.5.
        if (roomPro.wallGUID != null && roomPro.wallGUID.Length > 0 && !roomPro.wallGUID.Contains("_3DFloor"))
        {
            if (_3dObj.transform.localScale.x < 0)
            {
                sizeX = -sizeX;
            }
            if (_3dObj.transform.localScale.z < 0)
            {
                sizeZ = -sizeZ;
            }
            _3dObj.transform.localScale = new Vector3(sizeX, (float)paramsAry.height / parms_height, sizeZ);
        }
        else if (roomPro.categoryID == 7333)
        {

            if (_3dObj.transform.localScale.x < 0)
            {
                sizeX = -sizeX;
            }
            if (_3dObj.transform.localScale.z < 0)
            {
                sizeZ = -sizeZ;
            }
            _3dObj.transform.localScale = new Vector3(sizeX, (float)paramsAry.height / parms_height, sizeZ);
        }
        else
        {
            if (_3dObj.transform.GetChild(0).localScale.x < 0)
            {
                sizeX = -sizeX;
            }
            if (_3dObj.transform.GetChild(0).localScale.z < 0)
            {
                sizeZ = -sizeZ;
            }
            _3dObj.transform.GetChild(0).localScale = new Vector3(sizeX, (float)paramsAry.height / parms_height, sizeZ);
        }

        GameObject _2dObj = ShareMethods.GetProductGObj(roomPro.gUID);

        roomPro.realSize = paramsAry.length + "_" + paramsAry.width + "_" + paramsAry.height;
        // marginFloor is the margin divided by 10.
        roomPro.marginFloor = paramsAry.margin / 10;

        if (_2dObj != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale _2dObj != null");
            // The 2D widget and collider take the realSize length and width divided by
            // furnitureScale, truncated, so the 2D footprint follows the new size.
            string[] _realSize = roomPro.realSize.Split('_');

            //修改2d显示
            int pW = (int)((float.Parse(_realSize[0])) / ShareMethods.furnitureScale);
            int pH = (int)((float.Parse(_realSize[1])) / ShareMethods.furnitureScale);

            _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = pW;
            _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = pH;
            _2dObj.GetComponent<BoxCollider>().size = new Vector3(pW, pH, 1);
        }

        //修改缝隙接究的模型大小
        if (_3dInfo.myProSort == ProduceSortList.defaultShiGaoXian && _3dObj != null)
        {
            // For defaultShiGaoXian with a floor object and a TexSize, the floor mesh UVs are
            // refreshed from a "1_TexSize_0" string.
            ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale furData.myProSort == ProduceSortList.defaultShiGaoXian");

            GameObject floor = CHouse3D_Drag.getFloor(_3dObj);
            if (floor != null && roomPro.ProductFloor.TexSize != null && roomPro.ProductFloor.TexSize.Length > 0)
            {
                ShareMethods.SetYaoxianUVMeshChange(floor, "1_" + roomPro.ProductFloor.TexSize + "_0");
            }
        }
        //修改梁和柱子的UV
        else if (_3dInfo.myProSort == ProduceSortList.defaultLiang || _3dInfo.myProSort == ProduceSortList.defaultZhuZi)
        {
            // For the defaultLiang and defaultZhuZi sorts, UVs are reset on each grandchild under
            // child 0, except those whose name contains "_xnt".
            if (_3dObj != null)
            {
                GameObject oneChild = _3dObj.transform.GetChild(0).gameObject;
                for (int i = 0; i < oneChild.transform.childCount; i++)
                {
                    GameObject twoChlid = oneChild.transform.GetChild(i).gameObject;
                    if (!twoChlid.name.ToLower().Contains("_xnt"))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.setLiangOrZhuZiTexUV(roomPro, twoChlid);
                    }
                }
            }
        }

        // If the selected XNT is tagged Furniture and has a BoxCollider, the collider is turned
        // off and the tap selection ends.
        if (DrawWallSizeInfo.current.currentXNT != null)
        {
            if (DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null)
            {
                if (DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture"))
                {
                    DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
                    DrawWallSizeInfo.current.OnTapChooseEnd();
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("ModificationSucaiScale end");
    }

    /// <summary>
    /// 修改2D产品的长宽高
    /// </summary>
    /// <param name="paramsAry"></param>
    /// <param name="_2dObj"></param>
    /// <param name="isInsertUndoAndRedo"></param>
    public void Modification2DProductScale(Params paramsAry, GameObject _2dObj, bool isInsertUndoAndRedo)
    {
        // Resizes a product from the 2D plan. It writes realSize and marginFloor, resizes the 2D
        // widget and collider, and then applies to the 3D twin the same height and scale rules as
        // ModificationSucaiScale. The record is found by the 2D object's name, and an undo entry
        // is pushed first when one is requested.
        if (_2dObj == null)
            return;

        RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(_2dObj.name);

        if (isInsertUndoAndRedo)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeSuCai, null, null, null, roomPro, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }


        roomPro.realSize = paramsAry.length + "_" + paramsAry.width + "_" + paramsAry.height;
        // marginFloor is the margin divided by 10 and is written before the 3D height test below
        // reads it.
        roomPro.marginFloor = paramsAry.margin / 10;

        string[] _realSize = roomPro.realSize.Split('_');

        int pW = (int)((float.Parse(_realSize[0])) / ShareMethods.furnitureScale);
        int pH = (int)((float.Parse(_realSize[1])) / ShareMethods.furnitureScale);

        _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = pW;
        _2dObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = pH;
        _2dObj.GetComponent<BoxCollider>().size = new Vector3(pW, pH, 1);

        GameObject _3dObj = ShareMethods.GetProduct3DGObj(_2dObj.name);

        if (_3dObj != null)
        {
            if (roomPro.categoryID == 3180)
            {
                // The test reads marginFloor, which is the margin divided by 10, so a margin of 50
                // gives 5 and sets the height to 0.003.
                if (roomPro.marginFloor<10)
                {
                    _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, 0.003f, _3dObj.transform.localPosition.z);
                }

            }
            else
            {
                _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x, (float)paramsAry.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum, _3dObj.transform.localPosition.z);

            }

            //调整尺寸的时候 7_0_135 是 宽_长_高
            string[] realSizeZuo = roomPro.originalSize.Split('_');

            // The scale comes from the realSize just written, divided by originalSize.
            float sizeX = (float.Parse(_realSize[0])) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[0]);
            float sizeZ = (float.Parse(_realSize[1])) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[1]);
            float parms_height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeZuo[2]);
            if (parms_height == 0)
            {
                parms_height = 10f;
            }

            if (paramsAry.height == 0)
            {
                paramsAry.height = 1;
            }

            // The same choice of whole object or child 0, with the signs kept, as in
            // ModificationSucaiScale.
            if (roomPro.wallGUID != null && roomPro.wallGUID.Length > 0 && !roomPro.wallGUID.Contains("_3DFloor"))
            {
                if (_3dObj.transform.localScale.x < 0)
                {
                    sizeX = -sizeX;
                }
                if (_3dObj.transform.localScale.z < 0)
                {
                    sizeZ = -sizeZ;
                }
                _3dObj.transform.localScale = new Vector3(sizeX, (float)paramsAry.height / parms_height, sizeZ);

            }
            else if (roomPro.categoryID == 7333)
            {
                if (_3dObj.transform.localScale.x < 0)
                {
                    sizeX = -sizeX;
                }
                if (_3dObj.transform.localScale.z < 0)
                {
                    sizeZ = -sizeZ;
                }
                _3dObj.transform.localScale = new Vector3(sizeX, (float)paramsAry.height / parms_height, sizeZ);
            }
            else
            {
                if (_3dObj.transform.GetChild(0).localScale.x < 0)
                {
                    sizeX = -sizeX;
                }
                if (_3dObj.transform.GetChild(0).localScale.z < 0)
                {
                    sizeZ = -sizeZ;
                }
                _3dObj.transform.GetChild(0).localScale = new Vector3(sizeX, (float)paramsAry.height / parms_height, sizeZ);
            }
        }

        // Redraws the plan's wall-size annotations.
        DrawLineTo2D.current.refreshWallSize(Vector2.zero);
    }

    /// <summary>
    /// 修改腰线
    /// </summary>
    /// <param name="paramsAry"></param>
    /// <param name="_3dObj"></param>
    public void ModifyYaoXian(Params paramsAry, GameObject _3dObj)
    {
        // Applies a new width and height above the floor to the yaoXian record whose GUID is on
        // the object's FurnitureInfo3D. With isUseAllRoom 1, every live wall of the room on that
        // record's side gets a matching line of the same group, created or updated, and is
        // redrawn. Otherwise only this line is refreshed.
        YaoXianDto yaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(_3dObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
        yaoXianDto.Width = paramsAry.width;
        yaoXianDto.MarginFloor = (float)paramsAry.margin;

        bool isUseAllRoom = true;
        if (paramsAry.isUseAllRoom == 1)
        {
            isUseAllRoom = true;
        }
        else
        {
            isUseAllRoom = false;
        }

        RoomWallDto theWall = ShareMethods.GetWallDataByGUID(yaoXianDto.WallGUID);

        if (isUseAllRoom)//整个房间通用
        {

            //获取所有当前的房间
            GameObject wallObj = ShareMethods.GetWall3DGObj(theWall);
            GameObject wallMeshObj = null;
            if (wallObj != null)
            {
                // A WallMeshName containing "a" selects face A and any other name selects face B;
                // the room used is the one that face lies in.
                if (yaoXianDto.WallMeshName.Contains("a"))
                {
                    wallMeshObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");

                }
                else
                {
                    wallMeshObj = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_B");

                }
            }
            RoomDto theRoom = ShareMethods.GetWallMeshInRoom(theWall, wallMeshObj);

            for (int i = 0; i < theRoom.WallGUIDList.Count; i++)
            {
                RoomWallDto findWall = ShareMethods.GetWallDataByGUID(theRoom.WallGUIDList[i]);
                if (findWall.DeleteStatus == 1)
                    continue;

               

                // A wall with no lines gets a new line in this group at the record's margin.
                if (findWall.YaoXianList.Count == 0)
                {
                    findWall.YaoXianList = new List<YaoXianDto>();
                    Products p = CSencesController.Instance.fnGetProducts(yaoXianDto.YaoXianTex.ProductID);
                    YaoXianDto ya = DownloadAndCreateAssect.downloadAndCreateAssect.NewYaoXianDto(theRoom, findWall, p, yaoXianDto.MyGroupGUID, (float)yaoXianDto.MarginFloor);
                    findWall.YaoXianList.Add(ya);

                }
                else if (findWall.YaoXianList.Count > 0)
                {

                    List<string> noUseYaoXian = new List<string>();
                    YaoXianDto theGroupYaoXian=null;

                    // Looks for a live line of the same group on this wall, collecting the
                    // distinct GUIDs of other live lines until it is found.
                    for (int k = 0; k < findWall.YaoXianList.Count; k++)
                    {
                        if (findWall.YaoXianList[k].DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (findWall.YaoXianList[k].MyGroupGUID == yaoXianDto.MyGroupGUID)
                        {
                            theGroupYaoXian=findWall.YaoXianList[k];
                            break;
                        }
                        else
                        {
                            if (!noUseYaoXian.Contains(findWall.YaoXianList[k].GUID))
                            {
                                noUseYaoXian.Add(findWall.YaoXianList[k].GUID);
                            }
                        }
                    }
                    // If a line is found, only its width and margin change. If none is found, a
                    // new line is added only when the wall has fewer than two other live lines.
                    if (theGroupYaoXian!=null)
                    {
                        theGroupYaoXian.Width = paramsAry.width;
                        theGroupYaoXian.MarginFloor = (float)paramsAry.margin;

                    }
                    else if (noUseYaoXian!=null && noUseYaoXian.Count < 2)
                    {
                        Products p = CSencesController.Instance.fnGetProducts(yaoXianDto.YaoXianTex.ProductID);
                        YaoXianDto ya = DownloadAndCreateAssect.downloadAndCreateAssect.NewYaoXianDto(theRoom, findWall, p, yaoXianDto.MyGroupGUID, (float)yaoXianDto.MarginFloor);
                        findWall.YaoXianList.Add(ya);

                    }

                }

                // The lines of each visited wall are refreshed, and its mesh, including door and
                // window openings, is rebuilt.
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(findWall, true);

                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(findWall);
            }
        }
        else//单个墙通用
        {
            //刷新xnt
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(yaoXianDto, true);

            // Only this wall's mesh is rebuilt.
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(theWall);            
        }
    }
    /// <summary>
    /// Returns "b" when face B of the wall lies in the given room and face A does not; otherwise it
    /// returns "a". A missing wall object also gives "a".
    /// </summary>
    public string getWallMeshName(string cRoomGUID,string wallGUID)
    {
        string cChenShan = "a";
        GameObject wallObj = ShareMethods.getWallObjectByGUID(wallGUID);
        RoomWallDto theWall = ShareMethods.GetWallDataByGUID(wallGUID);
        RoomDto inRoomA = null;
        RoomDto inRoomB = null;
        GameObject wallMeshObjA = null;
        GameObject wallMeshObjB = null;
        if (wallObj != null)
        {
            wallMeshObjA = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");
            wallMeshObjB = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_B");
            // A direct child named exactly WallMesh_A or WallMesh_B replaces the result of the
            // lookup above; otherwise that result stays.
            for (int i = 0; i < wallObj.transform.childCount; i++)
            {
                if (wallObj.transform.GetChild(i).name == "WallMesh_A")
                {
                    wallMeshObjA = wallObj.transform.GetChild(i).gameObject;
                    break;
                }
            }

            for (int i = 0; i < wallObj.transform.childCount; i++)
            {
                if (wallObj.transform.GetChild(i).name == "WallMesh_B")
                {
                    wallMeshObjB = wallObj.transform.GetChild(i).gameObject;
                    break;
                }
            }

            inRoomA = ShareMethods.GetWallMeshInRoom(theWall, wallMeshObjA);
            inRoomB = ShareMethods.GetWallMeshInRoom(theWall, wallMeshObjB);
        }

        // Face A is tested first, so it wins when both faces report the same room.
        if (inRoomA != null && inRoomA.gUID == cRoomGUID)
        {
            cChenShan = "a";
        }
        else if (inRoomB != null && inRoomB.gUID == cRoomGUID)
        {
            cChenShan = "b";
        }
        return cChenShan;
    }

    /// <summary>
    /// 修改删除腰线
    /// </summary>
    /// <param name="paramsAry"></param>
    /// <param name="_3dObj"></param>
    public void ModifyDeleteYaoXian(Params paramsAry, GameObject _3dObj)
    {
        // Deletes one yaoXian line, or with isUseAllRoom 1 every line of its group, falling back
        // to this line alone when the group list is empty. A null paramsAry means this line only.
        YaoXianDto yaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(_3dObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);

        bool isUseAllRoom = false;
        if (paramsAry != null && paramsAry.isUseAllRoom == 1)
        {
            isUseAllRoom = true;
        }
        else
        {
            isUseAllRoom = false;
        }
        if (isUseAllRoom)
        {
            //获取该组所在product
            List<YaoXianDto> theGroupYaoXian=ShareMethods.getGroupYaoXianDto(yaoXianDto.MyGroupGUID);

            if (theGroupYaoXian != null && theGroupYaoXian.Count > 0)
            {
                for (int i = 0; i < theGroupYaoXian.Count; i++)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(theGroupYaoXian[i]);

                }
            }
            else
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXianDto);
            }
        }
        else
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoXianDto);

        }
    }

    /// <summary>
    /// 修改删除波打线
    /// </summary>
    /// <param name="paramsAry"></param>
    /// <param name="_3dObj"></param>
    public void modifyDeleteBoDaXian(Params paramsAry, GameObject _3dObj)
    {
        // Deletes a boDaXian group. With a 3D object, its record is flagged as deleted and every
        // 3D and 2D object of the group is destroyed. With a null object, the 2D selection's
        // record is used and only 2D objects are destroyed. In both cases the 3D drag flag, the
        // draw-line flag and the current XNT are cleared.
        if (_3dObj != null)
        {
            FurnitureInfo3D _3dInfo = _3dObj.GetComponent<FurnitureInfo3D>();

            if (_3dInfo != null && _3dInfo.boDaXianDto != null)
            {
                _3dInfo.boDaXianDto.DeleteStatus = 1;

                List<GameObject> xntObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(_3dInfo.boDaXianDto, false);

                for (int i = 0; i < xntObjs.Count; i++)
                {
                    if (xntObjs[i] == null)
                        continue;

                    Destroy(xntObjs[i]);
                }
                List<GameObject> xntObjs2 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(_3dInfo.boDaXianDto, false);

                for (int i = 0; i < xntObjs2.Count; i++)
                {
                    if (xntObjs2[i] == null)
                        continue;

                    Destroy(xntObjs2[i]);
                }
            }
        }
        else
        {
            if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
            {
                FurnitureInfo3D _3dInfo = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
                
                if (_3dInfo != null && _3dInfo.boDaXianDto != null)
                {
                    _3dInfo.boDaXianDto.DeleteStatus = 1;

                    List<GameObject> xntObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(_3dInfo.boDaXianDto, false);

                    for (int i = 0; i < xntObjs.Count; i++)
                    {
                        if (xntObjs[i] == null)
                            continue;

                        Destroy(xntObjs[i]);
                    }
                }
            }
        }

        CHouse3D_Drag.current.isDrag = false;
        DrawWallSizeInfo.current.isBoDaXianDrawLine = false;
        DrawWallSizeInfo.current.currentXNT = null;
    }

    /// <summary>
    /// 通过修改围绕产品旋转角度修改位置
    /// </summary>
    /// <param name="mainProGUID"></param>
    /// <param name="angle"></param>
    public void ChangeSurroundDeskChairRadian(string mainProGUID, float angle)
    {
        // Changes the angle of the products arranged around a main product and refits their group.
        // The around record and the group are found by a substring search for the GUID in their
        // comma lists. CHouse2D lays the products out again, and the group's coordinate and size
        // are rebuilt from the products' new bounds. The group's 2D node is then moved there while
        // its children stay where they are. Nothing happens without a 2D object or an around
        // record.
        GameObject _2dObj = ShareMethods.GetProductGObj(mainProGUID);

        ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian");
        if (_2dObj != null)
        {
            RoomProductDto proto = ShareMethods.GetProductDataByGUID(mainProGUID);

            HouseProAround _houseAround = null;
            HouseGroupProduct _groupPro = null;

            if (ShareMethods.currentProgramData.proAroundList != null && ShareMethods.currentProgramData.proAroundList.Count > 0)
            {
                foreach (HouseProAround _findaround in ShareMethods.currentProgramData.proAroundList)
                {
                    if (_findaround.DeleteStatus == 1)
                        continue;

                    // Contains does a substring test on the comma list, so a GUID found inside a
                    // longer entry also matches.
                    if (_findaround.SubProGUIDs.Contains(proto.gUID))
                    {
                        _houseAround = _findaround;
                        break;
                    }
                }
            }

            if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
            {
                foreach (HouseGroupProduct _findGroup in ShareMethods.currentProgramData.groupProductList)
                {
                    if (_findGroup.DeleteStatus == 1)
                        continue;

                    if (_findGroup.Products != null && _findGroup.Products.Length > 0)
                    {
                        if (_findGroup.Products.Contains(proto.gUID))
                        {
                            _groupPro = _findGroup;
                            break;
                        }
                    }
                }
            }

            //获取这组的围绕list
            if (_houseAround != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian 围绕角度");
                List<RoomProductDto> tt = new List<RoomProductDto>();
                List<string> ttstr = new List<string>();

                //获取第一组围绕的产品
                string[] _names = _houseAround.SubProGUIDs.Split(',');

                foreach (string _tempN in _names)
                {
                    RoomProductDto _tempP = ShareMethods.GetProductDataByGUID(_tempN);
                    tt.Add(_tempP);
                    ttstr.Add(_tempN);
                }  //主产品GUID是和子产品一组的

                // Spaces are divided by furnitureScale to get plan units, and the angle is
                // truncated to whole degrees.
                CHouse2D.cHouse2D.changeAroundyiziRotationwith(_houseAround.MainProX, _houseAround.MainProY, _houseAround.MainProLength, _houseAround.MainProWidth, (int)angle, tt[0], (float)_houseAround.AroundProSpace / ShareMethods.furnitureScale, (float)_houseAround.MainProSpace / ShareMethods.furnitureScale, Convert.ToInt32(_houseAround.AroundType), tt);

                // The new angle is kept on the around record.
                _houseAround.AroundRadian = angle;

                //获取围绕后的最小x,y组合长宽高
                Vector2 min;
                Vector2 max;
                Vector2 minplayerP;
                min = new Vector2();
                max = new Vector2();
                minplayerP = new Vector2();

                // Gets the minimum and maximum corners of the products after the new layout,
                // together with minplayerP.
                ShareMethods.shareMethods.getMinAndMaxPointInGroup(null, ttstr, out min, out max, out minplayerP);

                //换成3dx,z y
                Vector3 minn = GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector3(minplayerP.x, minplayerP.y, 0));

                // The group coordinate is that point in houseAnchor space, with Z 0.
                _groupPro.coordinate = minn.x + "_" + minn.y + "_" + 0;

                Vector3 realMax = GlobalObject.houseAnchor.transform.InverseTransformPoint(max);
                Vector3 realMin = GlobalObject.houseAnchor.transform.InverseTransformPoint(min);

                // Width and height of the bounds in houseAnchor space become the group's realSize.
                float cWidth = Mathf.Abs(realMax.x - realMin.x);
                float cHeight = Mathf.Abs(realMax.y - realMin.y);

                _groupPro.realSize = cWidth + "_" + cHeight + "_0";

                GameObject groupNode2d = ShareMethods.shareMethods.getGroupNodeObjIn2D( _groupPro.GUID );

                List<GameObject> subPros2d = new List<GameObject>();

                //子模型的父对象要设置到houseAncho下
                foreach (RoomProductDto _subP in tt)
                {
                    // Children are reparented to houseAnchor before the group node moves, so that
                    // the move does not carry them; setting Transform.parent keeps their world
                    // positions.
                    GameObject _subp2d = ShareMethods.GetProductGObj(_subP.gUID);
                    _subp2d.transform.parent = GlobalObject.houseAnchor.transform;
                    subPros2d.Add(_subp2d);

                }

                //子模型的父对象要设置到houseAncho下
                GameObject _mainCenterPoint2d = groupNode2d.transform.FindChild( "MainProCenterPoint" ).gameObject;
                // MainProCenterPoint is detached in the same way and reattached after the move.
                _mainCenterPoint2d.transform.parent = GlobalObject.houseAnchor.transform;

                groupNode2d.transform.localPosition = new Vector3(minn.x, minn.y, groupNode2d.transform.localPosition.z);

                _mainCenterPoint2d.transform.parent = groupNode2d.transform;

                //把分离出来的chidren 归到父对象下
                foreach (GameObject pro2d in subPros2d)
                {
                    // After reparenting back, the local scale is reset to 1, because setting the
                    // parent keeps the world scale and could otherwise leave a different local
                    // scale.
                    pro2d.transform.parent = groupNode2d.transform;
                    pro2d.transform.localScale = new Vector3(1, 1, 1);

                }

                ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian 围绕组合设置角度");

            }
        }
    }

    /// <summary>
    /// 保存修改阳光的数据
    /// </summary>
    /// <param name="changeSunDto"></param>
    public void saveChangeSun(SunDto changeSunDto)
    {
        // Copies the sun settings onto the current room, moves the selected light marker to the
        // new height, and switches the sun icon's texture and colour for the open or closed state.
        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        cRoomDto.sunDto.isOpen = changeSunDto.isOpen;
        cRoomDto.sunDto.status = changeSunDto.status;
        cRoomDto.sunDto.waiJing = changeSunDto.waiJing;
        cRoomDto.sunDto.marginFloor = changeSunDto.marginFloor;

        // The height, in realSize units, is divided by exceptNum and furnitureScale for the scene;
        // X and Z stay unchanged.
        Vector3 cpos = new Vector3(ShareMethods.curClickLight.transform.localPosition.x, (float)cRoomDto.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, ShareMethods.curClickLight.transform.localPosition.z);

        ShareMethods.curClickLight.transform.localPosition = cpos;

        if (cRoomDto.sunDto.isOpen)
        {
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunOpenImage;

            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunOpenColor;
        }
        else
        {
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunCloseImage;

            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunCloseColor;
        }
    }

    /// <summary>
    /// 保存修改灯光的数据
    /// </summary>
    /// <param name="changeLightDto"></param>
    public void saveChangeLight(ChangeLightDto changeLightDto)
    {
        // Copies brightness, size, height and colour onto the record of the selected light, found
        // by the light object's name, and moves the light and its arrow to the new height.
        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        LightDto lightDto = ShareMethods.getLightByName(cRoomDto, ShareMethods.curClickLight.name);

        lightDto.brightness = changeLightDto.brightness;
        lightDto.size = changeLightDto.size;
        lightDto.marginFloor = changeLightDto.marginFloor;
        lightDto.color = changeLightDto.color;

        Vector3 cpos = new Vector3(ShareMethods.curClickLight.transform.localPosition.x, (float)lightDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, ShareMethods.curClickLight.transform.localPosition.z);
        ShareMethods.curClickLight.transform.localPosition = cpos;

        GlobalObject.threeDJianTou.transform.localPosition = ShareMethods.curClickLight.transform.localPosition;

        // For lightType 201, 202 or 203, child 0 is scaled by size over 1000: "1200_600" gives
        // (1.2, 1, 0.6).
        if (lightDto.lightType == "201" || lightDto.lightType == "202" || lightDto.lightType == "203")
        {
            GameObject _3dObj = ShareMethods.curClickLight.transform.GetChild(0).gameObject;

            string[] _realSize = lightDto.size.Split('_');

            float fkuan = float.Parse(_realSize[0]) / 1000f;
            float fchang = float.Parse(_realSize[1]) / 1000f;

            _3dObj.transform.localScale = new Vector3(fkuan, 1, fchang);

        }
    }

    /// <summary>
    /// 微调或旋转灯光
    /// </summary>
    /// <param name="value"></param>
    public void WeiTiaoOrXuanZhuanLight(string value)
    {
        // Nudges or turns the selected light from a JSON command. The command is ignored when no
        // light is selected or when its GUID is not the selected light's name.
        WeiTiaoOrXuanZhuanLightDto wei = JsonMapper.ToObject<WeiTiaoOrXuanZhuanLightDto>(value);

        if (ShareMethods.curClickLight == null || ShareMethods.curClickLight.name != wei.GUID)
        {
            return;
        }

        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        LightDto lightDto = ShareMethods.getLightByName(cRoomDto, ShareMethods.curClickLight.name);

        

        //点击微调
        if (wei.type == 1)
        {
            // For type 1 (move), x and z change by num divided by furnitureScale, and y
            // (marginFloor) changes by num itself.
            string[] coordinate = lightDto.coordinate.Split('_');

            float cx = float.Parse(coordinate[0]);
            float cz = float.Parse(coordinate[1]);
            float cy = (float)lightDto.marginFloor;
            if (wei.action == "add")
            {
                switch (wei.zhouXiang)
                {
                    case "x":
                        cx = cx + wei.num / ShareMethods.furnitureScale;
                        break;
                    case "y":
                        cy = cy + wei.num;
                        break;
                    case "z":
                        cz = cz + wei.num / ShareMethods.furnitureScale;
                        break;
                }
            }
            else if (wei.action == "sub")
            {
                switch (wei.zhouXiang)
                {
                    case "x":
                        cx = cx - wei.num / ShareMethods.furnitureScale;
                        break;
                    case "y":
                        cy = cy - wei.num;
                        break;
                    case "z":
                        cz = cz - wei.num / ShareMethods.furnitureScale;
                        break;
                }
            }

            // marginFloor is written before the position test below.
            lightDto.marginFloor = cy;

            // Scene position: x and z divided by exceptNum, and height divided by exceptNum and
            // furnitureScale.
            Vector3 cpos = new Vector3(cx / ShareMethods.exceptNum, cy / ShareMethods.exceptNum / ShareMethods.furnitureScale, cz / ShareMethods.exceptNum);

            bool isInRoom = true;

            RaycastHit[] hits = null;

            // A ray is cast straight down from the new point. The move is kept only if something
            // named LightRange is hit, in which case the coordinate and the light position are
            // updated.
            hits = Physics.RaycastAll(cpos, Vector3.down, 10000);

            foreach (RaycastHit _hit in hits)
            {
                if (_hit.transform != null && _hit.transform.name == "LightRange")
                {
                    isInRoom = false;
                    break;
                }
            }

            if (!isInRoom)
            {
                lightDto.coordinate = cx + "_" + cz;

                ShareMethods.curClickLight.transform.localPosition = cpos;
                

            }

            // The arrow follows the light whether or not it moved.
            GlobalObject.threeDJianTou.transform.localPosition = ShareMethods.curClickLight.transform.localPosition;

        }
        //点击旋转
        else if (wei.type == 2)
        {
            // For type 2 (turn), the chosen axis angle changes by num degrees, and child 0 takes
            // all three angles.
            if (wei.action == "add")
            {
                switch (wei.zhouXiang)
                {
                    case "x":
                        lightDto.angleX = lightDto.angleX + wei.num;
                        break;
                    case "y":
                        lightDto.angle = lightDto.angle + wei.num;
                        break;
                    case "z":
                        lightDto.angleZ = lightDto.angleZ + wei.num;
                        break;
                }
            }
            else if (wei.action == "sub")
            {

                switch (wei.zhouXiang)
                {
                    case "x":
                        lightDto.angleX = lightDto.angleX - wei.num;
                        break;
                    case "y":
                        lightDto.angle = lightDto.angle - wei.num;
                        break;
                    case "z":
                        lightDto.angleZ = lightDto.angleZ - wei.num;
                        break;
                }
            }
            ShareMethods.curClickLight.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3((float)lightDto.angleX, (float)lightDto.angle, (float)lightDto.angleZ));
        }

    }

    /// <summary>
    /// 旋转灯光
    /// </summary>
    /// <param name="changeLightDto"></param>
    public void rotateLight(ChangeLightDto changeLightDto)
    {
        // Stores the angle on the selected light's record and turns the light object itself about
        // Z.
        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        LightDto lightDto = ShareMethods.getLightByName(cRoomDto, ShareMethods.curClickLight.name);

        lightDto.angle = changeLightDto.angle;

        ShareMethods.curClickLight.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (float)changeLightDto.angle));
    }

    /// <summary>
    /// 复制灯光
    /// </summary>
    public void copyLight()
    {
        // Copies the selected light with a new GUID, one plan width to the right. With size
        // "600_600", x moves by 600 divided by furnitureScale and the y part of the coordinate is
        // kept as text. The copy is added to the room's list and built by CreateLightByLightDto.
        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        LightDto lightDto = ShareMethods.getLightByName(cRoomDto, ShareMethods.curClickLight.name);

        if (lightDto != null)
        {
            LightDto newLightDto = lightDto.Clone();

            newLightDto.GUID = System.Guid.NewGuid().ToString();

            string[] cp = newLightDto.coordinate.Split('_');
            string[] cs = newLightDto.size.Split('_');

            int pW = (int)(float.Parse(cs[0]) / ShareMethods.furnitureScale);

            float cx = float.Parse(cp[0]) + pW;

            newLightDto.coordinate = cx + "_" + cp[1];

            cRoomDto.addLightList.Add(newLightDto);

            DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, newLightDto);
        }
    }

    /// <summary>
    /// 删除灯光
    /// </summary>
    public void deleteLight()
    {
        // Removes the selected light from its room's list and destroys it.
        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        foreach (LightDto deleteLightDto in cRoomDto.addLightList)
        {
            if (deleteLightDto.GUID == ShareMethods.curClickLight.name)
            {
                cRoomDto.addLightList.Remove(deleteLightDto);
                CHouse3D.cHouse3D.clearTapOneSelectLight();
                Destroy(ShareMethods.curClickLight);
                ShareMethods.curClickLight = null;
                GlobalObject.threeDJianTou.SetActive(false);
                // The loop stops right after Remove, because changing a list during foreach throws
                // on the next step.
                break;
            }
        }
    }
    

}
