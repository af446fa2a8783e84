/*
 * Builds and maintains a flat floor-inlay product as a 3D mesh object paired with an optional 2D
 * UI widget, and fits wall-mounted products to their wall. createPinHuaGobjIn3D reuses or
 * instantiates the 3D object, registers it, requests its texture and rebuilds its mesh from the
 * stored size before placing it. Each setPinHua* setter looks up the RoomProductDto by the clicked
 * object's name and uses ShareMethods.is3D to tell which view it was given. It then applies the
 * change to whichever views exist and writes the new value back into the DTO.
 * Set3DGObjPointAndRotation and SetMyZaoXingQiangSize snap wall products to a wall and clamp a
 * feature wall to the wall length and house height.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Returns the 3D object for the product's gUID, creating and registering it on first call.
    /// Size and position are reapplied on every call.
    /// </summary>
    public GameObject createPinHuaGobjIn3D(RoomProductDto _roomProDto, Products proDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D begin");
        // realSize is "width_height_..." in product units. Dividing by furnitureScale gives plan
        // units, so a realSize of "600_300_0" gives a width of 600 / furnitureScale.
        float width = float.Parse(_roomProDto.realSize.Split('_')[0]) / ShareMethods.furnitureScale;
        float height = float.Parse(_roomProDto.realSize.Split('_')[1]) / ShareMethods.furnitureScale;
        GameObject myFenQuBF3DGameObj = null;
        // coordinate holds the 2D plan position "x_y". Dividing by exceptNum converts it to 3D
        // local x and z, the same conversion setPinHuaPos uses.
        float xPos = float.Parse(_roomProDto.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
        float zPos = float.Parse(_roomProDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
        // An existing 3D object is reused as is: it is not re-registered and no new texture is
        // requested, so only its mesh, position and angle are refreshed below.
        if (ShareMethods.GetProduct3DGObj(_roomProDto.gUID) != null)
        { 
            ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D have 3DGobj");
            myFenQuBF3DGameObj = ShareMethods.GetProduct3DGObj(_roomProDto.gUID);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D new 3DGobj");
            // The template must carry a MeshFilter and a Renderer and have no children, because
            // RefreshPinHuaMesh reads both and returns early when the object has a child.
            myFenQuBF3DGameObj = (GameObject)Instantiate(GlobalObject.tijiaoxian);
            myFenQuBF3DGameObj.transform.localPosition = new Vector3(0,0, 0);
            FurnitureInfo3D _fn = myFenQuBF3DGameObj.AddComponent<FurnitureInfo3D>();
            string jItemPrice = _roomProDto.FlipStatus;//翻转属性
            _fn.myType = 0;
            _fn.myProGUID = _roomProDto.gUID;
            _fn.myProSort = proDto.proSort;
            _fn.furniture = myFenQuBF3DGameObj;
            _fn.dtoParms = proDto;
            _fn.isNewPinHua = true;
            // Registering in CHouse3D.FurnitureInfoList is what links this object to the product
            // for code that walks that list.
            CHouse3D.FurnitureInfoList.Add(_fn);
            // The "_3D" suffix is what the texture callbacks key on. Both callbacks look the DTO
            // up by obj.name, and setPinHuaTextureCallBack tests this suffix to tell a 3D object
            // from a 2D one.
            myFenQuBF3DGameObj.name = _roomProDto.gUID + "_3D";
            myFenQuBF3DGameObj.tag = "Furniture";
            myFenQuBF3DGameObj.transform.localScale = new Vector3(1, 1, 1);
            ChangeProduct.Instance.FurnitureMirrorImage(jItemPrice, myFenQuBF3DGameObj, true, false);
            myFenQuBF3DGameObj.transform.parent = GlobalObject.furniturePanel.transform;
            // Any colliders copied from the template are removed and a single MeshCollider is
            // added. RefreshPinHuaMesh rebuilds that collider once the real geometry exists.
            if (myFenQuBF3DGameObj.GetComponent<BoxCollider>() != null)
            {
                Destroy(myFenQuBF3DGameObj.GetComponent<BoxCollider>());
            }
            if (myFenQuBF3DGameObj.GetComponent<MeshCollider>() != null)
            {
                Destroy(myFenQuBF3DGameObj.GetComponent<MeshCollider>());
            }
            myFenQuBF3DGameObj.AddComponent<MeshCollider>();
            // createPinHuaTextureCallBack is passed as the completion handler, and it receives
            // this object and proDto. The mesh is built further down without waiting for the
            // texture.
            DownloadManage.downloadManage.downloadTestureAsset2(_roomProDto.ProductDtoTextureURL, 0, null, 0, createPinHuaTextureCallBack, myFenQuBF3DGameObj, proDto);
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(_roomProDto.RoomDtoGuid);
            RefulshBoDaXianLayer(roomDto);
            ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D new 3DGobj end");
            // The model load status is reported only in 3D mode, and only when a product record
            // was passed in.
            if (ShareMethods.is3D && proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        }

        // Corner points are half-extents around the local origin, so the mesh is centred on the
        // object's pivot. The width is already divided by furnitureScale, so the half width is 600
        // / furnitureScale / exceptNum / 2 for a width of 600.
        List<Vector2> cornerPoints = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0f, 0f), width / ShareMethods.exceptNum / 2, height / ShareMethods.exceptNum / 2);
        RefreshPinHuaMesh(myFenQuBF3DGameObj, cornerPoints, _roomProDto);
        myFenQuBF3DGameObj.transform.localPosition = new Vector3(xPos, 0.0f, zPos);
        // The angle is negated because the 2D widget rotates about z with +angle while the 3D
        // object yaws about y with -angle; setPinHuaAngle keeps the same convention.
        myFenQuBF3DGameObj.transform.localEulerAngles = new Vector3(0, -(float)_roomProDto.angle, 0);
        ShareMethods.shareMethods.AddLogStrMessage("createPinHuaGobjIn3D end");
        return myFenQuBF3DGameObj;
    }

    //创建瓷砖图片回调函数
    public void createPinHuaTextureCallBack(Texture2D tex, GameObject obj, Products proLocal, string downloadURL)
    {
        if (obj != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = tex;
        }
        // The DTO is found by the downloaded object's name, so the same texture can also be pushed
        // to the matching 2D widget.
        RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(obj.name);
        if (roomProDto != null)
        {
            GameObject gobj2d = ShareMethods.GetProductGObj(roomProDto.gUID);
            if (gobj2d != null && gobj2d.GetComponent<UITexture>() != null)
            {
                gobj2d.GetComponent<UITexture>().mainTexture = tex;
            }
        }
    }

    //被调用： setPinHuaSize
    public void setPinHuaSize(GameObject cObj, float width, float height)
    {
        // The DTO is keyed by the clicked object's name. The counterpart view is then fetched by
        // the DTO's gUID.
        RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject gObj3D = null;
        GameObject gObj2D = null;
        // In 3D mode cObj is the 3D object and the 2D widget is looked up. Otherwise the roles are
        // swapped, and either lookup may return null.
        if (ShareMethods.is3D)
        {
            gObj3D = cObj;
            gObj2D = ShareMethods.GetProductGObj(roomProDto.gUID);
        }
        else
        {
            gObj2D = cObj;
            gObj3D = ShareMethods.GetProduct3DGObj(roomProDto.gUID);
        }
        float w = width;
        float h = height;
        // The size is stored unscaled, in the same units as realSize is read at creation. The
        // third component is reset to "0".
        roomProDto.realSize = w + "_" + h + "_0";
        if(gObj3D != null)
        {
            float xPos = float.Parse(roomProDto.coordinate.Split('_')[0]) / ShareMethods.exceptNum;
            float zPos = float.Parse(roomProDto.coordinate.Split('_')[1]) / ShareMethods.exceptNum;
            // w and h are raw realSize values here, so they are divided by furnitureScale as well
            // as exceptNum. This gives the same half-extents that createPinHuaGobjIn3D computes.
            List<Vector2> cornerPoints = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0f, 0f), w / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2, h / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2);
            RefreshPinHuaMesh(gObj3D, cornerPoints, roomProDto);
        }
        if(gObj2D != null)
        {
            // The widget's pixel size is the plan size truncated to int, and the box collider is
            // set to match it so clicks cover the resized widget.
            gObj2D.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)(w / ShareMethods.furnitureScale);
            gObj2D.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)(h / ShareMethods.furnitureScale);
            gObj2D.GetComponent<BoxCollider>().size = new Vector3(w / ShareMethods.furnitureScale, h / ShareMethods.furnitureScale, 1);
        }
    }

    //被调用： setPinHuaPos
    public void setPinHuaPos(GameObject cObj, float moveX, float moveY)
    {
        RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject gObj3D = null;
        GameObject gObj2D = null;
        if (ShareMethods.is3D)
        {
            gObj3D = cObj;
            gObj2D = ShareMethods.GetProductGObj(roomProDto.gUID);
        }
        else
        {
            gObj2D = cObj;
            gObj3D = ShareMethods.GetProduct3DGObj(roomProDto.gUID);
        }
        // The new position comes from the 2D widget. If there is no 2D object, it comes from the
        // stored coordinate.
        float _textX = 0;
        float _textY = 0;
        if (gObj2D != null)
        {
            _textX = gObj2D.transform.localPosition.x + moveX;
            _textY = gObj2D.transform.localPosition.y + moveY;
            // The widget's z is forced to -6 on every move.
            gObj2D.transform.localPosition = new Vector3(_textX, _textY, -6);
        }
        else
        {
            _textX = float.Parse(roomProDto.coordinate.Split('_')[0]) + moveX;
            _textY = float.Parse(roomProDto.coordinate.Split('_')[1]) + moveY;
        }
        if (gObj3D != null)
        {
            // The 3D position is the plan position divided by exceptNum, and y is reset to 0.
            gObj3D.transform.localPosition = new Vector3(_textX / ShareMethods.exceptNum, 0, _textY / ShareMethods.exceptNum);
        }
        // The stored coordinate is always in 2D plan units.
        roomProDto.coordinate = _textX + "_" + _textY;
    }

    //被调用： setPinHuaAngle
    public void setPinHuaAngle(GameObject cObj, float angle)
    {
        RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(cObj.name);
        GameObject gObj3D = null;
        GameObject gObj2D = null;
        if (ShareMethods.is3D)
        {
            gObj3D = cObj;
            gObj2D = ShareMethods.GetProductGObj(roomProDto.gUID);
        }
        else
        {
            gObj2D = cObj;
            gObj3D = ShareMethods.GetProduct3DGObj(roomProDto.gUID);
        }
        if (gObj3D != null)
        {
            // Same sign convention as at creation: -angle as y yaw in 3D and +angle about z in 2D.
            // roomProDto.angle keeps the 2D value.
            gObj3D.transform.localEulerAngles = new Vector3(0, -angle, 0);
        }
        if (gObj2D != null)
        {
            gObj2D.transform.localEulerAngles = new Vector3(0, 0, angle);
        }
        roomProDto.angle = angle;
    }

    //被调用： setPinHuaTexture
    public void setPinHuaTexture(GameObject cObj,string cGuid,string cID)
    {
        RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(cObj.name);
        Products fenquProduct = CSencesController.Instance.fnGetProducts(roomProDto.productID);
        ProductPriceOptionDetails fqDetail = null;
        GameObject gObj3D = null;
        GameObject gObj2D = null;
        if (ShareMethods.is3D)
        {
            gObj3D = cObj;
            gObj2D = ShareMethods.GetProductGObj(roomProDto.gUID);
        }
        else
        {
            gObj2D = cObj;
            gObj3D = ShareMethods.GetProduct3DGObj(roomProDto.gUID);
        }
        
        // "0" marks an absent key. A GUID is preferred over an ID, and when both are "0" nothing
        // is looked up and nothing changes.
        if (cGuid != "0")
        {
            fqDetail = CSencesController.Instance.fnGetD3ProductPriceOptionDetail(null, cGuid);
        }
        else if (cID != "0")
        {
            fqDetail = CSencesController.Instance.fnGetD3ProductPriceOptionDetail(cID, null);
        }
        if (fqDetail != null)
        {
            roomProDto.ProductDtoTextureURL = fqDetail.ImageU3DUrl;
            // Both keys are stored as passed, including a "0", together with the new texture URL.
            roomProDto.PriceOptionalDetailGUID = cGuid;
            roomProDto.PriceOptionDetailID = cID;
            // Only one download is started, targeting the 3D object when it exists.
            // setPinHuaTextureCallBack then finds the other view from that object's name.
            if (gObj3D != null)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(fqDetail.ImageU3DUrl, 0, null, 0, setPinHuaTextureCallBack, gObj3D, fenquProduct);
            }
            else if (gObj2D != null)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(fqDetail.ImageU3DUrl, 0, null, 0, setPinHuaTextureCallBack, gObj2D, fenquProduct);
            }
        }
    }

    //修改相关属性的回调函数
    public void setPinHuaTextureCallBack(Texture2D tex, GameObject obj, Products proLocal, string downloadURL)
    {
        GameObject gObj3D = null;
        GameObject gObj2D = null;
        // In 3D mode obj is the 3D object. In 2D mode a name ending in "_3D" still marks the 3D
        // object, and any other name is the 2D widget, whose name is used to find the 3D object.
        if (ShareMethods.is3D)
        {
            gObj3D = obj;
            gObj2D = ShareMethods.GetProductGObj(obj.name);
        }
        else if (obj.name.EndsWith("_3D"))
        {
            gObj3D = obj;
            RoomProductDto roomProDto = ShareMethods.GetProductDataByGUID(obj.name);
            if (roomProDto != null)
            {
                gObj2D = ShareMethods.GetProductGObj(roomProDto.gUID);
            }
        }
        else
        {
            gObj2D = obj;
            gObj3D = ShareMethods.GetProduct3DGObj(obj.name);
        }
        if(gObj3D != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = tex;
        }
        if(gObj2D != null)
        {
            // The 2D widget shows the same downloaded texture as the 3D mesh.
            gObj2D.GetComponent<UITexture>().mainTexture = tex;
        }
    }

    //更新瓷砖MeshFilter的方法
    public void RefreshPinHuaMesh(GameObject fenquObj, List<Vector2> cornerPoints, RoomProductDto cProductDto)
    {
        // Fewer than three corners cannot form a polygon, so the mesh is left unchanged.
        if (cornerPoints.Count < 3)
        {
            return;
        }
        // Objects with child objects are not rebuilt here.
        if (fenquObj.transform.childCount > 0)
        {
            return;
        }
        MeshFilter meshFilter = (MeshFilter)fenquObj.GetComponent(typeof(MeshFilter));
        Mesh mesh = meshFilter.mesh;
        // Triangles are cleared before vertices are replaced. Otherwise, if the new vertex array
        // is shorter, the old triangle indices would point past its end when the vertices are
        // assigned.
        mesh.triangles = new int[0];
        mesh.vertices = new Vector3[0];
        Vector2[] points2d = new Vector2[cornerPoints.Count];
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 point = cornerPoints[i];
            points2d[i] = new Vector2(point.x, point.y);
        }
        // The triangle indices refer to positions in points2d, which is why vertices are built in
        // the same order.
        int[] triangles = TriangleSubdivision.TriangulatePolygon(points2d);////多边形三角剖分;
        // 把Vector2类型的数组转换为Vector3类型的数组;
        Vector3[] vertices = new Vector3[points2d.Length];
        for (int i = 0; i < points2d.Length; i++)
        {
            Vector2 currentV = points2d[i];
            // Each vertex sits 0.002 above the floor plus marginFloor divided by exceptNum twice.
            // The 0.002 lifts the inlay clear of the floor surface.
            vertices[i] = new Vector3(currentV.x, 0.002f + (float)cProductDto.marginFloor / ShareMethods.exceptNum / ShareMethods.exceptNum, currentV.y);
        }
        //给mesh分配属性;
        mesh.vertices = vertices;
        mesh.triangles = triangles;

        #region UV坐标 分为四种状态
        float minX = cornerPoints[0].x; float minY = cornerPoints[0].y; float maxX = cornerPoints[0].x; float maxY = cornerPoints[0].y;
        foreach (Vector2 v in cornerPoints)
        {
            if (v.x < minX)
            {
                minX = v.x;//0左点
            }
            if (v.y > minY)
            {
                minY = v.y;//1下
            }
            if (v.x > maxX)
            {
                maxX = v.x;//2右点
            }
            if (v.y < maxY)
            {
                maxY = v.y;//3上
            }
        }

        // UVs are the vertices' x and z, shifted so the smallest x and z become 0. Corners from
        // (-1,-0.5) to (1,0.5) give UVs from (0,0) to (2,1), so the UV span equals the mesh size
        // in local units.
        Vector2[] strips = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            strips[i] = new Vector2(vertices[i].x, vertices[i].z);
        }
        //求 strips数组 最小的x，与y值
        float minXValue = strips[0].x; float minYValue = strips[0].y;
        float maxYValue = strips[0].x; float maxXValue = strips[0].y;
        foreach (Vector2 v in strips)
        {
            if (v.x < minXValue)
            {
                minXValue = v.x;
            }
            if (v.y < minYValue)
            {
                minYValue = v.y;
            }
        }
        //减各自的值，猎取新坐标
        for (int i = 0; i < strips.Length; i++)
        {
            strips[i] = new Vector2(strips[i].x - minXValue, strips[i].y - minYValue);
        }
        //分配mesh新属性
        mesh.uv = strips;
        #endregion


        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        // The MeshCollider is rebuilt only if one is present, so that it is generated from the new
        // geometry.
        if (fenquObj.GetComponent<MeshCollider>() != null)
        {
            Destroy(fenquObj.GetComponent<MeshCollider>());
            fenquObj.AddComponent<MeshCollider>();
        }

        float xx = float.Parse(cProductDto.realSize.Split('_')[0]);
        float yy = float.Parse(cProductDto.realSize.Split('_')[1]);
        // The tiling is 1000 divided by the stored size, so a realSize of "500_250_0" gives a
        // scale of (2, 4). This scale multiplies the UVs computed above.
        fenquObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1000 / xx, 1000 / yy);
    }

    /// <summary>
    /// For a product with a wallGUID longer than five characters, this resolves its wall, records
    /// its offset along the wall and faces it away from the wall. Other products only have their
    /// first child's yaw set from the stored angle.
    /// </summary>
    public void Set3DGObjPointAndRotation(Products proDto,RoomProductDto _roomProDto, GameObject _3DGObj,bool isCreateFromData)
    {
        if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
        {
            RoomWallDto rwallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
            //如果没有找到则要重新找一个墙面赋值
            if(rwallDto == null) {

                //查询能放下瓷砖的墙面
                RoomDto roomObj = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if(roomObj != null) {
                    // The starting distance of 100000 means a wall is chosen only if its distance
                    // is below that value.
                    float pianyilength = 100000f;
                    foreach(string wallGuid in roomObj.WallGUIDList) {
                        RoomWallDto tmpWall = ShareMethods.GetWallDataByGUID(wallGuid);
                        RoomPointDto _begin = null;
                        RoomPointDto _end = null;
                        ShareMethods.GetWallBeginAndEndPoint(tmpWall,out _begin,out _end);
                        // Local x and z are multiplied by exceptNum to return to plan units, the
                        // units that wall points use.
                        Vector2 pos_3dobj = new Vector2(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum,_3DGObj.transform.localPosition.z * ShareMethods.exceptNum);
                        if(_begin != null) { 
                            bool result2;
                            // result2 tells whether a perpendicular intersection was found. Walls
                            // without one are skipped.
                            Vector2 peidiang2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)_begin.x,(float)_begin.y),new Vector2((float)_end.x,(float)_end.y),pos_3dobj,out result2);
                           if(result2)
                            {
                                float pianyivalue = Vector2.Distance(pos_3dobj,peidiang2);
                                if(pianyivalue < pianyilength) {
                                    pianyilength = pianyivalue;
                                    rwallDto = tmpWall;
                                    _roomProDto.wallGUID = tmpWall.gUID;
                                }
                            } 
                        }
                    }
                }   
            }
            RoomPointDto wallBegin = null;
            RoomPointDto wallEnd = null;
            if(rwallDto != null) {
                ShareMethods.GetWallBeginAndEndPoint(rwallDto,out wallBegin,out wallEnd);
                Vector2 pos_3dobj = new Vector2(_3DGObj.transform.localPosition.x * ShareMethods.exceptNum,_3DGObj.transform.localPosition.z * ShareMethods.exceptNum);
                if(wallBegin != null){
                    // marginLeft is the plan distance from the wall's begin point to the object.
                    _roomProDto.marginLeft = Vector2.Distance(new Vector2((float)wallBegin.x,(float)wallBegin.y),pos_3dobj);
                }
            }
            //瓷砖到墙面在y轴上的距离
            float pinHuaToWallYDistance = 0f;
            // The offset from the wall depends on the product sort. Several sorts use half the
            // model's Weight, scaled down, and doors and windows get a negative offset. Sorts not
            // listed keep 0.
            switch(proDto.proSort) {
                case ProduceSortList.defaultZaoXinQiang:
                    pinHuaToWallYDistance = (float)proDto.ModelList[0].Weight / ShareMethods.exceptNum / 10 / 2;
                break;
                case ProduceSortList.default3DWallParentID:
                case ProduceSortList.defaultShiGaoXian:
                    pinHuaToWallYDistance = 0f;
                break;
                case ProduceSortList.defaultChuangLianID:
                     pinHuaToWallYDistance = (float)proDto.ModelList[0].Weight / ShareMethods.exceptNum / 10 / 2;
                     if (!isCreateFromData)
                     {
                         // A newly placed curtain is raised so that its model height ends at the
                         // house height. The height is also stored as marginFloor, converted back
                         // to plan units.
                         float _posMoveY = (float)(ShareMethods.currentProgramData.houseHeight - ( proDto.ModelList[0].Height / ShareMethods.exceptNum) / 10);
                         _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, _posMoveY, _3DGObj.transform.localPosition.z);
                         _roomProDto.marginFloor = _posMoveY * ShareMethods.exceptNum;
                     }
                break;
                case ProduceSortList.defaultJiaYing:
                    pinHuaToWallYDistance = 0.01f;
                break;
                case ProduceSortList.defultYangTai:
                    pinHuaToWallYDistance = 0.01f;
                break;
                case ProduceSortList.defaultMenID:
                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultLuoDiChuangID:
                    pinHuaToWallYDistance = -(float)proDto.ModelList[0].Weight / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2;
                break;
            }
            RoomWallDto _rdto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);//寻找墙面的2d对象
            GameObject gmObj_wall = ShareMethods.getWallObjectByGUID(_roomProDto.wallGUID);
            // Without a resolved wall the object keeps its current rotation. marginLeft may
            // already have been updated above.
            if (_rdto == null)
            {//墙面为空，返回
                return;
            }
            GameObject wallSubObj_wall_a = ShareMethods.GetSubGameObjectBySubName(gmObj_wall, "wallmesh_a");
            RoomDto rmDto_wall_a = ShareMethods.GetWallMeshInRoom(_rdto, wallSubObj_wall_a);
            bool wallIsSel = false;
            if (rmDto_wall_a != null && ShareMethods.currentClickRoomGUID.Contains(rmDto_wall_a.gUID))
            {
                wallIsSel = true;
            }
            RoomPointDto beginPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(_rdto, out beginPoint, out endPoint);
            if (beginPoint != null && endPoint != null)
            {
                Vector2 vbegin = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                Vector2 vend = new Vector2((float)endPoint.x, (float)endPoint.y);
                if (!wallIsSel)
                {
                    // The yaw is the negated angle of the wall line. After rotating, Translate
                    // moves along the object's own forward axis by the sort offset plus 0.001, so
                    // the object sits just off the wall's face.
                    float yroAngle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(vbegin, vend);
                    _3DGObj.transform.localEulerAngles = new Vector3(0, yroAngle, 0);
                    _3DGObj.transform.Translate(Vector3.forward * pinHuaToWallYDistance);
                    _3DGObj.transform.Translate(Vector3.forward * 0.001f);
                    _roomProDto.angle = yroAngle;
                }
                else
                {
                    float yroAngle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(vbegin, vend);
                    _3DGObj.transform.localEulerAngles = new Vector3(0, yroAngle, 0); //旋转
                    _3DGObj.transform.Translate(Vector3.forward * pinHuaToWallYDistance);
                    _3DGObj.transform.Translate(Vector3.forward * 0.001f);
                    _roomProDto.angle = yroAngle;
                }
            }
        }else if (_roomProDto.categoryID == 7333){
            // Category 7333 rotates its first child to +angle, while the branch below uses -angle
            // + 180. Only the yaw is replaced and x and z are kept.
            _3DGObj.transform.GetChild(0).rotation = Quaternion.Euler(_3DGObj.transform.GetChild(0).rotation.eulerAngles.x,(float)_roomProDto.angle,_3DGObj.transform.GetChild(0).rotation.eulerAngles.z);
        }

        else
        {
            _3DGObj.transform.GetChild(0).rotation = Quaternion.Euler(_3DGObj.transform.GetChild(0).rotation.eulerAngles.x, 
                                                                        -(float)_roomProDto.angle + 180, 
                                                                        _3DGObj.transform.GetChild(0).rotation.eulerAngles.z);
        }
    }

    //查询并实时更正造型墙的长宽高
    public void SetMyZaoXingQiangSize(RoomProductDto _roomProDto,GameObject _3DGObj)
    {
        //如果找不到墙面，则销毁此对象
        #region 查询墙面对应的3D墙面Mesh，如果不匹配的话则寻找相应的对象
        if (_3DGObj == null)
        {
            return;
        }
        RoomWallDto rwDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
        // A product whose wall has gone is marked deleted and its object destroyed.
        if (rwDto == null)
        {
            _roomProDto.DeleteStatus = 1;
            Destroy(_3DGObj);
            return;
        }
        //修改宽高
        GameObject wallObj = ShareMethods.getWallObjectByGUID(_roomProDto.wallGUID);
        GameObject matWall = ShareMethods.GetSubGameObjectBySubName(wallObj, "wallmesh_a");
        GameObject threeDWall = ShareMethods.GetSubGameObjectBySubName(wallObj, "wallmesh_b");
        RoomDto rmDto_matWall = ShareMethods.GetWallMeshInRoom(rwDto, matWall);
        RoomDto rmDto_threeDWall = ShareMethods.GetWallMeshInRoom(rwDto, threeDWall);
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(rwDto, out beginPoint, out endPoint);
        if (beginPoint == null || endPoint == null)
        {
            return;
        }
        #endregion
        // The wall length is measured in plan units between the wall's begin and end points.
        float matWallLengthxx = Vector2.Distance(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y));
        string[] _oldSizeArr = _roomProDto.originalSize.Split('_');
        string[] _realSizeArr = _roomProDto.realSize.Split('_');
        float _width = float.Parse(_realSizeArr[0]);
        float _height =float.Parse(_realSizeArr[1]);
        float _highfrom = float.Parse(_realSizeArr[2]);
        GameObject pinHuaCover = null;
        // The "wallmesh_a" sub-mesh is used when it belongs to the product's room. Otherwise the
        // "wallmesh_b" sub-mesh is used.
        if (rmDto_matWall != null && rmDto_matWall.gUID == _roomProDto.RoomDtoGuid)
        { //实体墙
            pinHuaCover = matWall;
        }
        else
        { //非实体墙
            pinHuaCover = threeDWall;
        }
        // When the wall, converted to product units, is shorter than the stored width, the width
        // is clamped to the wall length. The object is then re-centred on the cover mesh.
        if (matWallLengthxx * ShareMethods.furnitureScale < float.Parse(_realSizeArr[0]) && pinHuaCover != null)
        {
            _width = matWallLengthxx * ShareMethods.furnitureScale;//缩小造型墙总长度
            #region 造型隔板的位置变更-先定位再做旋转
            MeshFilter _meFilter = pinHuaCover.GetComponent<MeshFilter>();
            if (_meFilter != null)
            {
                // The object is placed at the midpoint of mesh vertices 3 and 2, then pushed
                // forward by half its depth plus 0.01. This requires the cover mesh to have at
                // least four vertices.
                Vector3 pp1 = _meFilter.mesh.vertices[3]; //点3
                Vector3 pp2 = _meFilter.mesh.vertices[2]; //点2
                Vector3 p3 = Vector3.MoveTowards(pp1, pp2, Vector3.Distance(pp1, pp2) / 2);                    
                _3DGObj.transform.position = p3;//定位
                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * (_height / ShareMethods.exceptNum / ShareMethods.furnitureScale / 2 + 0.01f));//当前中心点+世界坐标值+挡板1/2    
            }
            #endregion
        }
        // The height from the floor is clamped to the house height, converted to product units the
        // same way.
        if(ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale < _highfrom)
        {
            _highfrom = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;//缩小井顶造型高度
        }
        // Each axis scale is the current size over the original size: index 0 for x, index 2
        // (height from floor) for y and index 1 for z. With an original width of 1000 and a
        // clamped width of 800, zoomX is 0.8.
        float zoomX = _width / float.Parse(_oldSizeArr[0]);
        float zoomY = _highfrom / float.Parse(_oldSizeArr[2]);//重新按比例计算高度
        float zoomZ = _height / float.Parse(_oldSizeArr[1]);
        //.////这就开始重置对象的受缩放
        _3DGObj.transform.localScale = new Vector3(zoomX,zoomY,zoomZ);
        Products _BProduct = CSencesController.Instance.fnGetProducts(_roomProDto.productID);
        float _parentYPosZaori = 0;  //造型墙距离墙面的偏移量
        if(_BProduct != null)
        {
            _parentYPosZaori = (float)_BProduct.ModelList[0].Weight / ShareMethods.exceptNum / 10 / 2;
        }
        _3DGObj.transform.Translate(Vector3.back * _parentYPosZaori);
        // realSize is saved as "width_height_highfrom" with the clamped values, the same order it
        // was parsed from above.
        _roomProDto.realSize = _width + "_" + _height + "_" + _highfrom;
        _3DGObj.transform.Translate(Vector3.forward * _parentYPosZaori);
    }
}
