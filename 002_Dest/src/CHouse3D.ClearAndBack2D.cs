/*
 * Takes the editor from its 3D view back to the 2D floor plan, either by wiping the current
 * program completely or by only switching views, and applies JSON-encoded edit commands to the
 * selected 3D object. ClearCurrentProgramData is a coroutine. It first sets the shared view flags,
 * cameras and gesture recognizers to the 2D setup. It then destroys scene objects, cached textures
 * and materials in batches separated by single-frame yields, reloads a layout from a literal JSON,
 * and reports completion to CSencesController. Back2D makes the same view and input switch
 * synchronously, without the batched destruction, and resets undo state, marks and product usage
 * counts. Modification3DHouseWinDoor, Modification3DHouseParams and
 * ModificationCustomImageTransitionData each parse a ChangeType, and most of their cases act on
 * currentChooseProduct. Update toggles isShowMarginWall from the keyboard outside iOS and polls
 * the cloud-render camera state each frame.
 */
using UnityEngine;
using System.Collections;
using Dest.Math;
using System.Collections.Generic;
using LitJson;
using System;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Tears down the loaded program over many frames and must be run with StartCoroutine.
    /// Completion is signalled only at the very end, through fnClearCurrentProgramDataEmd, so
    /// callers should wait for that rather than for the first yield.
    /// </summary>
    public IEnumerator ClearCurrentProgramData(bool isQuitUnity)
    {
        // isU3DBeginWriteLog ends as the inverse of isQuitUnity: passing true sets it to false,
        // and passing false sets it to true.
        if (isQuitUnity)
        {
            ShareMethods.shareMethods.isU3DBeginWriteLog = false;
        }
        else
        {
            ShareMethods.shareMethods.isU3DBeginWriteLog = true;
        }
        DrawRoomScript.drawRoomScript.lockWallAndPoint = false;

        // Pending downloads are dropped and this component's coroutines are stopped before the
        // loading dictionaries below are cleared. This includes copy or model-change coroutines
        // that Modification3DHouseParams started on this same component.
        DownloadManage.downloadManage.clearSceneDeleteWaitingLoad();
        StopAllCoroutines();
        // The facsimile object is parked 10000 units away on every axis rather than deactivated.
        // Its rotation and mesh components are reset near the end of this routine.
        GlobalObject.facsimileTexture.transform.localPosition = new Vector3(10000.0f, 10000.0f, 10000.0f);
        ShareMethods.shareMethods._2DModifyPro.Clear();
        ShareMethods.downloadedURL.Clear();
        // Switches the shared view state to 2D. The 3D scripts close, the 2D scripts open, the 2D
        // camera renders to screen again with a null targetTexture, and the roaming camera is
        // hidden.
        ShareMethods.close3DScript();
        CHouse2D_API.open2DScript();
        GlobalObject.camera2D.targetTexture = null;
        GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
        GlobalObject.cameraRoam.SetActive(false);
        ShareMethods.is3D = false;
        // Clears the bookkeeping of waiting and in-progress loads, including both loading-box
        // dictionaries and the wall texture list, so no entry from the old program remains.
        ShareMethods.shareMethods.willDownloadedShiPin.Clear();
        DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Clear();
        DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Clear();
        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear();
        DownloadAndCreateAssect.downloadAndCreateAssect.downLoadWallTextureGObjs.Clear();
        // mapPanelObj2D may be unassigned, so it is re-shown only when present.
        if (GlobalObject.mapPanelObj2D != null)
        {
            GlobalObject.mapPanelObj2D.SetActive(true);
        }
        CancelDragEnabled_True();
        CHous3D_UndoAndRedo.Instance.fnDestroyListAll();
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        // Input is handed back to the 2D side. Every drag, tap and long-press recognizer on
        // houseAnchor is enabled, along with its PinchRecognizer, which houseAnchor is expected to
        // carry because the result of GetComponent is used directly.
        foreach (DragRecognizer d in GlobalObject.houseAnchor.GetComponents<DragRecognizer>())
        {
            d.enabled = true;
        }
        foreach (TapRecognizer t in GlobalObject.houseAnchor.GetComponents<TapRecognizer>())
        {
            t.enabled = true;
        }
        foreach (LongPressRecognizer l in GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>())
        {
            l.enabled = true;
        }
        GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = true;
        // GameObject.Find only returns an active object with this exact name. An active object
        // named CHouse3D is therefore required here, because the three loops below use the result
        // directly to disable its 3D recognizers.
        GameObject CHouse3DGObj = GameObject.Find("CHouse3D");
        foreach (TapRecognizer d in CHouse3DGObj.GetComponents<TapRecognizer>())
        {
            d.enabled = false;
        }
        foreach (DragRecognizer d in CHouse3DGObj.GetComponents<DragRecognizer>())
        {
            d.enabled = false;
        }
        foreach (LongPressRecognizer l in CHouse3DGObj.GetComponents<LongPressRecognizer>())
        {
            l.enabled = false;
        }
        GlobalObject.camera3D.gameObject.SetActive(false);
        // Object.Destroy is deferred until after the current frame's update, so childCount and
        // child indices stay stable while this forward loop walks every child of tijiaoxianParent.
        // The same holds for each later child loop.
        for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
            UnityEngine.Object.Destroy(tempgobj);
            tempgobj = null;
        }
        // Waits for AccurateDrawCreateGObj's own clear coroutine to finish before resetting its
        // settings. Each yield return 0 here and below waits a single frame, which spreads the
        // destruction across frames.
        yield return StartCoroutine(AccurateDrawCreateGObj.current.Clear2DAnd3DAllGObj());
        AccurateDrawCreateGObj.current.ResetAccurateSettings();
        yield return 0;


        // The null and count checks let an unset or already empty list pass untouched.
        if (ShareMethods.shareMethods.currentGroupObjs != null && ShareMethods.shareMethods.currentGroupObjs.Count > 0)
        {
            ShareMethods.shareMethods.currentGroupObjs.Clear();
        }
        // Group parent nodes in 2D and 3D are destroyed entry by entry, skipping entries that are
        // null or already destroyed. Each list is cleared only after its loop, so indexing stays
        // valid throughout.
        if (ShareMethods.shareMethods.allGroupParentNodesIn2D != null && ShareMethods.shareMethods.allGroupParentNodesIn2D.Count > 0)
        {
            for (int i = 0; i < ShareMethods.shareMethods.allGroupParentNodesIn2D.Count; i++)
            {
                if (ShareMethods.shareMethods.allGroupParentNodesIn2D[i] != null)
                {
                    UnityEngine.Object.Destroy(ShareMethods.shareMethods.allGroupParentNodesIn2D[i]);
                }
            }
            ShareMethods.shareMethods.allGroupParentNodesIn2D.Clear();
        }
        if (ShareMethods.shareMethods.allGroupParentNodesIn3D != null && ShareMethods.shareMethods.allGroupParentNodesIn3D.Count > 0)
        {
            for (int i = 0; i < ShareMethods.shareMethods.allGroupParentNodesIn3D.Count; i++)
            {
                if (ShareMethods.shareMethods.allGroupParentNodesIn3D[i] != null)
                {
                    UnityEngine.Object.Destroy(ShareMethods.shareMethods.allGroupParentNodesIn3D[i]);
                }
            }
            ShareMethods.shareMethods.allGroupParentNodesIn3D.Clear();
        }
        // Hides the group delete button once all group nodes are gone.
        if (GlobalObject.groupDeleteBtn.activeSelf)
        {
            GlobalObject.groupDeleteBtn.SetActive(false);
        }
        yield return 0;

        for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
            UnityEngine.Object.Destroy(tempgobj);
            tempgobj = null;
        }

        yield return 0;
        // The wall, ceiling and floor parent lists of this class are emptied in that order, one
        // frame apart. Entries already destroyed compare equal to null under Unity's equality
        // overload and are skipped.
        for (int i = 0; i < all3DWallParent.Count; i++)
        {
            GameObject tempgobj = all3DWallParent[i];
            if (tempgobj != null)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }
        all3DWallParent.Clear();


        yield return 0;
        for (int i = 0; i < all3DCeilingParent.Count; i++)
        {
            GameObject tempgobj = all3DCeilingParent[i];
            if (tempgobj != null)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }
        all3DCeilingParent.Clear();

        yield return 0;
        for (int i = 0; i < all3DFloorParent.Count; i++)
        {
            GameObject tempgobj = all3DFloorParent[i];
            if (tempgobj != null)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }
        all3DFloorParent.Clear();

        yield return 0;
        // Under houseAnchor, lines, points, flools, furniturePanel and CeilingPartitionParent,
        // only children whose names are longer than 20 characters are destroyed. Any child named
        // with 20 characters or fewer survives the clear, so objects that must persist across
        // programs need short names.
        for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.houseAnchor.transform.GetChild(i).gameObject;
            if (tempgobj.name.Length > 20)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }

        yield return 0;
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.lines.transform.GetChild(i).gameObject;
            if (tempgobj.name.Length > 20)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }

        yield return 0;
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.points.transform.GetChild(i).gameObject;
            // DefGObj_horizontalLine has 22 characters and would pass the length test, so it is
            // excluded by name to keep that child of points.
            if (tempgobj.name.Length > 20 && tempgobj.name != "DefGObj_horizontalLine")
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }

        yield return 0;

        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.flools.transform.GetChild(i).gameObject;
            if (tempgobj.name.Length > 20)
            {

                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }

        yield return 0;
        for (int i = 0; i < GlobalObject.furniturePanel.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.furniturePanel.transform.GetChild(i).gameObject;
            if (tempgobj.name.Length > 20)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }

        yield return 0;
        for (int i = 0; i < GlobalObject.CeilingPartitionParent.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.CeilingPartitionParent.transform.GetChild(i).gameObject;
            if (tempgobj.name.Length > 20)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }

        yield return 0;
        // fnStopDownloadSheel runs first. Then the temporary boxes from CHouse3D_DragObject and
        // the 2D loading boxes from CHouse2D are destroyed, skipping null entries in either list.
        CHouse2D.cHouse2D.fnStopDownloadSheel();
        for (int i = 0; i < CHouse3D_DragObject.current.gaBoxTempList.Count; i++)
        {
            GameObject tempgobj = CHouse3D_DragObject.current.gaBoxTempList[i];
            if (tempgobj != null)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }


        yield return 0;
        for (int i = 0; i < CHouse2D.cHouse2D.gaLoadBox2DList.Count; i++)
        {
            GameObject tempgobj = CHouse2D.cHouse2D.gaLoadBox2DList[i];
            if (tempgobj != null)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }

        yield return 0;
        // Cached textures are destroyed with DestroyImmediate and allowDestroyingAssets set to
        // true, so they are freed at once rather than after the frame. The dictionary is cleared
        // only after the loop, because changing it while enumerating Keys would throw
        // InvalidOperationException.
        ShareMethods.overlapProductList.Clear();
        foreach (string key in ShareMethods.shareMethods.textureAssetDic.Keys)
        {
            Texture2D destroyTexture = ShareMethods.shareMethods.textureAssetDic[key];
            if (destroyTexture != null)
            {
                DestroyImmediate(destroyTexture, true);
                destroyTexture = null;
            }
        }
        ShareMethods.shareMethods.textureAssetDic.Clear();

        yield return 0;
        // Loaded materials go through the same immediate destroy, and the cache is cleared only
        // after enumeration ends.
        foreach (string key in ShareMethods.loadedMaterial.Keys)
        {
            Material destroymaterial = ShareMethods.loadedMaterial[key];
            if (destroymaterial != null)
            {
                DestroyImmediate(destroymaterial, true);
                destroymaterial = null;
            }
        }
        ShareMethods.loadedMaterial.Clear();
        yield return 0;

        yield return 0;
        // The yaoxian DTO list is cleared before its scene objects under yaoXianParent are
        // destroyed. The 3D and 2D boDaXian parents follow, one frame apart.
        DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList.Clear();
        for (int i = 0; i < GlobalObject.yaoXianParent.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.yaoXianParent.transform.GetChild(i).gameObject;
            if (tempgobj != null)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }

        yield return 0;
        for (int i = 0; i < GlobalObject.boDaXianParent.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.boDaXianParent.transform.GetChild(i).gameObject;
            if (tempgobj != null)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }

        yield return 0;
        for (int i = 0; i < GlobalObject.BoDaXianParent_2D.transform.childCount; i++)
        {
            GameObject tempgobj = GlobalObject.BoDaXianParent_2D.transform.GetChild(i).gameObject;
            if (tempgobj != null)
            {
                UnityEngine.Object.Destroy(tempgobj);
                tempgobj = null;
            }
        }
        yield return 0;
        // Empties the room geometry data: furniture info, ordered points, room points and the
        // three wall lists. The 2D display scale is set back to 1.0.
        FurnitureInfoList.Clear();
        clockwisePoints.Clear();
        roomPoints.Clear();
        ShareMethods._aloneWallList.Clear();
        ShareMethods._outerWall.Clear();
        ShareMethods._interWall.Clear();
        DrawRoomScript.drawRoomScript.setCur2DDisplayScale(1.0F);
        
        {
            // A literal JSON is parsed into PlayU3DData and passed, with true, to DrawRoomScript's
            // loader. The routine waits for that coroutine, so the undo and overlay resets below
            // happen after anything the load records.
            PlayU3DData data = JsonMapper.ToObject<PlayU3DData>("{\"houseLayoutSolutionData\":\"\",\"houseLayoutSolutionID\":0}");

            yield return StartCoroutine(DrawRoomScript.drawRoomScript.CurrentProgramDataJsonToObject(data, true));
        }

        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        // Both record flags are lowered and the 3D undo list is destroyed again after the load.
        // Then the wall-size and bounds overlays of DrawWallSizeInfo and DrawLineTo2D are switched
        // off, their lists are cleared and their joints are replaced with new OnWallLineJoint
        // instances.
        CHous3D_UndoAndRedo.isRecordHave3D = false;
        CHouse2D_UndoAndRedo.isRecordHave2D = false;
        CHous3D_UndoAndRedo.Instance.fnDestroyListAll();
        DrawWallSizeInfo.showWallSize = false;
        DrawWallSizeInfo.showObjectBounds = false;
        DrawWallSizeInfo.wallSizeLines.Clear();
        DrawWallSizeInfo.wallLineJoint = new OnWallLineJoint();
        DrawWallSizeInfo.furnitureBounds.Clear();

        DrawLineTo2D.showObjectBounds = false;
        DrawLineTo2D.current.showWallSize = false;
        DrawLineTo2D.current.wallSizeLines.Clear();
        DrawLineTo2D.wallLineJoint = new OnWallLineJoint();
        DrawLineTo2D.furnitureBounds.Clear();

        // Gives the helper objects fixed rest poses. The two drag points are placed at local x
        // -171 and 171, 342 apart, and are hidden together with bilichiObj. The wall and point
        // choose markers are parked at (10000, 1000, 1000).
        GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        GlobalObject.RotateFacsimile.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        GlobalObject.RotateFacsimile.SetActive(false);
        GlobalObject.bilichiObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        GlobalObject.leftDragPointObj.transform.localPosition = new Vector3(-171f, 0.0f, 0.0f);
        GlobalObject.rightDragPointObj.transform.localPosition = new Vector3(171f, 0.0f, 0.0f);
        GlobalObject.bilichiObj.SetActive(false);
        GlobalObject.leftDragPointObj.SetActive(false);
        GlobalObject.rightDragPointObj.SetActive(false);
        GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000.0f, 1000.0f, 1000.0f);
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000.0f, 1000.0f, 1000.0f);
        // MeshFilter and MeshRenderer are removed from facsimileTexture only when present, and
        // facsimileState is reset afterwards.
        if (GlobalObject.facsimileTexture.GetComponent<MeshFilter>() != null)
        {
            UnityEngine.Object.Destroy(GlobalObject.facsimileTexture.GetComponent<MeshFilter>());
        }
        if (GlobalObject.facsimileTexture.GetComponent<MeshRenderer>() != null)
        {
            UnityEngine.Object.Destroy(GlobalObject.facsimileTexture.GetComponent<MeshRenderer>());
        }
        DrawRoomScript.drawRoomScript.facsimileState = false;
        //空间遮挡剔除
        GameObject roomOcclusionCulling = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, "RoomOcclusionCulling");
        // The RoomOcclusionCulling object, looked up by name under houseAnchor, is destroyed only
        // if it was found.
        if (roomOcclusionCulling != null)
        {
            GameObject.Destroy(roomOcclusionCulling);
        }
        //快速加载
        FastLoadShowRoom.current.isFastLoad = false;

        CHouse3D.isShowHideInterWall = false;

        DrawRoomScript.drawRoomScript.facsimileStart = false;
        // Ends any room or rectangle drawing in progress and zeroes recordRoomNumber. It also
        // zeroes both recordProductNumber counters, DrawRoomScript's and this class's.
        DrawRoomScript.drawRoomScript.EndDrawRoom();
        DrawRoomScript.drawRoomScript.EndRectDrawRoom();
        DrawRoomScript.drawRoomScript.recordRoomNumber = 0;
        DrawRoomScript.drawRoomScript.recordProductNumber = 0;
        recordProductNumber = 0;
        yield return 0;
        // After one more frame, the routine waits for the end of the frame, by which point the
        // deferred Destroy calls from earlier frames have run. Only then does it tell
        // CSencesController that the clear is done.
        yield return new WaitForEndOfFrame();
        CSencesController.Instance.fnClearCurrentProgramDataEmd();
    }

    /// <summary>
    /// Switches from 3D back to the 2D plan in a single call, without the frame-by-frame
    /// destruction of ClearCurrentProgramData. isClearCurClickRoom decides whether the selected
    /// room is dropped or redrawn in 2D.
    /// </summary>
    public void Back2D(bool isClearCurClickRoom)
    {
        // The 3D product counters go to zero. The controller then receives the JSON of an
        // UndoRedoDisplayStatusData with canUndo and canRedo both false.
        ShareMethods.my3DProductAmount = 0;
        ShareMethods.my3DProductTheCurrentLoad = 0;
        UndoRedoDisplayStatusData data = new UndoRedoDisplayStatusData();
        data.canUndo = false;
        data.canRedo = false;
        string jsonData = JsonMapper.ToJson(data);
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(jsonData);

        // The current XNT on DrawWallSizeInfo is cleared only when set. The mark data is cleared
        // before my3DfloorMarkWallDisplay runs.
        if (DrawWallSizeInfo.current.currentXNT != null)
        {
            DrawWallSizeInfo.current.setCurrentXNTNull();
        }
        AccurateDrawCreateGObj.current.clearCurMarkData();
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
        // true drops the selection: the room is unselected, currentClickRoomGUID becomes
        // string.Empty and currentChooseFloor is set to null. false keeps the GUID, looks up its
        // RoomDto and passes it to setRender2DRoom with false.
        if (isClearCurClickRoom)
        {
            DrawRoomScript.drawRoomScript.UnselectedRoom();
            ShareMethods.currentClickRoomGUID = string.Empty;
            DrawRoomScript.drawRoomScript.currentChooseFloor = null;
        }
        else
        {
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            ShareMethods.shareMethods.setRender2DRoom(roomDto, false);
        }

        // The view, camera and 2D panel switch matches ClearCurrentProgramData. It is followed
        // here by reloading the wall marking lines and clearing beginLoad.
        DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
        ShareMethods.close3DScript();
        CHouse2D_API.open2DScript();
        GlobalObject.camera2D.targetTexture = null;
        GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
        GlobalObject.cameraRoam.SetActive(false);
        ShareMethods.is3D = false;
        if (GlobalObject.mapPanelObj2D != null)
        {
            GlobalObject.mapPanelObj2D.SetActive(true);
        }
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
        DrawRoomScript.drawRoomScript.beginLoad = false;
        CancelDragEnabled_True();
        CHous3D_UndoAndRedo.Instance.fnDestroyListAll();
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        foreach (DragRecognizer d in GlobalObject.houseAnchor.GetComponents<DragRecognizer>())
        {
            d.enabled = true;
        }
        foreach (TapRecognizer t in GlobalObject.houseAnchor.GetComponents<TapRecognizer>())
        {
            t.enabled = true;
        }
        foreach (LongPressRecognizer l in GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>())
        {
            l.enabled = true;
        }
        GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = true;
        // Unlike the clear routine, this also disables every PinchRecognizer on the CHouse3D
        // object. As there, an active object with exactly that name must exist.
        GameObject CHouse3DGObj = GameObject.Find("CHouse3D");
        foreach (TapRecognizer d in CHouse3DGObj.GetComponents<TapRecognizer>())
        {
            d.enabled = false;
        }
        foreach (DragRecognizer d in CHouse3DGObj.GetComponents<DragRecognizer>())
        {
            d.enabled = false;
        }
        foreach (LongPressRecognizer l in CHouse3DGObj.GetComponents<LongPressRecognizer>())
        {
            l.enabled = false;
        }
        foreach (PinchRecognizer l in CHouse3DGObj.GetComponents<PinchRecognizer>())
        {
            l.enabled = false;
        }

        // Resets the usage count of every entry in _3DUsedPro to 0, while the entries themselves
        // stay in the dictionary.
        foreach (UsedProDto pro in ShareMethods.shareMethods._3DUsedPro.Values)
        {
            pro.usedNum = 0;
        }
        GlobalObject.camera3D.gameObject.SetActive(false);

        ShareMethods.CheckZuHeBtnShowOrHidden();

    }

    /// <summary>
    /// Parses jsonvalue as a ChangeType, logs the raw JSON and dispatches on methodType to door,
    /// window and wall-hole handlers on cChangeDoorWin. Most cases pass currentChooseProduct.name,
    /// so a product must be selected first, and an unknown methodType does nothing.
    /// </summary>
    public void Modification3DHouseWinDoor(string jsonvalue)
    {
        ChangeType changeType = JsonMapper.ToObject<ChangeType>(jsonvalue);
        ShareMethods.shareMethods.AddLogStrMessage("Modification3DHouseWinDoor json=" + jsonvalue);
        switch (changeType.methodType)
        {
            case "copy_3DDoorAndWindow":
                break;
            case "mirror_3DDoorAndWindow":
                cChangeDoorWin.mirror_DoorAndWindow(changeType.paramsAry.MirrorValue, currentChooseProduct.name);
                break;
            // Deleting a wall hole and deleting a door or window share one call, with true as the
            // second argument.
            case "delete_3DWallHole":
            case "delete_3DDoorAndWindow":
                cChangeDoorWin.delete_DoorAndWindow(currentChooseProduct.name, true);
                break;
            case "sure_3DDoorAndWindow":
                cChangeDoorWin.sure_doorAndWindow(changeType.paramsAry, currentChooseProduct.name);
                break;
            // A wall hole is confirmed through the same sure_doorAndWindow call as a door or
            // window.
            case "sure_3DWallHole":
                cChangeDoorWin.sure_doorAndWindow(changeType.paramsAry, currentChooseProduct.name);
                break;
            // This is the only case that ignores the selected product; it passes LightValue to
            // ChangeNvironmentLight.
            case "ChangeLightValue":
                {
                    ChangeNvironmentLight(changeType.paramsAry.LightValue);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 3D  B function
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public void Modification3DHouseParams(string jsonvalue)
    {
        // isShowMarginWall is set to true before dispatching, whatever the methodType, so even an
        // unrecognised type changes this flag.
        ShareMethods.shareMethods.isShowMarginWall = true;
        ChangeType changeType = new ChangeType();
        changeType = JsonMapper.ToObject<ChangeType>(jsonvalue);

        string methodType = changeType.methodType;
        switch (methodType)
        {
            case "rotation_3DProduct":
                ChangeProduct.Instance.fnRotateProduct(currentChooseProduct, changeType.paramsAry.angle);
                break;
            case "finetuning_3DProduct":
                ChangeProduct.Instance.FurnitureFineTuning(changeType.paramsAry.changeType, currentChooseProduct);
                break;
            case "delete_3DWallShi":
            case "delete_3DZaoxingding":
            case "delete_3DProduct":
            case "delete_3DZaoxingQiang":
            case "delete_3DLight_DJ":
            case "delete_3DLight_JY":
                // All six delete types are routed by the selected object's tag. boDaXianFenQu and
                // yaoxianfenqu objects go to their own handlers with paramsAry, and any other
                // object goes to DeleteFurniture.
                if (currentChooseProduct.CompareTag("boDaXianFenQu"))
                {
                    ChangeProduct.Instance.modifyDeleteBoDaXian(changeType.paramsAry, currentChooseProduct);
                }
                else if (currentChooseProduct.CompareTag("yaoxianfenqu"))
                {
                    ChangeProduct.Instance.ModifyDeleteYaoXian(changeType.paramsAry, currentChooseProduct);
                }
                else
                {
                    ChangeProduct.Instance.DeleteFurniture(currentChooseProduct);
                }
                break;
            case "copy_3DProduct":
                // Copy and model change run as coroutines on this component. The call returns
                // before they finish, and StopAllCoroutines in ClearCurrentProgramData stops them.
                StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(currentChooseProduct));
                break;
            case "mirror_3DProduct":
                ChangeProduct.Instance.FurnitureMirrorImage(changeType.paramsAry.MirrorValue, currentChooseProduct);
                break;
            case "sure_3DZaoxingding":
            case "Full_3DZaoxingding":
                ChangeProduct.Instance.ModificationFurredCeilingWidthAndLength(changeType.paramsAry, currentChooseProduct);
                break;
            case "Angle_3DZaoxingding":
                ChangeProduct.Instance.ModificationFurredCeilingAngle(changeType.paramsAry, currentChooseProduct);
                break;
            case "finetuning_3DZaoXingDing":
                ChangeProduct.Instance.ThreeDZaoXingDingFineTuning(changeType.paramsAry.changeType, currentChooseProduct);
                break;
            case "mirror_3DWallShi":
                ChangeProduct.Instance.FurnitureMirrorImage(changeType.paramsAry.MirrorValue, currentChooseProduct);
                break;
            case "finetuning_3DWallShi":
                ChangeProduct.Instance.FurnitureFineTuning(changeType.paramsAry.changeType, currentChooseProduct);
                break;
            case "ChangeModel_3DProduct":
                // ModelID and MakeupID are converted to strings, while PriceID is passed
                // unchanged.
                StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(changeType.paramsAry.ModelID.ToString(), changeType.paramsAry.MakeupID.ToString(), changeType.paramsAry.PriceID, currentChooseProduct));
                break;
            case "change_RangeLight_JY":
                ChangeProduct.Instance.ChangeShadowLightRange(changeType.paramsAry.rangeValue, currentChooseProduct);
                break;
            case "change_IintensityLight_JY":
                ChangeProduct.Instance.ChangeShadowLightBright(changeType.paramsAry.intensityValue, currentChooseProduct);
                break;
            case "change_RangeLight_DJ":
                ChangeProduct.Instance.ChangeCeilingLightRange(changeType.paramsAry.rangeValue, currentChooseProduct);
                break;
            case "change_IintensityLight_DJ":
                ChangeProduct.Instance.ChangeCeilingLightBright(changeType.paramsAry.intensityValue, currentChooseProduct);
                break;
            case "sure_ChangeLightScale":
                ChangeProduct.Instance.ChangeCeilingLightScale(changeType.paramsAry, currentChooseProduct);
                break;
            case "finetuning_Light":
                ChangeProduct.Instance.ChangCeilingLightFineTuning(changeType.paramsAry.changeType, currentChooseProduct);
                break;
            case "LengLight_DJ":
            case "NuanLight_DJ":
            case "ZiranLight_DJ":
                // The light type cases pass methodType itself. For example, NuanLight_DJ goes to
                // ChangeCeilingLightType and NuanLight_JY goes to ChangeShadowLightType, so each
                // handler receives the full case string.
                ChangeProduct.Instance.ChangeCeilingLightType(methodType, currentChooseProduct);
                break;
            case "LengLight_JY":
            case "NuanLight_JY":
            case "ZiranLight_JY":
                ChangeProduct.Instance.ChangeShadowLightType(methodType, currentChooseProduct);
                break;
            case "sure_3DZaoxingqiang":
                ChangeProduct.Instance.ModificationSculptureWidthAndLength(changeType.paramsAry, currentChooseProduct);
                break;
            case "sure_3DProductSucai":
                ChangeProduct.Instance.ModificationSucaiScale(changeType.paramsAry, currentChooseProduct);
                break;
            case "modifyYaoXian":
                // modifyYaoXian, deleteBoDaXian and deleteYaoXian reach the same handlers as the
                // tagged deletes above, but without any tag check.
                ChangeProduct.Instance.ModifyYaoXian(changeType.paramsAry, currentChooseProduct);
                break;
            case "deleteBoDaXian":
                ChangeProduct.Instance.modifyDeleteBoDaXian(changeType.paramsAry, currentChooseProduct);
                break;
            case "deleteYaoXian":
                ChangeProduct.Instance.ModifyDeleteYaoXian(changeType.paramsAry, currentChooseProduct);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 3DWindow C function
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public void ModificationCustomImageTransitionData(string jsonvalue)
    {
        // Forwards only paramsAry of the parsed ChangeType, together with the selected product, to
        // ModificationCustomImageData.
        ChangeType changeType = new ChangeType();
        changeType = JsonMapper.ToObject<ChangeType>(jsonvalue);
        ModificationCustomImageData(changeType.paramsAry, currentChooseProduct);
    }

    private void Update()
    {
        // Outside iOS, releasing S toggles isShowMarginWall. Because the check comes before the
        // toggle, setPro3DSizePoint runs only on the flip from true to false, and
        // Modification3DHouseParams sets the flag back to true on its next edit.
        if (ShareMethods.CheckPlatformIsiOS() == false)
        {
            if (Input.GetKeyUp(KeyCode.S))
            {
                if (ShareMethods.shareMethods.isShowMarginWall)
                {
                    DrawWallSizeInfo.current.setPro3DSizePoint();
                }
                ShareMethods.shareMethods.isShowMarginWall = !ShareMethods.shareMethods.isShowMarginWall;
                Debug.Log("ShareMethods.shareMethods.isShowMarginWall = " + ShareMethods.shareMethods.isShowMarginWall);
            }
        }

        // While cloudRenderStatus is true, the cloud render camera state is reloaded every frame.
        if (cloudRenderStatus)
        {
            reloadCloudRenderCameraStatus();
        }
    }
}
