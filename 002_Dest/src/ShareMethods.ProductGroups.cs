/*
 * Manages product groups in two forms: data records in currentProgramData.groupProductList, and
 * empty GameObject nodes that hold the grouped products. In the 2D plan the nodes sit under
 * GlobalObject.houseAnchor, and in the 3D scene under GlobalObject.furniturePanel. Each node is
 * named with its group GUID and registered in allGroupParentNodesIn2D or allGroupParentNodesIn3D,
 * and every node lookup scans those lists by name, so a node must be registered before children
 * can be attached to it. Nesting is kept in each record's ParentGUID, Level and underscore-joined
 * key, which the subgroup and product queries match by substring. Coordinates travel as "x_y" or
 * "x_y_z" strings: 2D uses them directly, while 3D divides them by exceptNum and maps 2D y onto 3D
 * z. The file also keeps surround-arrangement records in proAroundList, toggles plan points and
 * the combine button, flags layout writes and buffers log lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public partial class ShareMethods : MonoBehaviour
{
    #region 2D产品组操作
    /// <summary>
    /// 主动拼接组时，要新加组节点
    /// </summary>
    /// <param name="newGroup">新建立的组</param>
    /// <param name="selectGroup">选中的组数组</param>
    /// <param name="coordinate">组节点的坐标</param>
    /// <returns></returns>
    public GameObject addGroupParentNodeIn2D(HouseGroupProduct newGroup, List<HouseGroupProduct> selectGroup, string coordinate)
    {
        //逻辑：
        //1形成新组的UI对象，放到HouseAnchor里,位置要等于在房间里nodePoint的位置
        //2将产品node放到这个组里
        //3将子组UI放到新组里，坐标为原坐标

        GameObject newGroupObj = new GameObject();
        newGroupObj.transform.parent = GlobalObject.houseAnchor.transform;
        // Only the first two underscore-separated parts of coordinate are read; for "120_45" the
        // node is first placed at world position (120, 45, 0).
        float x = float.Parse(coordinate.Split('_')[0]);
        float y = float.Parse(coordinate.Split('_')[1]);
        newGroupObj.transform.position = new Vector3(x, y, 0);
        // After parenting, local x and y are whatever the world position works out to under
        // houseAnchor, and local z is forced to -6.
        newGroupObj.transform.localPosition = new Vector3(newGroupObj.transform.localPosition.x, newGroupObj.transform.localPosition.y, -6);
        newGroupObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        newGroupObj.transform.localScale = new Vector3(1, 1, 1);
        newGroupObj.name = newGroup.GUID;
        // The stored coordinate is therefore local to houseAnchor, in the form "lx_ly_-6", not the
        // value that was passed in.
        newGroup.coordinate=newGroupObj.transform.localPosition.x+"_"+newGroupObj.transform.localPosition.y+"_"+newGroupObj.transform.localPosition.z;
        //2
        List<string> subProducts = GetGroupSubProduct(newGroup);//指定组中的产品列表
        // Each product object is moved into the new node. Setting transform.parent keeps its world
        // position, so its record's coordinate is rewritten as the new local position relative to
        // the group node. Products with no scene object are skipped.
        if (subProducts != null && subProducts.Count > 0)
        {
            for (int i = 0; i < subProducts.Count; i++)
            {
                GameObject tempProductObj = GetProductGObj(subProducts[i]);
                RoomProductDto tempProductData = GetProductDataByGUID(subProducts[i]);
                if (tempProductObj != null)
                {
                    tempProductObj.transform.parent = newGroupObj.transform;
                    tempProductData.coordinate = tempProductObj.transform.localPosition.x + "_" + tempProductObj.transform.localPosition.y + "_" + tempProductObj.transform.localPosition.z;
                }
            }
        }
        // Selected subgroups move the same way: each node keeps its place on screen, and its
        // record stores its position relative to the new node.
        if (selectGroup != null && selectGroup.Count > 0)
        {
            for (int i = 0; i < selectGroup.Count; i++)
            {
                //3
                GameObject tempGroupObj = getGroupNodeObjIn2D(selectGroup[i].GUID);
                // Each selected group must already have a registered 2D node and a record carrying
                // the same GUID.
                HouseGroupProduct tempGroupData = GetHouseGroupProductByGUID(selectGroup[i].GUID);
                tempGroupObj.transform.parent = newGroupObj.transform;
                tempGroupData.coordinate = tempGroupObj.transform.localPosition.x + "_" + tempGroupObj.transform.localPosition.y + "_" + tempGroupObj.transform.localPosition.z;
            }
        }
        // Registering the node is what lets getGroupNodeObjIn2D find it later by its GUID name.
        allGroupParentNodesIn2D.Add(newGroupObj);
        return newGroupObj;
    }
    /// <summary>
    /// Returns the registered 2D node for the group if there is one. Otherwise it builds the node
    /// under houseAnchor from the stored coordinate, angle and flip status. A null group yields
    /// null.
    /// </summary>
    public GameObject addGroupParentObjIn2D(HouseGroupProduct newGroup)
    {
        //逻辑：
        //1形成新组的UI对象，放到HouseAnchor里,位置要等于在房间里nodePoint的位置

        GameObject newGroupObj = null;
        if (newGroup != null)
        {
            if (getGroupNodeObjIn2D(newGroup.GUID) == null)
            {
                newGroupObj = new GameObject();
                newGroupObj.transform.parent = GlobalObject.houseAnchor.transform;

                string tempCoordinate = newGroup.coordinate;
                float x = float.Parse(tempCoordinate.Split('_')[0]);
                float y = float.Parse(tempCoordinate.Split('_')[1]);
                // A third coordinate part overrides the default depth of -6: "10_20" gives (10,
                // 20, -6) and "10_20_-3" gives (10, 20, -3).
                float z = -6;
                if (tempCoordinate.Split('_').Length == 3 && tempCoordinate.Split('_')[2] != null && tempCoordinate.Split('_')[2] != string.Empty)
                {
                    z = float.Parse(tempCoordinate.Split('_')[2]);
                }
                newGroupObj.transform.localPosition = new Vector3(x,y,z);
                // Rotation is about z only, using the group's angel value in degrees.
                newGroupObj.transform.localEulerAngles = new Vector3(0, 0, (float)newGroup.angel);

                //翻转
                int cScalex = 1;
                // FlipStatus is read as two characters, the first for x and the second for y, with
                // "1" meaning mirrored; "10" gives scale (-1, 1, 1). Any other value, "00"
                // included, keeps (1, 1, 1).
                int cScaley = 1;
                if (newGroup.FlipStatus == "01")
                {
                    cScalex = 1; cScaley = -1;

                }
                else if (newGroup.FlipStatus == "00")
                {
                    cScalex = 1; cScaley = 1;
                }
                else if (newGroup.FlipStatus == "11")
                {
                    cScalex = -1; cScaley = -1;
                }
                else if (newGroup.FlipStatus == "10")
                {
                    cScalex = -1; cScaley = 1;
                }
                newGroupObj.name = newGroup.GUID;
                newGroupObj.transform.localScale = new Vector3(cScalex, cScaley, 1);
                allGroupParentNodesIn2D.Add(newGroupObj);
            }
            else//存在了直接从allGroupParentNodesIn2D里取，不用重新建立
            {
                newGroupObj=getGroupNodeObjIn2D(newGroup.GUID);
            }
           
        }
        
        return newGroupObj;
    }

    /// <summary>
    /// The 3D counterpart of addGroupParentObjIn2D: it reuses a registered node or creates one
    /// under furniturePanel. Only position and rotation come from the record; scale stays (1, 1, 1)
    /// and flip status is not applied here.
    /// </summary>
    public GameObject addGroupParentNodeIn3D(HouseGroupProduct newGroup)
    {
        GameObject newGroupObj = null;

        if (getGroupNodeObjIn3D(newGroup.GUID) == null)
        {
            newGroupObj = new GameObject();
            newGroupObj.transform.parent = GlobalObject.furniturePanel.transform;

            string tempCoordinate = newGroup.coordinate;
            float x = float.Parse(tempCoordinate.Split('_')[0]);
            float y = float.Parse(tempCoordinate.Split('_')[1]);
            // The 2D coordinate "300_150" becomes local (300/exceptNum, 0, 150/exceptNum), and the
            // 2D angle is applied negated around the Y axis.
            newGroupObj.transform.localPosition = new Vector3(x / exceptNum, 0, y / exceptNum);
            newGroupObj.transform.localEulerAngles = new Vector3(0, -(float)newGroup.angel, 0);
            newGroupObj.transform.localScale = new Vector3(1, 1, 1);
            newGroupObj.name = newGroup.GUID;
            allGroupParentNodesIn3D.Add(newGroupObj);
        }
        else
        {
            newGroupObj = getGroupNodeObjIn3D(newGroup.GUID);
        }
        return newGroupObj;
    }

    /// <summary>
    /// Linear scan by name. Entries that are null are skipped, and Unity also treats destroyed
    /// objects as null. If several nodes share the GUID, the last one in the list wins. Returns
    /// null when the list is null or empty.
    /// </summary>
    public GameObject getGroupNodeObjIn2D(string cGUID)
    {
        GameObject retObj = null;
        if (allGroupParentNodesIn2D != null && allGroupParentNodesIn2D.Count > 0)
        {
            for (int i = 0; i < allGroupParentNodesIn2D.Count; i++)
            {
                if (allGroupParentNodesIn2D[i] != null && allGroupParentNodesIn2D[i].name == cGUID)
                {
                    retObj = allGroupParentNodesIn2D[i];
                }
            }
        }
        return retObj;
    }
    /// <summary>
    /// Same scan over allGroupParentNodesIn3D, returning the last match or null; the list itself
    /// must be non-null.
    /// </summary>
    public GameObject getGroupNodeObjIn3D(string cGUID)
    {
        GameObject retObj = null;
        for (int i = 0; i < allGroupParentNodesIn3D.Count; i++)
        {
            if (allGroupParentNodesIn3D[i] != null && allGroupParentNodesIn3D[i].name == cGUID)
            {
                retObj = allGroupParentNodesIn3D[i];
            }
        }
        return retObj;
    }
    /// <summary>
    /// 改变指定组和子组的level值和key值
    /// </summary>
    /// <param name="groupObj">要移动的,可能为主动要移动的组或者主动要移动的子组。</param>
    /// <param name="addKey">目标组的key值，如果为空，则移到最外层的组里。</param>
    public void ChangeGroupAllSubKeyAndLevel(HouseGroupProduct groupObj, string addKey)
    {
        if(groupObj==null)
        {   
            return;
        }

        // A non-null addKey nests the group under that group, with Level +1 and the key prefixed.
        // A null addKey lifts it out one level, with Level -1. On removal the group's own key and
        // ParentGUID stay as they are.
        int addOrMoveType = 1;//添加为1，移除为-1
        if (addKey != null)
        {
            addOrMoveType = 1;
        }
        else
        {
            addOrMoveType = -1;
        }

        //移动分组自身level和key
        groupObj.Level += addOrMoveType;
        if (addOrMoveType == 1)
        {
            groupObj.ParentGUID = addKey;
            // The target GUID is prepended with an underscore: key "_X" under addKey "A" becomes
            // "_A_X".
            groupObj.key = "_" + addKey + groupObj.key;
        }
        //子组的level和key变动
        foreach (HouseGroupProduct item in currentProgramData.groupProductList)
        {
            // Descendants are found by a substring match of this group's GUID in their key. They
            // get the same Level shift and, when adding, the same prefix, so the whole subtree
            // moves together.
            if (item.key.Contains(groupObj.GUID) && item.GUID != groupObj.GUID)
            {
                item.Level += addOrMoveType;
                if (addOrMoveType == 1)
                {
                    item.key = "_" + addKey + item.key;
                }
                else //添加分组时，做了移组为同级组，要考虑到父级主组为空
                {
                    // Only direct children are relinked, to this group's own parent. Deeper
                    // descendants keep their ParentGUID and only drop this group's segment from the key.
                    if (item.ParentGUID == groupObj.GUID)
                    {
                        item.ParentGUID = groupObj.ParentGUID;
                    }
                    // Cuts this group's segment out of the descendant key: removing G from
                    // "_A_G_C" gives "_A_C".
                    item.key = item.key.Replace("_" + groupObj.GUID, string.Empty);
                }
            }
        }
    }
    /// <summary>
    /// 通过产品GUID,找到其房间中组对象的GUID与共有数据
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public HouseGroupProduct GetHouseGroupProductByGUID(string guid)
    {
        // Returns the first record with exactly this GUID, deleted or not, or null when none
        // matches.
        HouseGroupProduct temp = null;
        foreach (var item in currentProgramData.groupProductList)
        {
            if (item.GUID == guid)
            {
                temp = item;
                break;
            }
        }
        return temp;
    }
    /// <summary>
    /// Lifting the subtree first (null key) shortens every descendant's key and Level, and
    /// reattaches direct children to this group's parent, before the group is flagged deleted. The
    /// record itself stays in the list.
    /// </summary>
    public void deleteGroup(HouseGroupProduct groupObj)
    {
        if (groupObj == null) { return; }
        ChangeGroupAllSubKeyAndLevel(groupObj, null);
        groupObj.DeleteStatus = 1;
        foreach (HouseProAround item1 in currentProgramData.proAroundList)
        {
            if (item1.DeleteStatus == 1) { continue; }
            // Records are matched by equality of the whole product-list string, so SubProGUIDs
            // must equal Products in the same order. At most one undeleted surround record is
            // flagged.
            if (groupObj.Products == item1.SubProGUIDs)
            {
                item1.DeleteStatus = 1;
                break;
            }
        }
    }
    //获取指定组下,所有下级组下的所有子产品GUID
    public List<string> GetGroupAllSubProduct(HouseGroupProduct groupObj)
    {
        // Collects the group's own product GUIDs, then those of every record whose key contains
        // this GUID and whose Level is higher. The result has no duplicates and keeps first-seen
        // order. Deleted records are not filtered out.
        List<string> mydict = new List<string>();
        if (groupObj.Products != null && groupObj.Products.Split(',').Length > 0)
        {
            string[] temp = groupObj.Products.Split(',');
            foreach (string itemtemp in temp)
            {
                if (!mydict.Contains(itemtemp))
                {
                    mydict.Add(itemtemp);
                }
            }
        }
        foreach (var item in currentProgramData.groupProductList)
        {
            if (item.key.Contains(groupObj.GUID) && item.GUID != groupObj.GUID && item.Level > groupObj.Level)
            {
                if (item.Products != null && item.Products.Split(',').Length > 0)
                {
                    string[] temp = item.Products.Split(',');
                    foreach (string itemtemp in temp)
                    {
                        // Empty entries from descendants, such as the middle one in "a,,b", are
                        // skipped, while the group's own list keeps them.
                        if (itemtemp != null && itemtemp != string.Empty)
                        {
                            if (!mydict.Contains(itemtemp))
                            {
                                mydict.Add(itemtemp);
                            }
                        }
                    }
                }
            }
        }
        return mydict;
    }
    //获取指定组自身的子产品GUID
    public List<string> GetGroupSubProduct(HouseGroupProduct groupObj)
    {
        // Only the group's own comma-separated Products, de-duplicated: "a,,a" gives ["a", ""]. A
        // null Products gives an empty list.
        List<string> mydict = new List<string>();
        if (groupObj.Products != null && groupObj.Products.Split(',').Length > 0)
        {
            string[] temp = groupObj.Products.Split(',');
            foreach (string itemtemp in temp)
            {
                if (!mydict.Contains(itemtemp))
                {
                    mydict.Add(itemtemp);
                }
            }
        }
        return mydict;
    }
    //获取指定的组及其下面所有的子组
    public List<HouseGroupProduct> GetGroupSubGroups(HouseGroupProduct group)
    {
        // Takes every undeleted record whose key contains the GUID. The group itself is included
        // only if its own key contains its GUID.
        List<HouseGroupProduct> mydict = new List<HouseGroupProduct>();
        foreach (var item in currentProgramData.groupProductList)
        {
            if (item.DeleteStatus == 0 && item.key.Contains(group.GUID))
            {
                mydict.Add(item);
            }
        }

        int j = 0;
        // Selection sort by ascending Level, so lower levels come first; levels [3, 1, 2] end as
        // [1, 2, 3]. The sort is not stable, so groups with equal levels may change order.
        for (int i = 0; i < mydict.Count - 1; i++)
        {
            j = i;
            for (int x = i + 1; x < mydict.Count; x++)
            {
                if (mydict[x].Level < mydict[j].Level)
                {
                    j = x;
                }
            }

            HouseGroupProduct temp = mydict[j];
            mydict[j] = mydict[i];
            mydict[i] = temp;
        }
        return mydict;
    }
    //获取指定产品在哪个组.根组为空，返回自己
    /// <summary>
    /// 获取指定产品在哪个组
    /// </summary>
    /// <param name="objGUID">产品GUID(有时候带后缀3D,4D)</param>
    public void GetProductInGroupAndLevel1Group(string objGUID, out HouseGroupProduct groupData, out HouseGroupProduct level1Group)
    {
        // Both outputs stay null when no undeleted group lists the product.
        groupData = null;
        level1Group = null;
        string newobjGUID = objGUID;
        // Only an ID containing "_3D" is trimmed, to the text before its first underscore:
        // "abc_3D" becomes "abc".
        if (objGUID.Contains("_3D"))
        {
            newobjGUID = objGUID.Split('_')[0];
        }
        foreach (var item in currentProgramData.groupProductList)
        {
            if (item.DeleteStatus == 1) { continue; }
            // Products is tested with a substring match, and the first undeleted record in list
            // order wins.
            if (item.Products != null && item.Products != string.Empty && item.Products.Contains(newobjGUID))
            {
                groupData = item;
                // A key of exactly "_" makes the group its own top-level group. Otherwise the
                // second underscore-separated segment names that group; "_A_B" splits to ["", "A",
                // "B"] and gives A.
                if (item.key == "_")
                {
                    level1Group = groupData;
                }
                else
                {
                    string[] mokuai = item.key.Split('_');
                    level1Group = GetHouseGroupProductByGUID(mokuai[1]);
                }
                break;
            }
        }
    }
    #endregion

    #region 右侧组产品展示
    /// <summary>
    /// 创建2D上用来移动整组的组以及子组(只创建被选中的组节点，节点下挂的子组）
    /// </summary>
    /// <param name="_newHouseGroup"></param>
    public GameObject create2DGroupByData(HouseGroupProduct _newHouseGroup)//即刚创建的组的GUID
    {
        shareMethods.AddLogStrMessage("create2DGroupByData begin _newHouseGroup = " + _newHouseGroup.GUID);
        GameObject retGObj = null;
        // The selected group's node is built directly under houseAnchor. Its descendants, ordered
        // by Level, are then created and reparented by createGroupAndSubGroupsNodeObjIn2D.
        GameObject newGroupObj = GlobalObject.houseAnchor;
        retGObj = create2DGroupObj(_newHouseGroup, newGroupObj);
        List<HouseGroupProduct> haveCreateSubObj = shareMethods.GetGroupSubGroups(_newHouseGroup);
        if (haveCreateSubObj != null && haveCreateSubObj.Count > 0)
        {
            createGroupAndSubGroupsNodeObjIn2D(haveCreateSubObj);
            // Those nodes already exist here, so create2DGroupObj takes its reuse branch for each
            // subgroup. It only creates product objects still missing, under the parent node found
            // by ParentGUID, or under houseAnchor when none is found.
            for (int i = 0; i < haveCreateSubObj.Count; i++)
            {
                if (haveCreateSubObj[i].GUID != _newHouseGroup.GUID)
                {
                    HouseGroupProduct tempData = shareMethods.GetHouseGroupProductByGUID(haveCreateSubObj[i].GUID);
                    Transform cParentNode = GlobalObject.houseAnchor.transform;
                    if (tempData.ParentGUID != null && shareMethods.getGroupNodeObjIn2D(tempData.ParentGUID) != null)
                    {
                        cParentNode = shareMethods.getGroupNodeObjIn2D(tempData.ParentGUID).transform;
                    }
                    create2DGroupObj(tempData, cParentNode.gameObject);
                }
            }
        }
        return retGObj;
    }
    /// <summary>
    /// 创建2D组（其下无组无子产品）
    /// </summary>
    /// <param name="_newHouseGroup"></param>
    /// <param name="parentNode"></param>
    public GameObject create2DGroupObj(HouseGroupProduct _newHouseGroup, GameObject parentNode)
    {
        GameObject retGObj = null;
        // On first creation, product objects are built and attached before the node's own
        // transform is set. Each product receives a local position from its stored coordinate, so
        // it ends up relative to the node either way. Products that already have a scene object
        // are left alone.
        if (getGroupNodeObjIn2D(_newHouseGroup.GUID) == null)
        {
            retGObj = new GameObject();
            string[] coordiante = _newHouseGroup.coordinate.Split('_');
            retGObj.transform.parent = parentNode.transform;
            if (_newHouseGroup.Products != null)
            {
                string[] from3ProductDtoGUIDS = _newHouseGroup.Products.Split(',');
                for (int i1 = 0; i1 < from3ProductDtoGUIDS.Length; i1++)
                {
                    RoomProductDto cProDto = GetProductDataByGUID(from3ProductDtoGUIDS[i1]);
                    if (cProDto != null)
                    {
                        if (GetProductGObj(cProDto.gUID) == null)
                        {
                            GameObject createProGObj2D = DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj2D(cProDto);
                            if (createProGObj2D != null)
                            {
                                createProGObj2D.transform.parent = retGObj.transform;
                                //坐标相加
                                string[] prodtoCoordiante = cProDto.coordinate.Split('_');
                                // Products sit at local z 0 inside the group node, which itself
                                // sits at local z -6.
                                createProGObj2D.transform.localPosition = new Vector3(float.Parse(prodtoCoordiante[0]), float.Parse(prodtoCoordiante[1]), 0);
                                createProGObj2D.transform.localScale = new Vector3(1, 1, 1);
                                createProGObj2D.transform.localEulerAngles = new Vector3(0, 0, (float)cProDto.angle);
                                //翻转
                                ChangeProduct.Instance.MirrorOverturn(cProDto.FlipStatus, createProGObj2D, false, false);
                                // Each new product is assigned to the group's room through the
                                // object's name.
                                CHouse2D.cHouse2D.SetProductInRoomByGUID(createProGObj2D.name, _newHouseGroup.RoomDtoGUID);
                            }
                        }
                    }
                }
            }

            // The group's stored coordinate is applied as local to parentNode; only its x and y
            // parts are read.
            retGObj.transform.localPosition = new Vector3(float.Parse(coordiante[0]), float.Parse(coordiante[1]), -6);
            retGObj.transform.localEulerAngles = new Vector3(0, 0, (float)_newHouseGroup.angel);
            retGObj.transform.localScale = new Vector3(1, 1, 1);
            //翻转
            ChangeProduct.Instance.MirrorOverturn(_newHouseGroup.FlipStatus, retGObj, false, true);//主任务要求产品名字要等于GUID
            retGObj.name = _newHouseGroup.GUID;
            shareMethods.allGroupParentNodesIn2D.Add(retGObj);
        }
        else
        {
            // Reuse branch: the node keeps its current transform, and only products still lacking
            // a scene object are created under it with the same placement.
            retGObj = getGroupNodeObjIn2D(_newHouseGroup.GUID);
            if (_newHouseGroup.Products != null)
            {
                string[] from3ProductDtoGUIDS = _newHouseGroup.Products.Split(',');
                for (int i1 = 0; i1 < from3ProductDtoGUIDS.Length; i1++)
                {
                    RoomProductDto cProDto = GetProductDataByGUID(from3ProductDtoGUIDS[i1]);
                    if (cProDto != null)
                    {
                        if (GetProductGObj(cProDto.gUID) == null)
                        {
                            GameObject createProGObj2D = DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj2D(cProDto);
                            if (createProGObj2D != null)
                            {
                                createProGObj2D.transform.parent = retGObj.transform;
                                //坐标相加
                                string[] prodtoCoordiante = cProDto.coordinate.Split('_');
                                createProGObj2D.transform.localPosition = new Vector3(float.Parse(prodtoCoordiante[0]), float.Parse(prodtoCoordiante[1]), 0);
                                createProGObj2D.transform.localScale = new Vector3(1, 1, 1);
                                createProGObj2D.transform.localEulerAngles = new Vector3(0, 0, (float)cProDto.angle);
                                //翻转
                                ChangeProduct.Instance.MirrorOverturn(cProDto.FlipStatus, createProGObj2D, false, false);
                                CHouse2D.cHouse2D.SetProductInRoomByGUID(createProGObj2D.name, _newHouseGroup.RoomDtoGUID);
                            }
                        }
                    }
                }
            }
        }
        return retGObj;
    }
    /// <summary>
    /// 创建3D上用来移动整组的组以及子组(只创建被选中的组节点，节点下挂的子组）
    /// </summary>
    /// <param name="_newHouseGroup"></param>
    public GameObject create3DGroupByData(HouseGroupProduct _newHouseGroup)//即刚创建的组的GUID
    {
        GameObject retGObj = null;
        //创建被选中的组节点
        retGObj = create3DGroupObj(_newHouseGroup, GlobalObject.furniturePanel);
        List<HouseGroupProduct> haveCreateSubObj = shareMethods.GetGroupSubGroups(_newHouseGroup);
        if (haveCreateSubObj != null && haveCreateSubObj.Count > 0)
        {
            createGroupAndSubGroupsNodeObjIn3D(haveCreateSubObj);
            for (int i = 0; i < haveCreateSubObj.Count; i++)
            {
                if (haveCreateSubObj[i].GUID != _newHouseGroup.GUID)
                {
                    HouseGroupProduct tempData = shareMethods.GetHouseGroupProductByGUID(haveCreateSubObj[i].GUID);
                    // A subgroup whose parent node cannot be found attaches to the selected
                    // group's node, which is what the method returns.
                    GameObject cParentNode = retGObj;
                    if (tempData.ParentGUID != null && shareMethods.getGroupNodeObjIn3D(tempData.ParentGUID) != null)
                    {
                        cParentNode = shareMethods.getGroupNodeObjIn3D(tempData.ParentGUID);
                    }
                    create3DGroupObj(tempData, cParentNode);
                }
            }
        }
        return retGObj;
    }
    /// <summary>
    /// 创建3D组
    /// </summary>
    /// <param name="_newHouseGroup"></param>
    /// <param name="parentNode"></param>
    public GameObject create3DGroupObj(HouseGroupProduct _newHouseGroup, GameObject parentNode)
    {
        GameObject retGObj = null;
        // The coordinate is split before the lookup, so it must be non-null even when the node
        // already exists.
        string[] coordiante = _newHouseGroup.coordinate.Split('_');
        if (getGroupNodeObjIn3D(_newHouseGroup.GUID) == null)
        {
            retGObj = new GameObject();
            retGObj.transform.parent = parentNode.transform;
            retGObj.transform.localPosition = new Vector3(float.Parse(coordiante[0]) / exceptNum, 0, float.Parse(coordiante[1]) / exceptNum);
            retGObj.transform.localEulerAngles = new Vector3(0, -(float)_newHouseGroup.angel, 0);
            retGObj.transform.localScale = new Vector3(1, 1, 1);
            //翻转
            ChangeProduct.Instance.MirrorOverturn(_newHouseGroup.FlipStatus, retGObj, true, true);
            retGObj.name = _newHouseGroup.GUID;//主任务要求名字必须相同,值相同
            shareMethods.allGroupParentNodesIn3D.Add(retGObj);
        }
        else
        {
            retGObj = getGroupNodeObjIn3D(_newHouseGroup.GUID);
        }
        // The product coroutine is started in both branches, so calling this again for an existing
        // node starts another pass over its products.
        if (_newHouseGroup.Products != null)
        {
            string[] from3ProductDtoGUIDS = _newHouseGroup.Products.Split(',');
            StartCoroutine(CreateGroup3DPros(from3ProductDtoGUIDS, retGObj, _newHouseGroup));
        }
        return retGObj;
    }

    /// <summary>
    /// Walks the group's product GUIDs. A product whose model URL is already in loaderObjectDic is
    /// instantiated under parentNode at once. Otherwise the coroutine waits for CreateProLoadingBox
    /// and moves on without placing that product here.
    /// </summary>
    IEnumerator CreateGroup3DPros(string[] addGroupProObjs, GameObject parentNode, HouseGroupProduct _newHouseGroup)
    {
        for (int i1 = 0; i1 < addGroupProObjs.Length; i1++)
        {
            RoomProductDto cProDto = GetProductDataByGUID(addGroupProObjs[i1]);
            if (cProDto != null)
            {
                string[] cProDtocoordiante = cProDto.coordinate.Split('_');
                Products proDto = CSencesController.Instance.fnGetProducts(cProDto.productID);
                string url = null;
                // Products for which CheckRoomProductIsPinHua is true load from their own texture
                // URL; the others use the first model's U3D file URL.
                if (shareMethods.CheckRoomProductIsPinHua(cProDto))
                {
                    url = ReturnChoosePath(cProDto.ProductDtoTextureURL, proDto.ID);
                }
                else
                {
                    url = ReturnChoosePath(proDto.ModelList[0].U3DFileUrl, proDto.ID);
                }
                if (shareMethods.loaderObjectDic.ContainsKey(url))
                {
                    //创建组中产品
                    GameObject createProGObj3D = DownloadAndCreateAssect.downloadAndCreateAssect.createProductGObj3D(cProDto, proDto);
                    if (createProGObj3D != null)
                    {
                        createProGObj3D.transform.parent = parentNode.transform;
                        // The 2D x and y become 3D x and z after division by exceptNum.
                        // marginFloor, divided the same way, gives the height above the floor.
                        createProGObj3D.transform.localPosition = new Vector3(float.Parse(cProDtocoordiante[0]) / exceptNum, ((float)cProDto.marginFloor) / exceptNum, float.Parse(cProDtocoordiante[1]) / exceptNum);
                        createProGObj3D.transform.localEulerAngles = new Vector3(0, 0, 0);
                        string[] objSize = cProDto.originalSize.Split('_');
                        string[] cPDtoSize = cProDto.realSize.Split('_');
                        // Scale is realSize over originalSize per part, with part 0 on x, part 2
                        // on y and part 1 on z. An original of "100_50_80" and a real size of
                        // "200_50_40" give (2, 0.5, 1). The y and z ratios stay 1 when the
                        // original part is the text "0".
                        float _x = float.Parse(cPDtoSize[0]) / float.Parse(objSize[0]);
                        float _y = 1; if (objSize[2] != "0") { _y = float.Parse(cPDtoSize[2]) / float.Parse(objSize[2]); }
                        float _z = 1; if (objSize[1] != "0") { _z = float.Parse(cPDtoSize[1]) / float.Parse(objSize[1]); }
                        createProGObj3D.transform.localScale = new Vector3(_x, _y, _z);
                        //翻转
                        ChangeProduct.Instance.FurnitureMirrorImage(cProDto.FlipStatus, createProGObj3D, true, false);
                    }
                    // The first product created while the group has no 2D node also builds the 2D
                    // group and its subgroups; later products find the node and skip this step.
                    if (getGroupNodeObjIn2D(_newHouseGroup.GUID) == null)
                    {
                        GameObject retGObj = shareMethods.create2DGroupByData(_newHouseGroup);//last work只创建产品，另外再进入组步骤
                    }
                }
                else
                {
                    // Yielding StartCoroutine waits for the loading-box coroutine to finish before
                    // the next product is handled.
                    yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBox(cProDto, proDto));
                }
            }
        }
    }
    /// <summary>
    /// 初始化时使用,用数组里面的数据来创建指定:被选中的组|其涉及到的子组
    /// </summary>
    /// <param name="addGroup">指定的组,可能是被选中组,也可能是任意一个子组</param>
    public void createGroupAndSubGroupsNodeObjIn2D(List<HouseGroupProduct> addGroup)
    {
        // The first pass makes sure every group has a node, each initially under houseAnchor. The
        // second pass can then reparent any node under its parent regardless of list order.
        for (int i = 0; i < addGroup.Count; i++)
        {
            shareMethods.addGroupParentObjIn2D(addGroup[i]);
        }
        for (int i = 0; i < addGroup.Count; i++)
        {
            HouseGroupProduct g = addGroup[i];
            // A ParentGUID of five characters or fewer counts as no parent, and that node stays
            // under houseAnchor.
            if (g.ParentGUID != null && g.ParentGUID != string.Empty && g.ParentGUID.Length > 5)
            {
                GameObject curGroupObj = shareMethods.getGroupNodeObjIn2D(g.GUID);
                // A parent that is not in the list gets its node created on demand from its
                // record.
                if (shareMethods.getGroupNodeObjIn2D(g.ParentGUID) == null)
                {
                    HouseGroupProduct parentGroup = shareMethods.GetHouseGroupProductByGUID(g.ParentGUID);
                    shareMethods.addGroupParentObjIn2D(parentGroup);
                }
                GameObject parentGroupObj = shareMethods.getGroupNodeObjIn2D(g.ParentGUID);
                if (parentGroupObj != null)
                {
                    // After reparenting, the stored coordinate is applied as local to the parent.
                    // Missing or empty parts fall back to x 0, y 0 and z -6, so "10_20" gives (10,
                    // 20, -6).
                    curGroupObj.transform.parent = parentGroupObj.transform;
                    string[] coordiante = g.coordinate.Split('_');
                    //坐标相加
                    float x = 0; float y = 0;
                    float z = -6;
                    if (coordiante.Length >= 2)
                    {
                        if (coordiante[0] != null && coordiante[0] != string.Empty) { x = float.Parse(coordiante[0]); }
                        if (coordiante[1] != null && coordiante[1] != string.Empty) { y = float.Parse(coordiante[1]); }
                        if (coordiante.Length == 3 && coordiante[2] != null && coordiante[2] != string.Empty) { z = float.Parse(coordiante[2]); }
                    }
                    curGroupObj.transform.localPosition = new Vector3(x, y, z);
                    curGroupObj.transform.localScale = new Vector3(1, 1, 1);
                    curGroupObj.transform.localEulerAngles = new Vector3(0, 0, (float)g.angel);
                    //翻转
                    ChangeProduct.Instance.MirrorOverturn(g.FlipStatus, curGroupObj, false, false);
                }
            }
        }
    }

    /// <summary>
    /// 初始化时使用,用数组里面的数据来创建指定:被选中的组|其涉及到的子组
    /// </summary>
    /// <param name="addGroup">指定的组,可能是被选中组,也可能是任意一个子组</param>
    public void createGroupAndSubGroupsNodeObjIn3D(List<HouseGroupProduct> addGroup)
    {
        // Same two-pass build for the 3D scene: nodes are made first under furniturePanel, then
        // moved under their parent nodes. Local positions are divided by exceptNum and the angle
        // is negated around Y.
        for (int i = 0; i < addGroup.Count; i++)
        {
            shareMethods.addGroupParentNodeIn3D(addGroup[i]);
        }
        for (int i = 0; i < addGroup.Count; i++)
        {
            HouseGroupProduct g = addGroup[i];
            if (g.ParentGUID != null && g.ParentGUID != string.Empty && g.ParentGUID.Length > 5)
            {
                GameObject curGroupObj = shareMethods.getGroupNodeObjIn3D(g.GUID);
                if (shareMethods.getGroupNodeObjIn3D(g.ParentGUID) == null)
                {
                    HouseGroupProduct parentGroup = shareMethods.GetHouseGroupProductByGUID(g.ParentGUID);
                    shareMethods.addGroupParentNodeIn3D(parentGroup);
                }
                GameObject parentGroupObj = shareMethods.getGroupNodeObjIn3D(g.ParentGUID);
                if (parentGroupObj != null)
                {
                    curGroupObj.transform.parent = parentGroupObj.transform;
                    string[] coordiante = g.coordinate.Split('_');
                    //坐标相加
                    curGroupObj.transform.localPosition = new Vector3(float.Parse(coordiante[0]) / exceptNum, 0, float.Parse(coordiante[1]) / exceptNum);
                    curGroupObj.transform.localEulerAngles = new Vector3(0, -(float)g.angel, 0);
                    curGroupObj.transform.localScale = new Vector3(1, 1, 1);
                    //翻转
                    ChangeProduct.Instance.MirrorOverturn(g.FlipStatus, curGroupObj, true, true);
                }
            }
        }
    }
    #endregion

    #region 周围展示创建
    /// <summary>
    /// 添加或者修改Around.
    /// </summary>
    /// <param name="changeObj"></param>
    /// <param name="mainPro">主产品</param>
    /// <param name="aroundD3Pro">环绕产品</param>
    /// <param name="aroundType"></param>
    /// <param name="aroundNum">环绕产品数量</param>
    /// <param name="aroundProSpace">环绕产品间距</param>
    /// <param name="mainProSpace">主产品距离环绕产品间距</param>
    /// <param name="subProGUIDs">子组GUID，也可认为是新建组的GUID</param>
    /// <param name="length"></param>
    /// <param name="width"></param>
    /// <returns></returns>
    public HouseProAround AddOrChangeProAround(HouseProAround changeObj, RoomProductDto mainPro, Products aroundD3Pro, int aroundType,
        int aroundNum, double aroundProSpace, double mainProSpace, string subProGUIDs, int length, int width)
    {
        HouseProAround retObj = null;
        // With changeObj null, a new record is created with a fresh GUID and AroundRadian 0, and
        // appended to proAroundList. Otherwise the given record is overwritten in place and keeps
        // its AroundRadian.
        if (changeObj == null)//增加
        {
            retObj = new HouseProAround();
            retObj.GUID = Guid.NewGuid().ToString();
            retObj.AroundRadian = 0;
        }
        else
        {
            retObj = changeObj;
        }
        retObj.MainProductGUID = mainPro.gUID;
        retObj.MainProductID = mainPro.productID;
        retObj.AroundType = aroundType.ToString();
        retObj.AroundProNum = aroundNum;
        retObj.AroundProID = aroundD3Pro.ID;
        retObj.AroundProSpace = aroundProSpace;
        retObj.MainProSpace = mainProSpace;
        retObj.SubProGUIDs = subProGUIDs;
        // Saving always revives the record, even one flagged deleted before.
        retObj.DeleteStatus = 0;
        // The main product position comes from the first two parts of its coordinate string;
        // length and width are stored as given.
        string[] proCoordiante = mainPro.coordinate.Split('_');
        retObj.MainProX = Convert.ToDouble(proCoordiante[0]);
        retObj.MainProY = Convert.ToDouble(proCoordiante[1]);
        retObj.MainProLength = length;
        retObj.MainProWidth = width;
        if (changeObj == null)
        {
            currentProgramData.proAroundList.Add(retObj);
        }
        return retObj;
    }
    /// <summary>
    /// 删除Around.
    /// </summary>
    /// <param name="delGUID"></param>
    public void DeleteProAround(string delGUID)
    {
        // Flags only the first record with this GUID as deleted; the record stays in the list.
        foreach (HouseProAround item1 in currentProgramData.proAroundList)
        {
            if (item1.GUID == delGUID)
            {
                item1.DeleteStatus = 1;
                break;
            }
        }
    }

    public bool isproAroundProdut(RoomProductDto cProduct)
    {
        // True only when the product's catalog sort is defaultHuanRaoZhuo and no undeleted group
        // contains it; membership in any group rules it out.
        bool ret = true;
        Products proData = CSencesController.Instance.fnGetProducts(cProduct.productID);
        if (proData.proSort != ProduceSortList.defaultHuanRaoZhuo)
        {
            ret = false;
        }
        HouseGroupProduct groupData = null; HouseGroupProduct level1Group = null;
        GetProductInGroupAndLevel1Group(cProduct.gUID, out groupData, out level1Group);
        if (groupData != null || level1Group != null)
        {
            ret = false;
        }
        return ret;
    }

    /// <summary>
    /// 初始化或者后台添加组时，检测产品是否是环绕的产品
    /// </summary>
    /// <param name="product"></param>
    /// <param name="angle"></param>
    public bool isAroundProductByData(RoomProductDto product, out double angle)
    {
        angle = 0;
        bool ret = false;
        // Checks every undeleted surround record whose SubProGUIDs contains the product GUID as a
        // substring. angle ends as the AroundRadian of the last such record. The result is true
        // if, for any of them, the product's own group is also its top-level group.
        if (currentProgramData.proAroundList != null && currentProgramData.proAroundList.Count > 0)
        {
            for (int i = 0; i < currentProgramData.proAroundList.Count; i++)
            {
                if (currentProgramData.proAroundList[i].DeleteStatus == 1)
                { continue; }
                //在周围产品里找到目标产品
                if (currentProgramData.proAroundList[i].SubProGUIDs.Contains(product.gUID))
                {
                    angle = currentProgramData.proAroundList[i].AroundRadian;
                    HouseGroupProduct rectangle2; HouseGroupProduct cGroup;
                    //通过查询产品所属的组，找到产品所在的最上级组
                    GetProductInGroupAndLevel1Group(product.gUID, out rectangle2, out cGroup);
                    //如果等于最上级组说明是最主组的指定子组
                    if (rectangle2.GUID == cGroup.GUID)
                    {
                        ret = true;
                    }
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// 根据houseAround的GUID找到相应的对象
    /// </summary>
    /// <param name="cGUID"></param>
    /// <returns></returns>
    public HouseProAround getHouseAroundByGUID(string cGUID)
    {
        // Returns the last record with this GUID, deleted ones included, or null.
        HouseProAround ret = null;
        for (int i = 0; i < currentProgramData.proAroundList.Count; i++)
        {
            if (currentProgramData.proAroundList[i].GUID == cGUID)
            {
                ret = currentProgramData.proAroundList[i];
            }
        }
        return ret;
    }

    /// <summary>
    /// 当移动主产品之后，同时向后台更新数据，修改该产品的主产品位置。
    /// </summary>
    public void setHouseAroundMainPro(HouseGroupProduct _group)
    {
        GameObject groupParent = getGroupNodeObjIn2D(_group.GUID);
        HouseProAround currentAround = null;
        // Finds the first undeleted surround record whose SubProGUIDs equals the group's Products
        // string; nothing changes unless both that record and the 2D node exist.
        foreach (HouseProAround item1 in currentProgramData.proAroundList)
        {
            if (item1.DeleteStatus == 1) { continue; }
            if (item1.SubProGUIDs == _group.Products)
            {
                currentAround = item1;
                break;
            }
        }
        if (currentAround != null && groupParent != null)
        {
            // The MainProCenterPoint child is moved under houseAnchor just long enough to read its
            // position in houseAnchor space, since reparenting keeps world position. It is then
            // put back under its original parent. The node must have that child.
            GameObject tempPoint = groupParent.transform.FindChild("MainProCenterPoint").gameObject;
            Transform parentNode = tempPoint.transform.parent;
            tempPoint.transform.parent = GlobalObject.houseAnchor.transform;
            currentAround.MainProX = tempPoint.transform.localPosition.x;
            currentAround.MainProY = tempPoint.transform.localPosition.y;
            tempPoint.transform.parent = parentNode;
        }
    }

    /// <summary>
    /// Arithmetic mean of the points: (0,0), (2,0) and (1,3) give (1,1). An empty list divides zero
    /// by zero and yields NaN components.
    /// </summary>
    public Vector2 getCenterByPoints(List<Vector2> _boPointsVec)
    {
        Vector2 retPoint = new Vector2();
        for (int i = 0; i < _boPointsVec.Count; i++)
        {
            retPoint += _boPointsVec[i];
        }
        Vector2 ret = retPoint / _boPointsVec.Count;
        return ret;
    }
    #endregion

    #region 产品关闭与显示
    /// <summary>
    /// 用来控制2D房间上点的开关
    /// </summary>
    /// <param name="isShow"></param>
    public static void showOrHidden2DRoomPoint(bool isShow)
    {
        // Undeleted plan points that have a UISprite get the sprite "hei" when shown and a null
        // sprite name when hidden. Points without a scene object or sprite are skipped.
        foreach (var item in currentProgramData.PointList)
        {
            if (item.DeleteStatus == 1) { continue; }
            GameObject tempObj = GetPointGObj(item);
            if (tempObj != null && tempObj.GetComponent<UISprite>() != null)
            {
                UISprite tempsprit = tempObj.GetComponent<UISprite>();
                if (isShow)
                {
                    tempsprit.spriteName = "hei";
                }
                else
                {
                    tempsprit.spriteName = null;
                }
            }
        }
    }
    /// <summary>
    /// 控制组合按钮的显示与隐藏，根据一定规则
    /// </summary>
    public static void CheckZuHeBtnShowOrHidden()
    {
        shareMethods.AddLogStrMessage("CheckZuHeBtnShowOrHidden begin");
        bool isOpen = true;
        // This first check counts all records, deleted ones included.
        if (currentProgramData.RoomProductDtoList.Count <= 1)//在没有产品或者有一个产品时，组合按钮无意义。
        {
            isOpen = false;
        }
        else
        {
            List<string> chengbiCGUIDs = CSencesController.Instance.fnGetCategoryIDsByProperties("墙壁");
            int productNum = 0;
            int  caidiNum = 0;
            foreach (var item in currentProgramData.RoomProductDtoList)
            {
                if (item.DeleteStatus == 1) { continue; }
                productNum++;
                // A product counts toward caidiNum unless its category is among those returned for
                // the given property or is one of the listed category IDs.
                if (!(chengbiCGUIDs.Contains(item.categoryID + string.Empty) || item.categoryID == 3305 || item.categoryID == 7333 || item.categoryID == 10110 || item.categoryID == 7396))
                {
                    //入口，壁画，窗，装饰，普通底纹一样，除去墙壁类
                    caidiNum++;
                }
            }
            // The button shows only with at least two undeleted products, of which at least two
            // fall outside those categories. Three products with two excluded give caidiNum 1 and
            // hide it.
            if (productNum <= 1 || caidiNum <= 1)
            {
                isOpen = false;
            }
        }
        CSencesController.Instance.fnSetZuHeBtnShowOrHidden(isOpen);
        shareMethods.AddLogStrMessage("CheckZuHeBtnShowOrHidden end");
    }
    #endregion

    #region 1增加组的过程中产生的新的产品节点并创建产品时,文件数据先不更改,需要点击保存按钮时,将用户的最终结果写入数据库  2 可视化数据操作日志流程
    /// <summary>
    /// 因为数据的改变过于频繁，所有采用频率较低的方式写入.
    /// </summary>

    public void writeCurHouseLayoutData()
    {
        // Only raises isWriteData when data exists; nothing is serialized in this method.
        if (currentProgramData != null)
        {
            isWriteData = true;
        }
    }
    private IEnumerator writeCurHouseLayoutDataJsonStr()
    {
        // Serializes the whole currentProgramData with LitJson, yields the string once so Unity
        // resumes the coroutine on a later frame, then writes it to APP/temporary.txt under
        // persistentDataPath through CreateU3dLogFile with a final argument of 0.
        string jsonvalue = LitJson.JsonMapper.ToJson(currentProgramData);
        yield return jsonvalue;
        string path = Application.persistentDataPath + "/APP/temporary.txt";
        CreateU3dLogFile(path, jsonvalue, 0);
    }

    /// <summary>
    /// 后台删除日志文件记录.
    /// </summary>
    public void DeleteLogFile()
    {
        // Deletes only the operation log file; a missing file is simply left alone.
        string path = Application.persistentDataPath + "/APP/U3DOperationLog.txt";
        System.IO.FileInfo file = new System.IO.FileInfo(path);
        // 判断有没有文件，有则删除   
        if (file.Exists)
        {
            file.Delete();//删除指定文件    
        }
    }
    public void AddLogStrMessage(string messageStr)
    {
        // Messages are dropped while isSaveLog is off. The oldest entry is removed only when more
        // than 20 are held, so the list peaks at 21: at 21 entries one is removed and the new one
        // brings it back to 21.
        if (isSaveLog)
        {
            string cStr = messageStr +" \n";
            if (logStrList.Count > 20)
            {
                logStrList.RemoveAt(0);
            }
            logStrList.Add(cStr);
        }
    }
	#endregion
}
