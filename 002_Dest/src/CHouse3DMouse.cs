using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using System.Linq;
#if UNITY_IPHONE || UNITY_ANDROID || UNITY_WP8
using Deploy;
using DilitechUnity;
#else
#endif
public partial class CHouse3D : MonoBehaviour
{
    private double ReturnMeshArea(GameObject meshObj)
    {
        // 获取Mesh组件
        Mesh mesh = meshObj.GetComponent<MeshFilter>().mesh;

        // 获取Mesh的边界
        Vector3 minBounds = new Vector3(mesh.bounds.min.x, 0, mesh.bounds.min.z);
        Vector3 maxBounds = new Vector3(mesh.bounds.max.x, 0, mesh.bounds.max.z);

        // 计算对角线长度
        float diagonalLength = Vector3.Distance(minBounds, maxBounds);

        return diagonalLength * (float)ShareMethods.currentProgramData.houseHeight;
    }

    private ProductDtos GetProductsData(List<ProductDtos> products, string productID, bool isWallPiant)
    {
        ProductDtos m = null;
        foreach (ProductDtos all in products)
        {


            if (!isWallPiant)
            {
                if (all.productID.ToString() == productID)
                {
                    m = all;
                }
            }
            else
            {
                if (all.wallpaintRGB == productID)
                {
                    m = all;
                }
            }
        }
        return m;
    }

    private bool ProductsListContainsIsHave(List<ProductDtos> products, string productID, string priceID, bool isWallPiant)
    {
        bool r = true;
        foreach (ProductDtos all in products)
        {

            if (!isWallPiant)
            {
                if (priceID != null && priceID.Length > 1)
                {
                    if (((object)all.productPriceID).ToString() == priceID && all.productID.ToString() == productID)
                    {
                        r = false;
                    }
                }
                else
                {
                    if (all.productID.ToString() == productID)
                    {
                        r = false;
                    }
                }
            }
            else
            {
                if (all.wallpaintRGB == productID)
                {
                    r = false;
                }
            }





        }
        return r;
    }

