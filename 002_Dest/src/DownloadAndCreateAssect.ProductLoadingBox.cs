/*
 * Builds placeholder boxes for room furniture while the real asset or top-view texture downloads.
 * The coroutine places a scaled 2D box under the house parent and a matching 3D box. It registers
 * them under the room product's gUID in the shared tables loadingBoxs, _2DLoadingBoxDic,
 * _3DLoadingBoxDic and waitingLoadDic. It then waits a frame and asks DownloadManage for the
 * product asset, with downloadAssetEnd as callback. The 2D-only variant builds just the 2D box and
 * requests a texture, which is handed to createProductGobjIn2D. Box size comes either from the
 * room product's realSize or from the first model's Length and Weight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    //创建家具加载盒子
    public IEnumerator CreateProLoadingBox(RoomProductDto _proData, Products proDto)
    {
        #region
        // Callers may pass null here; the product is then fetched by _proData.productID before any
        // of its fields are read.
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_proData.productID);
        }
        // Products whose ID is "0", null or empty get no box and no download, and the coroutine
        // ends without yielding.
        if (proDto.ID != "0" && proDto.ID != null && proDto.ID.Length > 0)
        {
            //声明加载的GO盒子
            float _gspX = float.Parse(_proData.coordinate.Split('_')[0]);
            float _gspY = float.Parse(_proData.coordinate.Split('_')[1]);
            GameObject gaBox2D = null;
            GameObject gaBox3D = null;
            Vector3 vcScreen = Vector3.zero;//单指移动初始点(大小为整个屏幕)
            //声明加载的GO盒子
            gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
            gaBox2D.transform.GetChild(0).gameObject.layer = 20;
            // The food depth of -7 set here is replaced when the position is set again after the
            // angle block, so every box from this coroutine ends at z -6.
            if (proDto.proSort == ProduceSortList.defaultShiPinID)//食品的高度不一样
                gaBox2D.transform.localPosition = new Vector3(_gspX, _gspY, -7f);
            /* 智能摆放 */
            if (IntelligenceIsPut.current.isZhiNengBaiFang)
            {
                if (proDto.categoryName == "衣柜")
                {
                    #region//衣柜
                    // The getter runs once per model and each call overwrites the angle, so the
                    // last call wins. An empty ModelList leaves the angle untouched.
                    foreach (ProductModels pModel in proDto.ModelList)
                    {
                        double angle = 0;
                        Vector3 put1 = Vector3.zero;
                        Vector3 put2 = new Vector3(_gspX, _gspY, -6f);

                        IntelligenceIsPut.current.grtYiguimenAngle(out angle);
                        _proData.angle = angle;
                    }
                    #endregion
                }
                else if (proDto.categoryName == "床")
                {
                    #region//床
                    double angle = 0;
                    Vector3 put1 = Vector3.zero;
                    Vector3 put2 = new Vector3(_gspX, _gspY, -6f);

                    // The 床, 床头柜 and 床品/床垫 categories all use getchuangAngle, so they receive the
                    // same angle.
                    IntelligenceIsPut.current.getchuangAngle(out angle);

                    _proData.angle = angle;
                    #endregion
                }
                else if (proDto.categoryName == "床头柜")
                {
                    #region//床头柜
                    double angle = 0;
                    Vector3 put1 = Vector3.zero;
                    Vector3 put2 = new Vector3(_gspX, _gspY, -6f);

                    IntelligenceIsPut.current.getchuangAngle(out angle);

                    _proData.angle = angle;

                    #endregion
                }
                else if (proDto.categoryName == "床品/床垫")
                {
                    #region//床垫与床
                    double angle = 0;
                    Vector3 put1 = Vector3.zero;
                    Vector3 put2 = new Vector3(_gspX, _gspY, -6f);

                    IntelligenceIsPut.current.getchuangAngle(out angle);

                    _proData.angle = angle;

                    #endregion
                }
                else if (proDto.categoryName == "窗帘")
                {
                    #region//窗帘
                    double angle = 0;
                    Vector3 put1 = Vector3.zero;
                    Vector3 put2 = new Vector3(_gspX, _gspY, -6f);

                    IntelligenceIsPut.current.getchuanglianAngle(out angle);

                    _proData.angle = angle;


                    #endregion
                }
                else if (proDto.categoryName == "沙发")
                {
                    #region//沙发
                    double angle = 0;
                    Vector3 put1 = Vector3.zero;
                    Vector3 put2 = new Vector3(_gspX, _gspY, -6f);

                    IntelligenceIsPut.current.getshafaAngle(out angle);

                    _proData.angle = angle;

                    #endregion
                }
                else if (proDto.categoryName == "地柜")
                {
                    #region//地柜
                    double angle = 0;
                    Vector3 put1 = Vector3.zero;
                    Vector3 put2 = new Vector3(_gspX, _gspY, -6f);

                    // The 地柜, 电视柜, 茶几/边桌 and 地毯/地垫 categories all take their angle from
                    // getdianshiguiAngle.
                    IntelligenceIsPut.current.getdianshiguiAngle(out angle);

                    _proData.angle = angle;

                    #endregion
                }
                else if (proDto.categoryName == "电视柜")
                {
                    #region//电视柜
                    double angle = 0;
                    Vector3 put1 = Vector3.zero;
                    Vector3 put2 = new Vector3(_gspX, _gspY, -6f);

                    IntelligenceIsPut.current.getdianshiguiAngle(out angle);

                    _proData.angle = angle;

                    #endregion
                }
                else if (proDto.categoryName == "茶几/边桌")
                {
                    #region//茶几/边桌
                    double angle = 0;
                    Vector3 put1 = Vector3.zero;
                    Vector3 put2 = new Vector3(_gspX, _gspY, -6f);

                    IntelligenceIsPut.current.getdianshiguiAngle(out angle);

                    _proData.angle = angle;


                    #endregion
                }
                else if (proDto.categoryName == "地毯/地垫")
                {
                    #region//地毯/地垫
                    double angle = 0;
                    Vector3 put1 = Vector3.zero;
                    Vector3 put2 = new Vector3(_gspX, _gspY, -6f);

                    IntelligenceIsPut.current.getdianshiguiAngle(out angle);

                    _proData.angle = angle;


                    #endregion
                }
                else if (proDto.categoryName == "餐桌")
                {
                    #region//餐桌
                    double angle = 0;

                    IntelligenceIsPut.current.getChanZhuoAngle(out angle);
                    Debug.Log("餐桌 =" + angle);
                    // The table angle is shifted by 90 before it is stored, so a getter result of
                    // 180 is stored as 90 and 0 becomes -90.
                    _proData.angle = angle - 90;
                    Debug.Log("餐桌_proData.angle =" + _proData.angle);
                    #endregion
                }
                else if (proDto.categoryName == "餐椅")
                {
                    #region//餐椅
                    double angle = 0;

                    // Unlike the other branches, the chair angle comes from the getter's return
                    // value. The local angle stays 0, so the logged value is always 0.
                    _proData.angle = IntelligenceIsPut.current.getChanYiAngle();
                    Debug.Log("餐椅 =" + angle);
                    #endregion
                }
                else if (proDto.categoryName == "餐边柜/餐车")
                {
                    #region//餐边柜/餐车

                    double angle = 0;

                    IntelligenceIsPut.current.getcanbianguiAngle(out angle);

                    _proData.angle = angle;

                    #endregion
                }
            }

            // Position is reset at depth -6 for every product and the box gets a fixed rotation.
            // Under that rotation the scale below puts width on local x and height on local z.
            gaBox2D.transform.localPosition = new Vector3(_gspX, _gspY, -6f);
            gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
            float _width = 0f;
            float _height = 0f;
            // For products that pass CheckRoomProductIsPinHua, the footprint is read from realSize
            // "w_h" as floats. Otherwise it comes from the first model's Length and Weight, which
            // needs a non-empty ModelList. There the (int) cast truncates each quotient, so 25.9
            // becomes 25.
            if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_proData))
            {
                _width = float.Parse(_proData.realSize.Split('_')[0]) / ShareMethods.furnitureScale;
                _height = float.Parse(_proData.realSize.Split('_')[1]) / ShareMethods.furnitureScale;
            }
            else
            {
                _width = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
                _height = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
            }
            // The y scale is fixed at 5. The unit BoxCollider added next is scaled by this
            // transform, so its area matches the footprint.
            gaBox2D.transform.localScale = new Vector3(_width, 5, _height);
            // Naming the box after gUID ties it to the same key used in every lookup table.
            gaBox2D.name = _proData.gUID;
            BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
            gaBox2DBox.size = new Vector3(1, 1, 1);
            // Each table is written only when the gUID is absent. A repeated gUID still creates
            // new boxes, but the tables keep pointing at the first ones.
            if (!loadingBoxs.ContainsKey(_proData.gUID))
            {
                loadingBoxs.Add(_proData.gUID, "product");
            }

            Vector2 v2 = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            // The 3D counterpart is built from the 2D box's local x and y plus the product's
            // marginFloor, and comes back through the out parameter. The collider line after it
            // relies on that parameter being set.
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, v2, null, out gaBox3D, gaBox2D.name, (float)_proData.marginFloor);
            BoxCollider gaBox3DBox = gaBox3D.AddComponent<BoxCollider>();
            gaBox3DBox.size = new Vector3(1, 1, 1);
            if (!_2DLoadingBoxDic.ContainsKey(_proData.gUID))
            {
                _2DLoadingBoxDic.Add(_proData.gUID, gaBox2D);
            }
            if (!_3DLoadingBoxDic.ContainsKey(_proData.gUID))
            {
                _3DLoadingBoxDic.Add(_proData.gUID, gaBox3D);
            }
            if (!waitingLoadDic.ContainsKey(_proData.gUID))
            {
                waitingLoadDic.Add(_proData.gUID, _proData.productID);
            }
            // The download request is made only on the frame after the boxes and table entries are
            // in place.
            yield return 0;
            // The room product is passed to the download only for pinhua products; others pass
            // null. Both requests use gUID as the key and downloadAssetEnd as the completion
            // callback.
            if (_proData != null && ShareMethods.shareMethods.CheckRoomProductIsPinHua(_proData))
            {
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(downloadAssetEnd), _proData, _proData.gUID);
            }
            else
            {
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(downloadAssetEnd), null, _proData.gUID);
            }
        }
        #endregion
    }

    /// <summary>
    /// Builds only the 2D box and requests a top-view texture instead of a model asset. It runs at
    /// once rather than as a coroutine. Unlike the coroutine, it does not check proDto.ID and
    /// creates no 3D box. A product that is neither pinhua nor has models gets nothing.
    /// </summary>
    public void CreateProLoadingBoxIn2D(RoomProductDto _proData, Products proDto, bool isCreateGroup)
    {
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_proData.productID);
        }
        //声明加载的GO盒子
        float _gspX = float.Parse(_proData.coordinate.Split('_')[0]);
        float _gspY = float.Parse(_proData.coordinate.Split('_')[1]);
        GameObject gaBox2D = null;
        GameObject gaBox3D = null;
        Vector3 vcScreen = Vector3.zero;//单指移动初始点(大小为整个屏幕)
        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_proData))
        {
            //声明加载的GO盒子
            gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
            gaBox2D.transform.GetChild(0).gameObject.layer = 20;

            // Here the food depth of -7 is kept, because the position is not set again afterwards.
            if (proDto.proSort == ProduceSortList.defaultShiPinID)//食品的高度不一样
                gaBox2D.transform.localPosition = new Vector3(_gspX, _gspY, -7f);
            else
                gaBox2D.transform.localPosition = new Vector3(_gspX, _gspY, -6f);
            gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
            float _width = float.Parse(_proData.realSize.Split('_')[0]) / ShareMethods.furnitureScale;
            float _height = float.Parse(_proData.realSize.Split('_')[1]) / ShareMethods.furnitureScale;
            gaBox2D.transform.localScale = new Vector3(_width, 5, _height);
            gaBox2D.name = _proData.gUID;
            BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
            gaBox2DBox.size = new Vector3(1, 1, 1);
            if (!loadingBoxs.ContainsKey(_proData.gUID))
            {
                loadingBoxs.Add(_proData.gUID, "product");
            }
            Vector2 v2 = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            if (!_2DLoadingBoxDic.ContainsKey(_proData.gUID))
            {
                _2DLoadingBoxDic.Add(_proData.gUID, gaBox2D);
                // waitingLoadDic is written only when the 2D box is newly registered. A repeated
                // gUID therefore adds no waiting entry, even if that key is missing from
                // waitingLoadDic.
                if (!waitingLoadDic.ContainsKey(_proData.gUID))
                {
                    waitingLoadDic.Add(_proData.gUID, _proData.productID);
                }
            }

            // Both branches make the same request: the texture at ProductDtoTextureURL goes to
            // createProductGobjIn2D together with this box and proDto.
            if (isCreateGroup)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(_proData.ProductDtoTextureURL, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createProductGobjIn2D), gaBox2D, proDto);
            }
            else
            {
                DownloadManage.downloadManage.downloadTestureAsset2(_proData.ProductDtoTextureURL, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createProductGobjIn2D), gaBox2D, proDto);
            }

        }
        else if (proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            //声明加载的GO盒子
            gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
            gaBox2D.transform.GetChild(0).gameObject.layer = 20;

            if (proDto.proSort == ProduceSortList.defaultShiPinID)//食品的高度不一样
                gaBox2D.transform.localPosition = new Vector3(_gspX, _gspY, -7f);
            else
                gaBox2D.transform.localPosition = new Vector3(_gspX, _gspY, -6f);
            gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
            // The footprint here is held as ints, so the quotients are truncated just as in the
            // coroutine's model path.
            int _width = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
            int _height = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
            gaBox2D.transform.localScale = new Vector3(_width, 5, _height);
            gaBox2D.name = _proData.gUID;
            BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
            gaBox2DBox.size = new Vector3(1, 1, 1);
            if (!loadingBoxs.ContainsKey(_proData.gUID))
            {
                loadingBoxs.Add(_proData.gUID, "product");
            }
            Vector2 v2 = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            if (!_2DLoadingBoxDic.ContainsKey(_proData.gUID))
            {
                _2DLoadingBoxDic.Add(_proData.gUID, gaBox2D);
                if (!waitingLoadDic.ContainsKey(_proData.gUID))
                {
                    waitingLoadDic.Add(_proData.gUID, _proData.productID);
                }
            }
            if (isCreateGroup)
            {
                // The texture comes from the first model's PlanformUrl, which the non-empty
                // ModelList check above guarantees exists.
                DownloadManage.downloadManage.downloadTestureAsset2(proDto.ModelList[0].PlanformUrl, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createProductGobjIn2D), gaBox2D, proDto);
            }
            else
            {
                DownloadManage.downloadManage.downloadTestureAsset2(proDto.ModelList[0].PlanformUrl, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(createProductGobjIn2D), gaBox2D, proDto);
            }
        }
    }

    #region//创建家具俯视图
    /// <summary>
    /// 创建家具俯视图
    /// </summary>
    /// <param name="tex">贴图</param>
    /// <param name="obj">模型</param>
    /// <param name="proDto">数据</param>
    public void createGroupGobjIn2DCallBack(Texture2D tex, GameObject obj, Products proDto)
    {
        // Nothing happens when obj is null or has no UITexture. Otherwise the downloaded texture
        // replaces the one the box shows.
        if (obj != null && obj.GetComponent<UITexture>() != null)
        {
            obj.GetComponent<UITexture>().mainTexture = tex;
        }
    }
    #endregion
}
