/*
 * Applies edits to a door, window or wall hole picked by its name: mirroring, deletion, and
 * resizing with a new floor margin. Each public method looks the name up among the door, window
 * and hole records through ShareMethods, and a door match takes precedence over a window, and a
 * window over a hole. It then finds the matching 2D and 3D scene objects. Unless told otherwise,
 * it first records an undo entry in the 3D or 2D history, chosen by ShareMethods.is3D, then
 * changes the record, adjusts the objects, rebuilds the wall mesh where needed and refreshes the
 * 2D rulers. The flip status string is shared: GetFlipStatus turns it into axis signs that are
 * used both when mirroring and when resizing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChangeDoorWin : MonoBehaviour
{
    /// <summary>
    /// Scene component found by name in Start. delete_DoorAndWindow and sure_doorAndWindow call
    /// into it to rebuild wall meshes, so they need Start to have run first.
    /// </summary>
    CHouse3D cHouse3D;

    /// <summary>
    /// Static handle to the instance, set in Awake so other scripts can reach it without a scene
    /// search; a later instance overwrites it.
    /// </summary>
    public static ChangeDoorWin changeDoorWin;

    public ChangeDoorWin()
    {

    }

    void Awake()
    {
        changeDoorWin = this;
    }
    void Start()
    {
        // Throws if no object named CHouse3D exists or if that object lacks the component.
        cHouse3D = GameObject.Find("CHouse3D").GetComponent<CHouse3D>();
    }
    /// <summary>
    /// 镜像选择的门窗
    /// </summary>
    public void mirror_DoorAndWindow(string MirrorType, string cName, bool isUndoOrRedo = false, bool isParam = false)//isUndoOrRedo表示是最初的操作还是撤销或恢复的操作；isParam 是判断是不是调用方法的时候用的
    {
        // MirrorType is a two-character flip status such as "10"; it is stored on the record and
        // applied to the objects. isUndoOrRedo skips recording history, so replaying an undo or
        // redo does not add a new entry.
        ShareMethods.shareMethods.AddLogStrMessage("mirror_DoorAndWindow begin");
        //获取门窗数据
        RoomWallDoorDto roomWallDoorDto = ShareMethods.searchDoorFromData(cName);
        RoomWallWindowDto roomWallWindowDto = ShareMethods.searchWindowFromData(cName);
        //获取2D门
        GameObject tempGameObj2DParent = ShareMethods.GetWinAndDoor2DGObj(cName);
        GameObject tempGameObj3D = ShareMethods.GetWinAndDoor3DGObj(cName);
        RoomWallHoleDto roomWallHoleDto = ShareMethods.searchHoleFromData(cName);
        #region  添加撤销和恢复对象的判断
        if (!isUndoOrRedo)
        {
            if (ShareMethods.is3D == true)
            {
                // The history entry is taken before FlipStatus is overwritten below.
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MirrorDoorOrWin, null, null, null, roomWallDoorDto, roomWallWindowDto, null, null, null);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MirrorDoorOrWin, null, null, null, null, roomWallDoorDto, roomWallWindowDto, null,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
        }
        #endregion
        #region   获取门窗所在的墙
        // The wall GUID is taken from whichever record matched, preferring wallGUID and falling
        // back to backWallGUID; it stays empty if the record has neither.
        string tempGUID = string.Empty;
        if (roomWallDoorDto != null)
        {
            if (roomWallDoorDto.wallGUID != null)
            {
                tempGUID = roomWallDoorDto.wallGUID;
            }
            else if (roomWallDoorDto.backWallGUID != null)
            {
                tempGUID = roomWallDoorDto.backWallGUID;

            }
        }
        else if (roomWallWindowDto != null)
        {
            if (roomWallWindowDto.wallGUID != null)
            {
                tempGUID = roomWallWindowDto.wallGUID;
            }
            else if (roomWallWindowDto.backWallGUID != null)
            {
                tempGUID = roomWallWindowDto.backWallGUID;
            }
        }
        else if (roomWallHoleDto != null)
        {
            if (roomWallHoleDto.wallGUID != null)
            {
                tempGUID = roomWallHoleDto.wallGUID;
            }
            else if (roomWallHoleDto.backWallGUID != null)
            {
                tempGUID = roomWallHoleDto.backWallGUID;
            }
            
        }
        // When isParam is false, the wall and the rooms meshed on its two sides are looked up.
        // testBool is set only in 3D, and only when the clicked room GUID string contains the
        // first room's GUID.
        if (!isParam)
        {
            RoomWallDto tempRoomWallCS = ShareMethods.GetWallDataByGUID(tempGUID);
            
            RoomDto ttDomeCS = null;
            RoomDto ttDomeDutch = null;
            //获取这个墙相关的房间信息
            ShareMethods.Get2DWallMeshInRoom(tempRoomWallCS, out ttDomeCS, out ttDomeDutch);
         
            bool testBool = false;
            if (ShareMethods.is3D == true && ShareMethods.currentClickRoomGUID != null && ttDomeCS!=null && ShareMethods.currentClickRoomGUID.Contains(ttDomeCS.gUID))
            {
                testBool = true;
            }
        }
        #endregion
        // The door branch mirrors the 2D and 3D objects independently. The window and hole
        // branches below mirror the 3D object only when the 2D object also exists. In every branch
        // FlipStatus is saved only when a 2D object exists.
        if (roomWallDoorDto != null)
        {
            //镜像2D门
            if (tempGameObj2DParent != null)
            {
                //把设置的状态保存到原对象中
                roomWallDoorDto.FlipStatus = MirrorType;
                MirrorOverturnDoorOrWin(MirrorType, tempGameObj2DParent, false);
            }
            //镜像3D门
            if (tempGameObj3D != null)
            {
                MirrorOverturnDoorOrWin(MirrorType, tempGameObj3D, true);
            }
        }
        else if (roomWallWindowDto != null)
        {
            if (tempGameObj2DParent != null)
            {
                roomWallWindowDto.FlipStatus = MirrorType;
                MirrorOverturnDoorOrWin(MirrorType, tempGameObj2DParent, false);
                if (tempGameObj3D != null)
                {
                    MirrorOverturnDoorOrWin(MirrorType, tempGameObj3D, true);
                }
            }
        }
        else if (roomWallHoleDto != null)
        {
            if (tempGameObj2DParent != null)
            {
                roomWallHoleDto.FlipStatus = MirrorType;
                MirrorOverturnDoorOrWin(MirrorType, tempGameObj2DParent, false);
                if (tempGameObj3D != null)
                {
                    MirrorOverturnDoorOrWin(MirrorType, tempGameObj3D, true);
                }
            }
        }
    
        // The ruler refresh runs even when no record matched cName.
        DrawLineTo2D.current.refreshDoorWallSize(Vector2.zero);
        ShareMethods.shareMethods.AddLogStrMessage("mirror_DoorAndWindow end");
    }
    /// <summary>
    /// Sets the mirror rather than toggling it: each axis is reset to its absolute size and
    /// multiplied by its sign, so applying "10" twice still leaves x negative. For 2D objects the
    /// second sign goes on local y; for 3D objects it goes on local z. Example: a 3D scale of
    /// (-2,1,1) with "01" becomes (2,1,-1).
    /// </summary>
    public void MirrorOverturnDoorOrWin(string MirrorValue, GameObject _Obj, bool is3D)
    {
        int pmx = 1, pmz = 1;
        GetFlipStatus(MirrorValue, out pmx, out pmz);
        if (is3D == false)
        {
            _Obj.transform.localScale = new Vector3(Mathf.Abs(_Obj.transform.localScale.x) * pmx, Mathf.Abs(_Obj.transform.localScale.y) * pmz /*2d也是*-1*/, Mathf.Abs(_Obj.transform.localScale.z));
        }
        else
        {
            _Obj.transform.localScale = new Vector3(Mathf.Abs(_Obj.transform.localScale.x) * pmx, Mathf.Abs(_Obj.transform.localScale.y), Mathf.Abs(_Obj.transform.localScale.z) * pmz/*2d也是*-1*/);
        }
    }
    /// <summary>
    /// 根据传入的状态返回相应的参数信息 
    /// </summary>
    public void GetFlipStatus(string curFlipStatus, out int pmx, out int pmz)
    {
        // Defaults to no flip, so null, empty or unknown strings give (1,1). The first character
        // controls pmx and the second controls pmz: '1' gives -1 and '0' gives +1.
        pmx = 1;
        pmz = 1;
        if (curFlipStatus == "01")
        {
            pmx = 1; pmz = -1;
        }
        else if (curFlipStatus == "00")
        {
            pmx = 1; pmz = 1;
        }
        else if (curFlipStatus == "11")
        {
            pmx = -1; pmz = -1;
        }
        else if (curFlipStatus == "10")
        {
            pmx = -1; pmz = 1;
        }
    }

    /// <summary>
    /// 删除选择的门窗
    /// </summary>
    public void delete_DoorAndWindow(string cName, bool IsRecordDelete)
    {
        // IsRecordDelete set to false skips history. The record is not removed but flagged with
        // DeleteStatus = 1 and stays in the data, and its scene objects are hidden.
        ShareMethods.shareMethods.AddLogStrMessage("delete_DoorAndWindow begin");
        RoomWallDoorDto roomWallDoorDto = ShareMethods.searchDoorFromData(cName);
        RoomWallWindowDto roomWallWindowDto = ShareMethods.searchWindowFromData(cName);
        RoomWallHoleDto roomWallHoleDto = ShareMethods.searchHoleFromData(cName);
        if (IsRecordDelete)
        {
            //添加撤销恢复
            #region 添加撤销恢复
            if (ShareMethods.is3D == true)
            {
                //删除
                cHouse3D.refreshOuterWall();
                // In 3D the outer wall is refreshed before the entry is recorded, and the
                // ruler-hiding check runs after it.
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteDoorOrWin, null, null, null, roomWallDoorDto, roomWallWindowDto, roomWallHoleDto, null, null);
                //需要调用一下，判断隐藏标尺的方法
                DrawWallSizeInfo.current.OnTapChooseEnd();
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteDoorOrWin, null, null, null, null, roomWallDoorDto, roomWallWindowDto, roomWallHoleDto,
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
            #endregion
        }
        //获取2D门
        GameObject tempGameObj2DParent = ShareMethods.GetWinAndDoor2DGObj(cName);
        GameObject tempGameObj3D = ShareMethods.GetWinAndDoor3DGObj(cName);
        //删除门窗数据 并隐藏对象
        RoomWallDto tempRoomWallDto = null;
        if (roomWallDoorDto != null)
        {
            roomWallDoorDto.DeleteStatus = 1;
            

            tempRoomWallDto = ShareMethods.GetWallDataByGUID(roomWallDoorDto.wallGUID);
            //删除已经放置的产品
            ShareMethods.shareMethods.removeProToUsed(roomWallDoorDto.doorProductID);

        }
        else if (roomWallWindowDto != null)
        {
            
            // A window also drops any default light tied to its GUID before it is flagged.
            ShareMethods.shareMethods.deleteDefaultLightByProGUID(roomWallWindowDto.gUID);
            roomWallWindowDto.DeleteStatus = 1;

            tempRoomWallDto = ShareMethods.GetWallDataByGUID(roomWallWindowDto.wallGUID);
            //删除已经放置的产品
            ShareMethods.shareMethods.removeProToUsed(roomWallWindowDto.doorProductID);
        }
        else if (roomWallHoleDto != null)
        {
            roomWallHoleDto.DeleteStatus = 1;

            tempRoomWallDto = ShareMethods.GetWallDataByGUID(roomWallHoleDto.wallGUID);
            //删除已经放置的产品
            ShareMethods.shareMethods.removeProToUsed(roomWallHoleDto.doorProductID);
        }

        if (tempGameObj2DParent != null)
        {
            tempGameObj2DParent.SetActive(false);
        }
        if (tempGameObj3D != null)
        {
            // The 3D object's ancestor that carries FurnitureInfo3D has each furniture piece it
            // overlapped recolored to outColor, so overlap highlighting is cleared before the
            // object disappears.
            GameObject tempParentObj = CHouse3D_Drag.getXNT(tempGameObj3D);
            if (tempParentObj != null)
            {
                FurnitureInfo3D tempFurnitureInfo3D = tempParentObj.GetComponent<FurnitureInfo3D>();
                foreach (GameObject tempOverlapFur in tempFurnitureInfo3D.currentOverlapFurs)
                {
                    if (tempOverlapFur != null)
                    {
                        CHouse3D_Drag.setObjectColorWithChild(tempOverlapFur, CHouse3D_Drag.outColor);
                    }
                }
            }
            tempGameObj3D.SetActive(false);
            // Detaching after hiding takes the deleted object out of its former parent's children.
            tempGameObj3D.transform.parent = null;
        }
        if (tempRoomWallDto != null)
        {
            // The wall mesh is rebuilt after the record has been flagged, so the rebuild runs
            // against the updated record.
            cHouse3D.CreateWinAndDoorWallMesh(tempRoomWallDto);
        }
        //更新墙线标尺
        DrawLineTo2D.current.OnDragMoveEnd(1, Vector2.zero);
        ShareMethods.shareMethods.AddLogStrMessage("delete_DoorAndWindow end");

    }
    /// <summary>
    /// 确定修改门窗的尺寸和离地高度
    /// </summary>
    public void sure_doorAndWindow(Params paramsData, string cName)
    {
        // Unlike the other two methods, this one always records history. paramsData width and
        // height replace the first and third parts of originalSize while the middle part is kept,
        // and margin is divided by 10 to give marginFloor.
        ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow begin");
        RoomWallDoorDto roomWallDoorDto = ShareMethods.searchDoorFromData(cName);
        RoomWallWindowDto roomWallWindowDto = ShareMethods.searchWindowFromData(cName);
        RoomWallHoleDto roomWallHoleDto = ShareMethods.searchHoleFromData(cName);
        GameObject tempGameObj2D = ShareMethods.GetWinAndDoor2DGObj(cName);
        GameObject tempGameObj3D = ShareMethods.GetWinAndDoor3DGObj(cName);
        //获取距离墙线的距离；
        RoomWallDto tempRoomWallDto = null;
        List<string> tempRealSizeList = new List<string>();
        double marginValue = 0.0f;
        int pmx = 1;
        int pmz = 1;

        #region 保存之前的状态
        if (ShareMethods.is3D == true)
        {
            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeDoorOrWin, null, null, null, roomWallDoorDto, roomWallWindowDto, roomWallHoleDto, null, null);
        }
        else
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeDoorOrWin, null, null, null, null, roomWallDoorDto, roomWallWindowDto, roomWallHoleDto,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);

        }
        string tempProGUID = string.Empty;
        string tempRealSize = string.Empty;
        #endregion
        if (roomWallDoorDto != null)
        {
            string[] strOriginalSize = roomWallDoorDto.originalSize.Split('_');
            tempRealSizeList = new List<string>(strOriginalSize);
            GetFlipStatus(roomWallDoorDto.FlipStatus, out pmx, out pmz);
            if (tempRealSizeList.Count == 3)
            {
                // Example: originalSize "800_120_2000" with width 900 and height 2100 gives
                // realSize "900_120_2100". If originalSize does not split into exactly three
                // parts, realSize keeps its old value.
                roomWallDoorDto.realSize = paramsData.width + "_" + tempRealSizeList[1] + "_" + paramsData.height;
            }
            // Example: margin 900 gives marginFloor 90.
            roomWallDoorDto.marginFloor = (float)(paramsData.margin / 10d);
            marginValue = roomWallDoorDto.marginFloor;
            tempRoomWallDto = ShareMethods.GetWallDataByGUID(roomWallDoorDto.wallGUID);
            tempProGUID = roomWallDoorDto.doorProductID;
            tempRealSize = roomWallDoorDto.realSize;
        }
        else if (roomWallWindowDto != null)
        {
            string[] strOriginalSize = roomWallWindowDto.originalSize.Split('_');
            tempRealSizeList = new List<string>(strOriginalSize);
            GetFlipStatus(roomWallWindowDto.FlipStatus, out pmx, out pmz);
            if (tempRealSizeList.Count == 3)
            {
                roomWallWindowDto.realSize = paramsData.width + "_" + tempRealSizeList[1] + "_" + paramsData.height;
            }
            roomWallWindowDto.marginFloor = (float)(paramsData.margin / 10d);
            marginValue = roomWallWindowDto.marginFloor;
            tempRoomWallDto = ShareMethods.GetWallDataByGUID(roomWallWindowDto.wallGUID);
            tempProGUID = roomWallWindowDto.doorProductID;
            tempRealSize = roomWallWindowDto.realSize;
        }
        else if (roomWallHoleDto != null)
        {
            string[] strOriginalSize = roomWallHoleDto.originalSize.Split('_');
            tempRealSizeList = new List<string>(strOriginalSize);
            GetFlipStatus(roomWallHoleDto.FlipStatus, out pmx, out pmz);
            if (tempRealSizeList.Count == 3)
            {
                roomWallHoleDto.realSize = paramsData.width + "_" + tempRealSizeList[1] + "_" + paramsData.height;
            }
            roomWallHoleDto.marginFloor = (float)(paramsData.margin / 10d);
            marginValue = roomWallHoleDto.marginFloor;
            tempRoomWallDto = ShareMethods.GetWallDataByGUID(roomWallHoleDto.wallGUID);
            tempProGUID = roomWallHoleDto.doorProductID;
            tempRealSize = roomWallHoleDto.realSize;
        }
        // The split parts are read in order into tempWidth, tempHeight and tempDepth. int.Parse
        // throws if a part is not a whole number, and indexing fails if there are fewer than three
        // parts. In the example these are 900, 120 and 2100.
        if (!string.IsNullOrEmpty(tempRealSize))
        {
            string[] tempArray = tempRealSize.Split('_');
            int tempWidth = int.Parse(tempArray[0]);
            int tempHeight = int.Parse(tempArray[1]);
            int tempDepth = int.Parse(tempArray[2]);
            //2D平面中的门窗头和门底的处理（为了解决vox加载图片的问题）
            if (tempGameObj2D != null)
            {
                Products tempProducts = CSencesController.Instance.fnGetProducts(tempProGUID);
                Vector3 tempOriginalPictureVec3 = tempGameObj2D.transform.localScale;
                // The top image is set for the new size first. The scale is then rebuilt from the
                // magnitudes saved before that call with the flip signs reapplied: x comes from
                // the saved x, y from the saved z, and z is fixed at 1.
                DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage(tempGameObj2D, tempProducts, tempWidth, tempHeight);
                tempGameObj2D.transform.localScale = new Vector3(Mathf.Abs(tempOriginalPictureVec3.x) * pmx, Mathf.Abs(tempOriginalPictureVec3.z) * pmz, 1);
            }
            if (tempGameObj3D != null)
            {
                if (tempRealSizeList.Count == 3)
                {
                    // The 3D scale is the new size over the original size per axis. In the example
                    // x = 900/800 = 1.125 times pmx, y = 2100/2000 = 1.05, and z is the sign pmz
                    // alone.
                    tempGameObj3D.transform.localScale = new Vector3( tempWidth / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tempRealSizeList[0]) * pmx,
                        tempDepth / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(tempRealSizeList[2]),
                        pmz);
                }
                // Only the height of the position changes: marginFloor divided by
                // ShareMethods.exceptNum, with x and z kept. This step runs even when the scale
                // step above is skipped.
                tempGameObj3D.transform.localPosition = new Vector3(tempGameObj3D.transform.localPosition.x,
                    (float)marginValue / ShareMethods.exceptNum, tempGameObj3D.transform.localPosition.z);
            }
            if (tempRoomWallDto != null)
            {
                // The wall mesh rebuild and all the object updates above run only when realSize is
                // non-empty.
                cHouse3D.CreateWinAndDoorWallMesh(tempRoomWallDto);
            }
        }
        //更新墙线标尺
        DrawLineTo2D.current.refreshDoorWallSize(Vector2.zero);
        ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow end");

    }
}