    private bool checkCurRoomhasWin()
    {
        //遍历所有房间
        bool result = false;
        RoomDto cRoom = null;
        foreach (RoomDto cDto in ShareMethods.currentProgramData.RoomList)
        {
            if (cDto == null)
            {
                continue;
            }
            if (cDto.DeleteStatus == 1 && !ShareMethods.currentClickRoomGUID.Contains(cDto.gUID))
            {
                //不显示墙体  显示地板和顶线
                continue;
            }
            if (ShareMethods.currentClickRoomGUID != string.Empty && !ShareMethods.currentClickRoomGUID.Contains(cDto.gUID))
            {//不是当前房间的墙体，不显示
                continue;
            }
            cRoom = cDto;
            break;
        }
        if (cRoom != null && cRoom.WallGUIDList != null && cRoom.WallGUIDList.Count > 0 && ShareMethods.currentProgramData.WallList != null && ShareMethods.currentProgramData.WallList.Count > 0)
        {
            //遍历该房间的所有墙体
            foreach (RoomWallDto dto in ShareMethods.currentProgramData.WallList)
            {
                if (dto == null || dto.DeleteStatus == 1)//过滤被删除的墙
                {
                    continue;
                }
                if (dto.WallWindowList == null)
                {
                    continue;
                }
                if (!cRoom.WallGUIDList.Contains(dto.gUID))
                {
                    continue;
                }

                foreach (RoomWallWindowDto window in dto.WallWindowList)
                {
                    if (window == null || window.DeleteStatus == 1)
                    {
                        continue;
                    }
                    else
                    {
                        result = true;
                        break;
                    }
                }

            }
        }
        return result;
    }
    public void SetCurCloudRenderStatus(string state)
    {
        if (state == "1")
        {
            cloudRenderStatus = true;
            CHouse3D.isShowHideWallSwitch = false;
            RefulshWall();
            foreach (GameObject obj in CHouse3D.all3DCeilingParent)
            {
                if (obj != null && obj.activeSelf)
                {
                    obj.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
                    obj.AddComponent<BoxCollider>();
                }
            }

            bool hasWin = checkCurRoomhasWin();
            if (!hasWin)
            {
                CloudRenderResult result = new CloudRenderResult();
                string powerJsonString = null;
                result.SendMessage = "NoWin";
                powerJsonString = JsonMapper.ToJson(result);
                CSencesController.Instance.fnCreateCloudRenderResultEndSendMessage(powerJsonString);
            }
            else
            {
                CloudRenderResult result = new CloudRenderResult();
                string powerJsonString = null;
                result.SendMessage = "HasWin";
                if (_3DCamera.transform.localPosition.y > ShareMethods.currentProgramData.houseHeight)//判断当前相机是否在房间内 相机Y大于房间高  则超出范围了
                {
                    result.SendMessage = "CameraOutRoom";
                }
                else
                {
                    RaycastHit[] hits = Physics.RaycastAll(_3DCamera.transform.localPosition, Vector3.down, 10000);//当前摄像机正下方的物体
                    if (hits.Length > 0)
                    {
                        bool canRender = false;
                        foreach (RaycastHit r in hits)
                        {
                            if (r.transform.name.Contains("_3DFloor"))
                            {
                                canRender = true;
                                break;
                            }

                        }
                        if (!canRender)
                        {
                            result.SendMessage = "CameraOutRoom";
                        }
                    }
                    else
                    {
                        result.SendMessage = "CameraOutRoom";
                    }

                }



                powerJsonString = JsonMapper.ToJson(result);
                CSencesController.Instance.fnCreateCloudRenderResultEndSendMessage(powerJsonString);

            }
        }
        else if (state == "0")
        {
            cloudRenderStatus = false;
            CHouse3D.isShowHideWallSwitch = true;
            RefulshWall();
            _3DCamera.GetComponent<Camera>().fieldOfView = 60f;
            _3DCamera.GetComponent<Camera>().nearClipPlane = 0.3f;

            _3DTarget.transform.localPosition = new Vector3(_3DTarget.transform.localPosition.x, 1.4f, _3DTarget.transform.localPosition.z);

            foreach (GameObject obj in CHouse3D.all3DCeilingParent)
            {
                if (obj != null && obj.activeSelf)
                {
                    obj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");

                    if (obj.GetComponent<BoxCollider>() != null)
                    {
                        GameObject.Destroy(obj.GetComponent<BoxCollider>());
                    }

                }
            }


        }

    }

    public void resetAddLight()
    {
        clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);

        RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (currentRoomDto != null)
        {
            CloseLightRemoveGObj(currentRoomDto);
        }
        if (currentRoomDto == null)
        {
            return;
        }
        currentRoomDto.sunDto = null;
        currentRoomDto.addLightList = new List<LightDto>();
        foreach (string proGUId in currentRoomDto.RoomProductDtoGUIDList)
        {
            if (ShareMethods.currentProgramData.addedDefLightProGUID.Contains(proGUId))
            {
                ShareMethods.currentProgramData.addedDefLightProGUID.Remove(proGUId);
            }
        }
        for (int i = ShareMethods.currentProgramData.addedDefLightProGUID.Count - 1; i >= 0; i--)
        {
            string itemG = ShareMethods.currentProgramData.addedDefLightProGUID[i];
            if (itemG.ToLower().Contains(currentRoomDto.gUID))
            {
                ShareMethods.currentProgramData.addedDefLightProGUID.Remove(itemG);
            }
        }
        OpenOrCloseCloudLight(true);
    }
    public void quitAddLight()
    {
        clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);
        //房间
        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
        {
            if (roomDto == null || roomDto.DeleteStatus == 1)
            {
                continue;
            }
            if (roomDto.gUID == originalRoomLightData.roomGUID)
            {
                roomDto.addLightList = JsonMapper.ToObject<List<LightDto>>(originalRoomLightData.originalRoomLightJson);
                roomDto.sunDto = JsonMapper.ToObject<SunDto>(originalRoomLightData.originalRoomSunJson);
                break;
            }

        }
        closeSetLight();
    }
    public void OpenOrCloseCloudLight(bool isOpen)
    {
        clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);
        if (isOpen)
        {
            if (isSetQuanJingCamera)
            {
                GlobalObject.quanJingXiangJi.SetActive(false);
            }
            if (!isSetQuanJingCamera)
            {
                CHouse3D.isShowHideWallSwitch = true;
                RefulshWall();
                foreach (GameObject obj in CHouse3D.all3DCeilingParent)
                {
                    if (obj != null && obj.activeSelf)
                    {
                        obj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");

                        if (obj.GetComponent<BoxCollider>() != null)
                        {
                            GameObject.Destroy(obj.GetComponent<BoxCollider>());
                        }

                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("OpenOrCloseCloudLight isOpen true");
            isSetCloudLight = true;
            RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (currentRoomDto != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("OpenOrCloseCloudLight cRoom!=null");
                GlobalObject.lightRange.SetActive(true);
                GlobalObject.lightsParent.SetActive(true);
                SetLightGObj(currentRoomDto, true);
                originalRoomLightData.originalRoomLightJson = JsonMapper.ToJson(currentRoomDto.addLightList);
                originalRoomLightData.originalRoomSunJson = JsonMapper.ToJson(currentRoomDto.sunDto);
                originalRoomLightData.roomGUID = currentRoomDto.gUID;
                ShareMethods.shareMethods.AddLogStrMessage("OpenOrCloseCloudLight originalRoomLightData end");
            }
            ShareMethods.shareMethods.AddLogStrMessage("OpenOrCloseCloudLight end");
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("OpenOrCloseCloudLight isOpen false");
            closeSetLight();
        }

    }
    private void closeSetLight()
    {
        // Once the 3D view has settled again, DownloadManage tells the host (_CloseSetLightEnd).
        isCloseSetLightGo3D = true;
        DrawRoomScript.drawRoomScript.loadScene = true;
        if (!isSetQuanJingCamera)
        {
            CHouse3D.isShowHideWallSwitch = false;
            RefulshWall();
            //关闭灯光模式，隐藏顶面

            foreach (GameObject obj in CHouse3D.all3DCeilingParent)
            {
                if (obj != null && obj.activeSelf)
                {
                    obj.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
                    obj.AddComponent<BoxCollider>();
                }
            }
        }

        GlobalObject.taiYang.SetActive(false);
        GlobalObject.lightRange.SetActive(false);

        showCeilingObject(true);

        isSetCloudLight = false;
        RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (currentRoomDto != null)
        {
            CloseLightRemoveGObj(currentRoomDto);
        }
        if (isSetQuanJingCamera)
        {
            GlobalObject.quanJingXiangJi.SetActive(true);
        }
    }
    private void SetLightGObj(RoomDto roomDto, bool isCreateGObj)
    {
        if (roomDto.addLightList == null)
        {
            roomDto.addLightList = new List<LightDto>();
        }
        if (ShareMethods.currentProgramData.addedDefLightProGUID == null)
        {
            ShareMethods.currentProgramData.addedDefLightProGUID = new List<string>();
        }
        if (roomDto.isOpenedSetLight)
        {
            //添加所有（2、3）房间
            foreach (string proGUId in roomDto.RoomProductDtoGUIDList)
            {
                if (!ShareMethods.currentProgramData.addedDefLightProGUID.Contains(proGUId))
                {
                    ShareMethods.currentProgramData.addedDefLightProGUID.Add(proGUId);
                }
            }
            //墙上的商品（依次遍历门窗商品）
            foreach (string wallGUId in roomDto.WallGUIDList)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUId);
                if (wallDto == null || wallDto.DeleteStatus == 1)
                {
                    continue;
                }

                if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto windowList in wallDto.WallWindowList)
                    {
                        if (windowList.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (!ShareMethods.currentProgramData.addedDefLightProGUID.Contains(windowList.gUID + "_" + roomDto.gUID))
                        {
                            ShareMethods.currentProgramData.addedDefLightProGUID.Add(windowList.gUID + "_" + roomDto.gUID);
                        }
                    }
                }
            }
        }

        List<Vector2> polys = new List<Vector2>();
        foreach (string pointID in roomDto.PointGUIDList)
        {
            RoomPointDto pdto = ShareMethods.GetPointDataByGUID(pointID);

            Vector2 tomp = new Vector2((float)pdto.x / exceptNum, (float)pdto.y / exceptNum);
            polys.Add(tomp);

        }


        foreach (string wallGUId in roomDto.WallGUIDList)
        {
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUId);
            if (wallDto == null || wallDto.DeleteStatus == 1)
            {
                continue;
            }
            if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                foreach (RoomWallWindowDto windowList in wallDto.WallWindowList)
                {
                    if (windowList.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (ShareMethods.currentProgramData.addedDefLightProGUID.Contains(windowList.gUID + "_" + roomDto.gUID))
                    {
                        continue;
                    }

                    GameObject objP = ShareMethods.GetProduct3DGObj(windowList.gUID);

                    GameObject parentG = null;
                    if (objP != null && objP.transform.parent != null)
                    {
                        parentG = objP.transform.parent.gameObject;
                        objP.transform.parent = null;
                    }
                    if (objP != null)
                    {

                        string[] wndowsize = windowList.realSize.Split('_');

                        float wWidth = float.Parse(wndowsize[0]);
                        float wHeight = float.Parse(wndowsize[2]);
                        ShareMethods.currentProgramData.addedDefLightProGUID.Add(windowList.gUID + "_" + roomDto.gUID);
                        LightDto light = ShareMethods.createDefaultWindowLight();
                        light.productGUID = windowList.gUID;
                        light.angle = objP.transform.localRotation.eulerAngles.y + 180;
                        light.size = wWidth + "_" + wHeight;
                        light.coordinate = objP.transform.localPosition.x * ShareMethods.exceptNum + "_" + objP.transform.localPosition.z * ShareMethods.exceptNum;
                        light.marginFloor = (objP.transform.localPosition.y) * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale + wHeight / 2;
                        roomDto.addLightList.Add(light);
                        if (parentG != null)
                        {
                            objP.transform.parent = parentG.transform;
                        }
                    }
                }
            }

        }


        if (!ShareMethods.currentProgramData.addedDefLightProGUID.Contains(roomDto.gUID + "_RoomDefLight"))
        {
            Dictionary<string, float> dicWall = new Dictionary<string, float>();

            foreach (string wallGUId in roomDto.WallGUIDList)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUId);
                if (wallDto == null || wallDto.DeleteStatus == 1)
                {
                    continue;
                }
                RoomPointDto begin;
                RoomPointDto end;
                ShareMethods.GetWallBeginAndEndPoint(wallDto, out begin, out end);
                if (begin != null && end != null)
                {
                    Vector2 vbegin = new Vector2((float)begin.x, (float)begin.y);
                    Vector2 vend = new Vector2((float)end.x, (float)end.y);
                    float wh = Vector2.Distance(vbegin, vend);
                    if (wh >= 200)
                    {

                        dicWall.Add(wallGUId, wh);
                    }
                }

            }
            if (dicWall.Keys.Count >= 1)
            {

                Dictionary<string, float> dic = (from p in dicWall orderby p.Value descending select p).ToDictionary(p => p.Key, o => o.Value);

                bool isAdd = false;
                foreach (string wallGUId in dic.Keys)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUId);
                    if (wallDto == null || wallDto.DeleteStatus == 1)
                    {
                        continue;
                    }
                    float wAngle = dic[wallGUId];
                    RoomPointDto begin;
                    RoomPointDto end;
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out begin, out end);
                    if (begin != null && end != null)
                    {
                        Vector2 vbegin = new Vector2((float)begin.x, (float)begin.y);
                        Vector2 vend = new Vector2((float)end.x, (float)end.y);



                        Vector2 centerWall = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(vbegin, vend);

                        foreach (string wallGUId1 in roomDto.WallGUIDList)
                        {
                            if (wallGUId1==wallGUId)
                            {
                                continue;
                            }
                            RoomWallDto wallDto1 = ShareMethods.GetWallDataByGUID(wallGUId1);
                            if (wallDto1 == null || wallDto1.DeleteStatus == 1)
                            {
                                continue;
                            }
                            RoomPointDto begin1;
                            RoomPointDto end1;
                            ShareMethods.GetWallBeginAndEndPoint(wallDto1, out begin1, out end1);
                            if (begin1 != null && end1 != null)
                            {
                                Vector2 vbegin1 = new Vector2((float)begin1.x, (float)begin1.y);
                                Vector2 vend1 = new Vector2((float)end1.x, (float)end1.y);
                                Vector2 tovp = Vector2.zero;
                                int isStop = DrawRoomScript.drawRoomScript.shareMathD.GetIntersection(vbegin, vend, vbegin1, vend1, out tovp); //获取交点




                                if (isStop == 0)
                                {
                                    bool outisRect = false;



                                    Vector2 point = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(vbegin1, vend1, centerWall, out outisRect); //获取交点
                                    float vdertexLength = Vector2.Distance(point, centerWall);

                                    if (outisRect && vdertexLength >= 200)
                                    {
                                        Vector2 Ce = Vector2.MoveTowards(centerWall, tovp, vdertexLength / 2);
                                        if (!ShareMethods.TriangleInPolygonOuter(roomDto.WallGUIDList, Ce))
                                        {
                                            int isDrawLightNum = 0;

                                            List<Vector2> points = ShareMethods.getPointFourCorners(Ce, 200);

                                            foreach (Vector2 v in points)
                                            {
                                                if (!ShareMethods.TriangleInPolygonOuter(roomDto.WallGUIDList, v))
                                                {
                                                    isDrawLightNum++;
                                                }
                                            }
                                            if (isDrawLightNum == 4)
                                            {
                                                UnityEngine.Debug.Log("添加 =" + Ce);
                                                ShareMethods.currentProgramData.addedDefLightProGUID.Add(roomDto.gUID + "_RoomDefLight");
                                                LightDto lightRoom = ShareMethods.createDefaultWindowLight();
                                                lightRoom.productGUID = roomDto.gUID + "_RoomDefLight";
                                                lightRoom.angleX = 0;
                                                lightRoom.size = 2000 + "_" + 2000;
                                                lightRoom.coordinate = Ce.x + "_" + Ce.y;
                                                lightRoom.marginFloor = 1500;
                                                roomDto.addLightList.Add(lightRoom);
                                                isAdd = true;
                                            }
                                        }
                                    }

                                }

                            }

                        }
                    }
                    if (isAdd)
                    {
                        break;
                    }
                }
            }


        }

        if (isCreateGObj)
        {
            foreach (LightDto light in roomDto.addLightList)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, light);
            }


            SetRoomSunGObj(roomDto);
        }
    }

    /// <summary>
    /// 设置太阳
    /// </summary>
    /// <param name="roomDto"></param>
    private void SetRoomSunGObj(RoomDto roomDto)
    {
        float roomRad = 0;
        Vector2 roomCenter = ShareMethods.GetRoomCenter(roomDto, out roomRad);
        GlobalObject.lightRange.transform.localPosition = new Vector3(roomCenter.x / ShareMethods.exceptNum, -0.01f, roomCenter.y / ShareMethods.exceptNum);
        float rad = 0;
        if (roomRad > (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum)
        {
            rad = roomRad;
        }
        else
        {
            rad = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum;
        }
        GlobalObject.lightRange.transform.localScale = new Vector3(rad * 2 / ShareMethods.exceptNum, rad * 2 / ShareMethods.exceptNum, 1);

        if (roomDto.sunDto == null)
        {
            roomDto.sunDto = new SunDto();
            roomDto.sunDto.GUID = Guid.NewGuid().ToString();
            roomDto.sunDto.isOpen = true;
            roomDto.sunDto.status = 1;
            roomDto.sunDto.angle = 45;
            roomDto.sunDto.marginFloor = (ShareMethods.currentProgramData.houseHeight + 1) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
            roomDto.sunDto.waiJing = 1;
            //设置在房间外面
            roomDto.sunDto.coordinate = (roomCenter.x + rad + rad / 2) + "_" + roomCenter.y;
            //判断是否有外部门窗
            RoomWallWindowDto outWindow = null;
            foreach (string wallGUId in roomDto.WallGUIDList)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUId);
                if (wallDto == null || wallDto.DeleteStatus == 1)
                {
                    continue;
                }

                if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto windowList in wallDto.WallWindowList)
                    {
                        if (windowList.DeleteStatus == 1)
                        {
                            continue;
                        }
                        outWindow = windowList;
                        break;
                    }
                }
                if (outWindow != null)
                {
                    break;
                }
            }
            if (outWindow != null)
            {
                //遍历房间里面的窗户
                //窗户需要过滤已经被删除的窗户
                GameObject objP = ShareMethods.GetProduct3DGObj(outWindow.gUID);
                GameObject parentG = null;
                if (objP != null && objP.transform.parent != null)
                {
                    parentG = objP.transform.parent.gameObject;
                    objP.transform.parent = null;
                    Vector3 vpl = new Vector3(objP.transform.localPosition.x * ShareMethods.exceptNum, objP.transform.localPosition.z * ShareMethods.exceptNum, 0);
                    if (parentG != null)
                    {
                        objP.transform.parent = parentG.transform;
                    }
                    float nposX = float.Parse(roomDto.sunDto.coordinate.Split('_')[0]);
                    float nposY = float.Parse(roomDto.sunDto.coordinate.Split('_')[1]);
                    Vector3 nvp1 = new Vector3(nposX, nposY, 0);
                    float dis = Vector3.Distance(new Vector3(roomCenter.x, roomCenter.y, 0), nvp1);
                    float dis1 = Vector3.Distance(new Vector3(roomCenter.x, roomCenter.y, 0), vpl);
                    Vector3 nv1 = Vector3.MoveTowards(vpl, new Vector3(roomCenter.x, roomCenter.y, 0), dis1 - dis);
                    roomDto.sunDto.coordinate = nv1.x + "_" + nv1.y;
                }

            }


        }
        float posX = float.Parse(roomDto.sunDto.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
        float posY = float.Parse(roomDto.sunDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
        GlobalObject.taiYang.SetActive(true);
        GlobalObject.taiYang.transform.localPosition = new Vector3(posX, (float)roomDto.sunDto.marginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale, posY);

        if (roomDto.sunDto.isOpen)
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
    private void CloseLightRemoveGObj(RoomDto roomDto)
    {
        for (int i = GlobalObject.lightsParent.transform.childCount - 1; i >= 0; i--)
        {
            GameObject item = GlobalObject.lightsParent.transform.GetChild(i).gameObject;
            Destroy(item);
        }
    }
    public void SetCurCloudPanorama(string state)
    {
        if (state == "1")
        {
            CSencesController.Instance.IsLock3D = true;
            isSetQuanJingCamera = true;
            GlobalObject.quanJingXiangJi.SetActive(true);
            RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (currentRoomDto != null)
            {
                float rad = 0;
                Vector2 roomCenter = ShareMethods.GetRoomCenter(currentRoomDto, out rad);
                GlobalObject.quanJingXiangJi.transform.localPosition = new Vector3(roomCenter.x / ShareMethods.exceptNum, 0, roomCenter.y / ShareMethods.exceptNum);
            }

            CloudRenderResult result = new CloudRenderResult();
            string powerJsonString = null;
            result.SendMessage = "HasWin";
            powerJsonString = JsonMapper.ToJson(result);
            CSencesController.Instance.fnCreateCloudRenderResultEndSendMessage(powerJsonString);
        }
        else if (state == "0")
        {
            //全景复位
            CSencesController.Instance.IsLock3D = false;
            isSetQuanJingCamera = false;
            GlobalObject.quanJingXiangJi.SetActive(false);

        }

    }
    public void checkCloudPanorama(string info)
    {
        string[] values = info.Split('_');
        string state = values[0];
        string url = values[1];
        string id = "0";
        if (values.Length == 3)
        {
            id = values[2];
        }
        curPanoramSolutionID = id;
        if (state == "1")
        {//第一张 下载全景
            //下载全景文件
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                quanJingObj.SetActive(true);
                _3DCamera.SetActive(false);
                quanJingQiuObj.GetComponent<Renderer>().material.mainTexture = cTestQuanJing;
            }
            else
            {
                curPanoramaURL = url;
                DownloadManage.downloadManage.downloadPanoramaAsset(url, checkCloudPanoramaCallBack, quanJingQiuObj, id);
            }
            CSencesController.Instance.IsLock2Dand3D = true;
        }
        else if (state == "0")
        {
            //清除全景对象贴图  对象（球体） 
            quanJingQiuObj.GetComponent<Renderer>().material.mainTexture = null;
            string drawPath;
            drawPath = ShareMethods.ReturnPanoramaChoosePath(curPanoramaURL, curPanoramSolutionID);
            if (ShareMethods.downloadedURL.Contains(drawPath))
            {
                ShareMethods.downloadedURL.Remove(drawPath);
            }
            if (ShareMethods.downloadedURL.Contains(curPanoramaURL))
            {
                ShareMethods.downloadedURL.Remove(curPanoramaURL);
            }
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(curPanoramaURL))
            {
                Texture2D value = ShareMethods.shareMethods.textureAssetDic[curPanoramaURL];
                value = null;
                ShareMethods.shareMethods.textureAssetDic.Remove(curPanoramaURL);
            }
            quanJingObj.SetActive(false);
            _3DCamera.SetActive(true);
            CSencesController.Instance.IsLock2Dand3D = false;
            if (isCheckQuanJingIn2D)
            {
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
                CancelDragEnabled_True();
                CHous3D_UndoAndRedo.Instance.fnDestroyListAll();
                UnityEngine.Debug.Log("111");
                ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
                GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
                DragRecognizer[] drags = GlobalObject.houseAnchor.GetComponents<DragRecognizer>();
                for (int i = 0; i < drags.Length; i++)
                {
                    drags[i].enabled = true;
                }
                TapRecognizer[] taps = GlobalObject.houseAnchor.GetComponents<TapRecognizer>();
                for (int i = 0; i < taps.Length; i++)
                {
                    taps[i].enabled = true;
                }
                LongPressRecognizer[] longPresss = GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>();
                for (int i = 0; i < longPresss.Length; i++)
                {
                    longPresss[i].enabled = true;
                }
                GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = true;
                GameObject obj3d = GameObject.Find("CHouse3D");
                taps = obj3d.GetComponents<TapRecognizer>();
                for (int i = 0; i < taps.Length; i++)
                {
                    taps[i].enabled = false;
                }
                drags = obj3d.GetComponents<DragRecognizer>();
                for (int i = 0; i < drags.Length; i++)
                {
                    drags[i].enabled = false;
                }
                longPresss = obj3d.GetComponents<LongPressRecognizer>();
                for (int i = 0; i < longPresss.Length; i++)
                {
                    longPresss[i].enabled = false;
                }
                GlobalObject.camera3D.gameObject.SetActive(false);
            }

        }
    }
}
