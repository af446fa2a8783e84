/*
 * Drives drag-and-drop placement and custom-image surfacing in the 3D house scene. On non-iOS
 * platforms, OnGUI draws a panel of buttons whose ids are stored in strid, and Update then
 * forwards mouse movement and the right-button release for that id to the scene controller. A
 * custom image is placed in two steps. fingerBeginEventCreateUserCustomImage highlights the
 * surface under the pointer, and fingerUpEventCreateUserCustomImage stores the hit surface in
 * parentWallTransFrom, point and raytag. CreateUserCustomImageData turns those into a
 * HouseUsedCustomImage record, and CreateCustomImageTo3D then builds or resizes the mesh and
 * starts the texture download. Skirting and crown strips follow a similar path: a raycast picks a
 * wall side, an existing strip is reused or a new one is meshed around doors, windows and holes,
 * and DownLoadWallTextureCallBacks applies the downloaded texture.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
public class CHouse3D_DragObject : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so when several instances exist, whichever woke last is the one reachable
    /// through this field.
    /// </summary>
    public static CHouse3D_DragObject current = null;
    /// <summary>
    /// Read by CreateCustomImageTo3D: while it is true, a newly placed image does not open
    /// TwoClickCustomImage.
    /// </summary>
    public static bool isSolution;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Colour written back onto the surface hit in CreateTiJiaoXianAndDingXian before a strip is
    /// applied to it.
    /// </summary>
    private Color oldColor = Color.white;
    /// <summary>
    /// Surface transform chosen by the last fingerUpEventCreateUserCustomImage; null means no valid
    /// surface was hit, and CreateUserCustomImageData then does nothing.
    /// </summary>
    private UnityEngine.Transform parentWallTransFrom;
    /// <summary>
    /// Object currently tinted with CHouse3D_Drag.overColor; each method that uses it first resets
    /// it to white so only one surface stays tinted.
    /// </summary>
    private UnityEngine.GameObject lastover;
    /// <summary>
    /// World hit point from the pointer-up raycast. It is not reset between calls, so after a miss
    /// it keeps the previous value, but the cleared parentWallTransFrom stops it from being used.
    /// </summary>
    private Vector3 point = Vector3.zero;

    /// <summary>
    /// Tag of the surface hit on pointer-up; it becomes BelongCategory, and its lower-case form
    /// later selects the mesh branch in CreateCustomImageTo3D.
    /// </summary>
    private string raytag = string.Empty;


    // Use this for initialization
    void Start()
    {
       
    }

    /// <summary>
    /// Fallback product used by DownLoadTexture when no product is passed in.
    /// </summary>
    public Products productParms;
    private int inx;
    /// <summary>
    /// Id chosen from the OnGUI button list. While it is non-empty, Update follows the mouse for
    /// it, and a right-button release sets it to null, which ends the drag.
    /// </summary>
    private string strid = string.Empty;
    public List<GameObject> gaBoxTempList = new List<GameObject>();

    public GameObject gaLoadingBoxWinAndDoor;

	/// <summary>
	/// Last record handed to the download by CreateCustomImageTo3D; it is only set when the image
	/// has a download URL.
	/// </summary>
	public HouseUsedCustomImage _lastCustomImage;

    // Update is called once per frame
    void Update()
    {
        // All drag handling here is mouse-driven and is skipped on iOS, matching the early return
        // in OnGUI.
        if (!ShareMethods.CheckPlatformIsiOS())
        {
            if (strid != null && strid != string.Empty)
            {
                // Index 2 is the middle mouse button. It is polled on every frame it is held, so
                // the drag position updates continuously, not just on the press.
                if (Input.GetMouseButton(2))
                {
                    // The custom-image id sends raw screen coordinates as "x_y" to the controller;
                    // every other id is moved through DragProductToU3D instead.
                    if (strid == "8888")
                    {
                        CSencesController.Instance.fnsendOnFingerCustomMove3D(string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y));
                    }
                    else
                    {
                        DragProductToU3D.dragProductToU3D.moveDrag(Input.mousePosition, true);
                    }
                }

                // Index 1 is the right button, and its release ends the drag. For strid "51108"
                // with the mouse at (375.5, 404), the final else branch sends "51108_375.5_404".
                if (Input.GetMouseButtonUp(1))
                {
                    if (strid == "qiang")
                    {
                        // This id carries three fixed 0.2 values after the coordinates, which
                        // gives six underscore-separated fields instead of three.
                        CSencesController.Instance.fnUserReleaseEvent3D(string.Format("{0}_{1}_{2}_{3}_{4}_{5}", strid, Input.mousePosition.x, Input.mousePosition.y, 0.2f, 0.2f, 0.2f));
                    }
                    else if (strid == "8888")
                    {
                        // A custom-image release is reported as object creation: a fixed GUID
                        // prefix followed by the mouse x and y.
                        CSencesController.Instance.fnsendCreateCustomObject3D("68725884-D5AD-4A22-BA81-A36F113CE834_" + Input.mousePosition.x + "_" + Input.mousePosition.y);
                    }
                    else
                    {
                        CSencesController.Instance.fnUserReleaseEvent3D(string.Format("{0}_{1}_{2}", strid, Input.mousePosition.x, Input.mousePosition.y));
                    }
                    // Clearing strid here means the moving event below is skipped on this frame
                    // and all handling stops on later frames until another button is clicked.
                    strid = null;
                }
                // Reached only when no release happened this frame, so this id sends a moving
                // event on every frame of the drag.
                if (strid == "qiang")
                {
                    CSencesController.Instance.fnUserMovingEvent3D(string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y));
                }
            }
        }
    }

    private string strMessage = "58B11D47-834E-45D2-880D-636591C3ED7C_375.500000_404.000000";


    #region GUI测试
    /// <summary>
    /// Unity can call OnGUI several times per frame, for layout and repaint. GUI.Button returns
    /// true only on the click event, so each press starts one drag, while the array below is
    /// rebuilt on every call.
    /// </summary>
    void OnGUI()
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            return;
        }


        // Each entry is split on commas below: field 0 is the button label and field 1 becomes
        // strid. The string-plus-int concatenation turns "men,51108," + 2335 into
        // "men,51108,2335".
        string[] idlist = new string[] 
        {
            "men,51108," +2335,//GUID_左宽_3D高
            "men2,42105," +2335,
            "chuang,51414," +6020, 
            "chuang2,42871," +6020,
            "YaKou,54356," +7375,
            "YaKou2,43216," +7375, 
            "diaodeng,55126," +10110,
            "TaiDeng,47062," +3000, 

            "QiangZhi,55514," +2340,
            "QiangZhuan,45653," +7393, 

            "guahua,37906," +7010,                                           
            "diban,52858," +2330,
            "DiZhuan,55100," +2380,
            "DiTan,37700," +3180, //不能放到外面
            "天花板,12155," +2375, //不能放到外面

            "整墙1,24219," +7225, ///整墙必须导进去             
            "整墙2,24227," +7225,  ///整墙必须导进去  


            //以上为地面放置
            #region
            "tuilachuang,36156," +6020,                  
            //不能放到外面

            "zaoxingqiang,53586," +7110, ///整墙必须导进去  
            #endregion
            //以上为墙面放置
            #region

            "chuang,51525," +1010,
            "zhuozi,53858," +9999,

            "chaji,47276," +9999,
            "chuanglian,37692," +7050,

            "shafa,49233," +9999,
            "船饰品,19361,"+3000,


            "shipin,54475,"+3000,
            "jiaju,52785,"+3000,

            "bideng,46900," +3315,//墙灯
            "BiDeng,23844," +3315,//特殊的墙灯

            "TiJiaoXian,43891," +7339,
            "dingxian,43904," +7344,

            #endregion 

            //以上为不吸附
            #region

            "qiangshi,51590," +7000, 
            "WallPaper,49580," +2340 ,
            "bodaxian,45711," +10000,

            "diaoding,53311," +7333,

            "yaoXian,45645," +11000 , 

            "qiangZhuan,44903," +7393,
            "DingQi,52780," +10010 ,

            "shigaoxian,51193," +10130 ,

            //以上为吸附到中间墙上

            "custom img,8888," +9999 ,

            "pinhua_chanpin,52589," +7390 ,
            "pinhua_sucai,52588," +7390,
            "zhuzi,52978," +22360 , 
            "liang,52979," +7396 ,
            "kouban,52742," +22390,
            #endregion

            //以上为pos不能放 只能放墙内
            
            "ZaoXingQiang,54711," +7110 ,

            #region


            "shipin2,51612," +9999,
            "shipin3,51431," +9999,
            
            "diaodegn,49863," +3305,
   

            "chuanglian,55429," +7050,
            "pingkaichuang,53649," +7320,

            "bizhi,41322," +2340,
            "bizhi,41322," +2340,
            "qiangzhuan,44925," +7393  
            #endregion
        };


        #region

        // Buttons are 100 by 25 pixels with a 2-pixel gap. They are placed in columns that start
        // at the right edge, 10 pixels from the top.
        float width = 100;
        float height = 25;
        float mgap = 2;
        float x = Screen.width - width - 10;
        float y = 10;

        // 竖列数
        int count = Screen.height / Mathf.FloorToInt(height + y + mgap);

        // count is computed once, while y is still 10, and gives how many buttons fit in a column:
        // at 720 pixels high it is 720 / 37 = 19. Each pass draws button i at (x, y) and then
        // moves x and y to the slot for button i + 1.
        for (int i = 0; i < idlist.Length; i++)
        {
            string[] id = idlist[i].Split(',');
            // A click selects this id and tells the scene controller that a drag has started; from
            // then on, Update handles movement and release.
            if (GUI.Button(new Rect(x, y, width, height), id[0]))
            {
                strid = id[1];

                CSencesController.Instance.fnUserDragEvent3D(strid);
            }

            // The column number for the next button. The float cast comes after the integer
            // division, so with count 19 and i = 18 the result is 19 / 19 + 1 = 2, and x moves one
            // column left to Screen.width - 220.
            int n = Mathf.FloorToInt((float)((i + 1) / count)) + 1;

            // 列数
            x = Screen.width - (width + 10) * n;

            // The row within the column. For i = 18 and count 19 it is 0, so y returns to 10 at
            // the top of the new column.
            float yy = (i + 1) % count;
            // 高度

            y = (height + mgap) * yy + 10;

        }

        #endregion



        // Sends a fixed, underscore-joined list of product ids to the scene controller's automatic
        // placement call.
        if (GUI.Button(new Rect(180, 200, 100, 100), "kaishibaifang"))
        {
            List<string> pruductidlist = new List<string>();
            string productidstr = null;
            productidstr = "55118_55117_55115_55116_55209_55200_41830_41828_41834_55204_55245_55243_55217_55445_55046_55448_55442_41816_55165_55113_54600_55248_55207_55163_55193_55627_55622_43089_43087_41989_55776_55197_55048_55049_38101";

            CSencesController.Instance.fnNoopsychePutToU3D(productidstr);
        }


        if (GUI.Button(new Rect(180, 300, 100, 100), "PuMan"))
        {
            // The JSON request is written out by hand, and its paramsAry values are passed through
            // as they stand.
            string sendJson = "{\"methodType\":\"Full_3DCustomImage\",\"paramsAry\":{\"isPingPu\":0,\"width\":2048,\"isZhengPu\":1,\"height\":1536,\"isJuZhong\":0}}";
            CSencesController.Instance.fnsendClickCustomObject3D(sendJson);
        }

        // Each of the three zuhe buttons runs one drag step at the current mouse position and then
        // releases a fixed GUID there, in "guid_x_y" form.
        if (GUI.Button(new Rect(180, 400, 100, 100), "zuhe"))
        {
            DragProductToU3D.dragProductToU3D.moveDrag(Input.mousePosition, true); 
            CSencesController.Instance.fnUserReleaseEvent3D("767d6e98-f968-4281-ab6d-431d1f0263e6_" + Input.mousePosition.x + "_" + Input.mousePosition.y); 
        }


        if (GUI.Button(new Rect(280, 400, 100, 100), "zuhe"))
        {
            DragProductToU3D.dragProductToU3D.moveDrag(Input.mousePosition, true); 
            CSencesController.Instance.fnUserReleaseEvent3D("d144f548-ec20-4a7e-8d1a-bc6146be715c_" + Input.mousePosition.x + "_" + Input.mousePosition.y); 
        }


        if (GUI.Button(new Rect(380, 400, 100, 100), "zuhe"))
        {
            DragProductToU3D.dragProductToU3D.moveDrag(Input.mousePosition, true);
            CSencesController.Instance.fnUserReleaseEvent3D("a89051ea-a243-4fe6-9a8b-04b4528e083b_" + Input.mousePosition.x + "_" + Input.mousePosition.y);
        }
        // This button is drawn only while curfloorMark is set.
        if (AccurateDrawCreateGObj.current.curfloorMark != null)
        {
            if (GUI.Button(new Rect(1150, 450, 180, 50), "change 2d floor mark 3d"))
            {
                AccurateDrawCreateGObj.current.updateRoomFloorMark(40, 40, 1);
            }
        }
        // Always drawn; it passes fixed size and margin values to
        // updateWallMark3DSizeAndMarginFloor.
        if (GUI.Button(new Rect(1150, 500, 180, 50), "change 3d wall mark"))
        {
            AccurateDrawCreateGObj.current.updateWallMark3DSizeAndMarginFloor(5,1,5,120);
        }

       
    }
    #endregion 

    #region 创建用户自定义图片

    //指针开始的事件
    public void fingerBeginEventCreateUserCustomImage(Vector2 pos)
    {
        // Clears the previous highlight before the new scan, so at most one surface stays tinted.
        if (lastover != null)
        {
            CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
        }
        //创建射线
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
        //创建射线碰撞
        RaycastHit[] hits = Physics.RaycastAll(ray, 100);
        // RaycastAll does not sort its hits by distance, and each match replaces the previous
        // highlight, so the surface left tinted depends on the order of the array.
        foreach (RaycastHit hit in hits)
        {
            GameObject go = hit.transform.gameObject;
            // Colliders tagged SGXFloor are looked through, not treated as targets.
            if (hit.collider.CompareTag("SGXFloor"))
            {
                continue;
            }
            // By operator precedence, this matches a Wall whose lower-case name contains _a or _b,
            // or any object tagged yaoxianfenqu, boDaXianFenQu, Floor or Celling. The name check
            // applies only to walls.
            if (go.CompareTag("Wall") && (go.name.ToLower().Contains("_a") || go.name.ToLower().Contains("_b"))
                 || go.CompareTag("yaoxianfenqu") || go.CompareTag("boDaXianFenQu")
                || go.CompareTag("Floor") || go.CompareTag("Celling"))
            {
                if (lastover != null)
                {
                    CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
                }
                CHouse3D_Drag.setObjectColor(go, CHouse3D_Drag.overColor);
                lastover = go;
                // A zone hit ends the scan, so a zone strip wins over any matching hits that come
                // later in the array.
                if (go.CompareTag("boDaXianFenQu") || go.CompareTag("yaoxianfenqu"))
                {
                    break;
                }
            }

        }
    }



    //指针结束的事件
    public void fingerUpEventCreateUserCustomImage(Vector2 pos, string customID)
    {
        if (lastover != null)
        {
            CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
        }
        // Camera orbit is enabled on every release, whether or not a surface is hit.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        // Cleared first, so a release over nothing leaves it null and CreateUserCustomImageData
        // returns without adding a record.
        parentWallTransFrom = null;
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
        //创建射线碰撞
        RaycastHit[] hits = Physics.RaycastAll(ray, 100);
        foreach (RaycastHit hit in hits)
        {
            GameObject go = hit.transform.gameObject;
            if (hit.collider.CompareTag("SGXFloor"))
            {
                continue;
            }
            if (go.CompareTag("Wall") && (go.name.ToLower().Contains("_a") || go.name.ToLower().Contains("_b"))
                 || go.CompareTag("yaoxianfenqu") || go.CompareTag("boDaXianFenQu")
                || go.CompareTag("Floor") || go.CompareTag("Celling"))
            {
                // The transform, point, tag and highlight come from the last matching hit, or the zone
                // that stopped the scan.
                parentWallTransFrom = hit.transform;
                point = hit.point;
                raytag = go.tag;
                lastover = go;
                if (go.CompareTag("boDaXianFenQu") || go.CompareTag("yaoxianfenqu"))
                {
                    break;
                }
            }
        }
        // point is passed even when nothing matched; the null parentWallTransFrom check in
        // CreateUserCustomImageData is what stops that case.
        CreateUserCustomImageData(point, customID);
    }

    //创建用户自定义图片数据
    private void CreateUserCustomImageData(Vector3 vec, string customID)
    {
        // Both guards return without adding anything: one when no surface was hit, the other when
        // no locally known image exists for customID.
        if (parentWallTransFrom == null)
        {
            return;
        }
        UserCustomImage userCustomImage = CSencesController.Instance.fnGetUserCustomImageLocal(customID);
        if (userCustomImage == null)
        {
            return;
        }


        HouseUsedCustomImage parms = new HouseUsedCustomImage();

        // ImageGUID keeps the source image id, while gUID is a new id for this placed copy, so the
        // same image can be placed any number of times.
        parms.ImageGUID = customID;

        parms.gUID = System.Guid.NewGuid().ToString();
        parms.Width = userCustomImage.DefaultWidth;
        parms.Height = userCustomImage.DefaultHeight;

        // The raw tag, such as "Wall" or "Celling", is stored here; later code compares its
        // lower-case form.
        parms.BelongCategory = raytag;
        // Stored as "x_y_z". The mesh builders split this on '_' and parse fields 0 to 2, so a hit
        // at (1.5, 1.2, -3) becomes "1.5_1.2_-3".
        parms.coordinate = vec.x + "_" + vec.y + "_" + vec.z;

        parms.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;


        // For a wall, the hit object is one side mesh whose parent is named after the wall, so
        // both names are kept. For a floor, ceiling or zone, the hit object's own name goes into
        // both fields.
        if (parms.BelongCategory.ToLower() == "wall" && parentWallTransFrom.transform.parent != null)
        {
            parms.WallGUID = parentWallTransFrom.transform.parent.name;
            parms.WallMeshName = parentWallTransFrom.name;
        }
        else
        {
            parms.WallGUID = parentWallTransFrom.name;
            parms.WallMeshName = parentWallTransFrom.name;
        }



        // Earlier images on the same surface that are not centred are set to State 1, and records
        // already at State 1 are skipped. For walls the side mesh name must also match; for other
        // surfaces the GUID alone decides. Centred images are left untouched.
        foreach (HouseUsedCustomImage roomWallUserCustomImageTemp in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (roomWallUserCustomImageTemp == null || roomWallUserCustomImageTemp.State == 1) { continue; }
            if (roomWallUserCustomImageTemp.WallGUID == parms.WallGUID && (parms.BelongCategory.ToLower() != "wall" || roomWallUserCustomImageTemp.WallMeshName == parms.WallMeshName) && roomWallUserCustomImageTemp.ShowType != CustomImageType.JuZhong)
            {
                roomWallUserCustomImageTemp.State = 1;
            }

        }
        // Every image placed through this path is centred, so it always takes the JuZhong branch
        // of CreateCustomImageTo3D.
        parms.ShowType = CustomImageType.JuZhong;
        ShareMethods.currentProgramData.HouseUsedCustomImage.Add(parms);
        // false marks a fresh placement, which lets CreateCustomImageTo3D open TwoClickCustomImage
        // for it unless isSolution is set.
        StartCoroutine(CreateCustomImageTo3D(parms, false));
    }

    #region 打开时创建自定义图片到3D场景里
    public IEnumerator CreateCustomImageTo3D(HouseUsedCustomImage parms, bool isCreateFromSaver)
    {

        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D begin");
        if (lastover != null)
        {
            CHouse3D_Drag.setObjectColorWithChild(lastover, CHouse3D_Drag.cWhite);
        }
        // A record loaded without an id gets one here, because the centred mesh object is both
        // found and named by gUID.
        if (parms.gUID == null || parms.gUID.Length < 1) { parms.gUID = System.Guid.NewGuid().ToString(); }
        UserCustomImage userCustomImage = CSencesController.Instance.fnGetUserCustomImageLocal(parms.ImageGUID);

        parms.State = 0;//先将这个状态强制变成0，因为从3d打开的过程中出现软件保存了，所以需要从本地打开的增加状态为0的编辑
        // Yields one frame before any scene work; the rest of the method then runs to the end
        // without further yields.
        yield return 0;
        // Without a download URL nothing is built, and isPauseUnity and _lastCustomImage are left
        // unchanged.
        if (userCustomImage != null && userCustomImage.DownloadUrl != null && userCustomImage.DownloadUrl.Length > 0)
        {
            GameObject MySetObj = null;
            // go is the surface the record belongs to. If it is null, both branches are skipped,
            // MySetObj stays null, and no download starts.
            GameObject go = CHouse3D.cHouse3D.GetCustomCurrentWallObj(parms);
            if (parms.ShowType == CustomImageType.JuZhong && go != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D JuZhong");
                // A centred image lives in its own child of furniturePanel, named by gUID. Reusing
                // an existing child means a reopened record rebuilds its mesh in place instead of
                // adding a second copy.
                GameObject sungo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, parms.gUID);

                if (sungo == null)
                {
                    sungo = new GameObject();
                    sungo.name = parms.gUID;
                    sungo.transform.parent = GlobalObject.furniturePanel.transform;
                    sungo.tag = "CustomImage";
                }

                // Floor, ceiling and skirting-zone images are flat rectangles built by
                // CreateCustomImageMeshUV_FloorCenter; only the ceiling passes false, which puts
                // the image just under the ceiling with the opposite winding.
                switch (parms.BelongCategory.ToLower())
                {
                    case "wall":
                        CreateCustomImageMeshUV_Center(sungo, ShareMethods.GetWallDataByGUID(parms.WallGUID), parms, parms.Width, parms.Height);
                        break;
                    case "floor":
                        CreateCustomImageMeshUV_FloorCenter(sungo, parms, parms.Width, parms.Height, true);
                        ShareMethods.Refresh3DFloorMesh(sungo, parms.Width, parms.Height, false, false);
                        break;
                    case "celling":
                        CreateCustomImageMeshUV_FloorCenter(sungo, parms, parms.Width, parms.Height, false);
                        ShareMethods.Refresh3DFloorMesh(sungo, parms.Width, parms.Height, false, false);
                        break;
                    case "bodaxianfenqu":
                        CreateCustomImageMeshUV_FloorCenter(sungo, parms, parms.Width, parms.Height, true);
                        ShareMethods.Refresh3DFloorMesh(sungo, parms.Width, parms.Height, false, false);
                        break;
                    case "yaoxianfenqu":
                        {
                            // A waist-line zone image is placed on the wall that the zone belongs
                            // to. The zone side "a" maps to "_A" and any other value to "_B",
                            // which selects the winding in CreateCustomImageMeshUV_Center.
                            YaoXianDto yaoXianDto = go.GetComponent<FurnitureInfo3D>().yaoXianDto;
                            if (yaoXianDto.WallMeshName == "a")
                            {
                                parms.WallMeshName = "_A";
                            }
                            else
                            {
                                parms.WallMeshName = "_B";
                            }
                            CreateCustomImageMeshUV_Center(sungo, ShareMethods.GetWallDataByGUID(yaoXianDto.WallGUID), parms, parms.Width, parms.Height);
                        }
                        break;
                }
                // The shader is set only after the mesh exists; the material's mainTextureScale.x
                // is then recorded in UVRotate.
                sungo.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                parms.UVRotate = sungo.GetComponent<Renderer>().material.mainTextureScale.x;

                MySetObj = sungo;
            }
            else if (go != null)
            {
                // Tiled images texture the surface object itself. Its mesh is resized to the image
                // size, and the stored offset, size and angle of the matching texture record are
                // applied again further down.
                ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D pingpu zhengpu");
                MySetObj = go;
                MyTextureDto myTextureDtoFloor = null;
                MyTextureDto myTextureDtoWall = null;
                switch (parms.BelongCategory.ToLower())
                {
                    case "wall":
                        {
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(parms.WallGUID);
                            // Starts at the full house height, in the same units as
                            // YaoXianDto.MarginFloor, and drops to the lowest live waist line on
                            // this side. For example, with one live strip at 900 on side a, 900 is
                            // used and is divided back by exceptNum and furnitureScale when passed
                            // on.
                            float bottomMarginFloor = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            string strMarginType = string.Empty;
                            // If the side name contains neither A nor B, strMarginType stays
                            // empty; Contains("") is true for any string, so every live waist line
                            // on the wall then counts.
                            if (parms.WallMeshName.Contains("A"))
                            {
                                myTextureDtoWall = wallDto.WallMeshATex;
                                strMarginType = "a";
                            }
                            else if (parms.WallMeshName.Contains("B"))
                            {
                                myTextureDtoWall = wallDto.WallMeshBTex;
                                strMarginType = "b";
                            }
                            if (wallDto.YaoXianList != null && wallDto.YaoXianList.Count > 0)
                            {
                                foreach (YaoXianDto yaoXianDto in wallDto.YaoXianList)
                                {
                                    if (yaoXianDto.DeleteStatus == 1) { continue; }
                                    if(yaoXianDto.WallMeshName.Contains(strMarginType)){  
                                    if (bottomMarginFloor > yaoXianDto.MarginFloor)
                                    {
                                        bottomMarginFloor = yaoXianDto.MarginFloor;
                                    }
                                }
                            }
                            }

                            //用于把图片的长宽满足本地的大小
                            ShareMethods.AccordingLengWidthRefreshMesh(go, parms.Width, parms.Height, bottomMarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale);

                        }
                        break;
                    case "floor":
                        {
                            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(go.name);
                            // The floor texture record supplies the UV settings applied below, and
                            // the 2D plan floor is resized to the same image size.
                            myTextureDtoFloor = roomDto.FloorTex;

                            //用于把图片的长宽满足本地的大小
                            go.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                            ShareMethods.Refresh3DFloorMesh(go, (float)parms.Width, (float)parms.Height, false, false);

                            GameObject go2D = ShareMethods.GetFloorGObj(roomDto.gUID);
                            ShareMethods.Refresh2DFloorMesh(go2D, parms.Width, parms.Height, false);
                        }
                        break;
                    case "celling":
                        {
                            //用于把图片的长宽满足本地的大小
                            go.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                            ShareMethods.Refresh3DFloorMesh(go, (float)parms.Width, (float)parms.Height, false, false);
                        }
                        break;
                    case "bodaxianfenqu":
                        {
                            BoDaXianDto bdDto = null;
                            if (go != null)
                            {
                                bdDto = go.GetComponent<FurnitureInfo3D>().boDaXianDto;
                                myTextureDtoFloor = bdDto.FloorTex;

                                //用于把图片的长宽满足本地的大小
                                go.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                ShareMethods.Refresh3DFloorMesh(go, (float)parms.Width, (float)parms.Height, false, false);
                            }
                              // A zone image also updates the 2D strip found by WallGUID under
                              // BoDaXianParent_2D. The image is downloaded into that strip
                              // separately from the 3D download started later.
                              GameObject bdgo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, parms.WallGUID);

                              bdgo.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                            //用于把图片的长宽满足本地的大小
                            ShareMethods.Refresh2DFloorMesh(bdgo, parms.Width, parms.Height, false);

                            DownloadManage.downloadManage.downloadCustomTestureAsset2(userCustomImage.DownloadUrl, new DownloadManage.DownLoadCustomTextureCallBack(DownLoadCustomTextureCallBack), bdgo);
                        }
                        break;
                    case "yaoxianfenqu":
                        {
                            YaoXianDto yaoXianDto = go.GetComponent<FurnitureInfo3D>().yaoXianDto;

                            // The height available above this waist line starts as the house
                            // height minus its own margin. Each other live strip that sits higher
                            // then overwrites it with the gap up to that strip, so the last such
                            // strip in list order is the one kept.
                            float bottomMarginFloor = (float)ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale - yaoXianDto.MarginFloor;

                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(yaoXianDto.WallGUID);

                            myTextureDtoWall = yaoXianDto.WallTex;
                            foreach (YaoXianDto dy in wallDto.YaoXianList)
                            {
                                if (dy.DeleteStatus == 1) { continue; }
                                if (dy.GUID != yaoXianDto.GUID)
                                {
                                    if (dy.MarginFloor > yaoXianDto.MarginFloor)
                                    {
                                        bottomMarginFloor = dy.MarginFloor - yaoXianDto.MarginFloor;
                                    }
                                }
                            }
                            //用于把图片的长宽满足本地的大小
                            ShareMethods.AccordingLengWidthRefreshMesh(go, parms.Width, parms.Height, bottomMarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale);
                        }
                        break;
                }

                // Offset, size and angle are sent as strings prefixed "0_", "1_" and "2_".
                // Whenever a texture record is present the angle is sent, while offset and size
                // are sent only when non-empty. Floor-type records go through
                // SetNewFloorUVMeshChange and wall-type records through SetYaoxianUVMeshChange.
                if (go != null)
                {
                    if (go.GetComponent<Renderer>() != null)
                    {
                        parms.UVRotate = go.GetComponent<Renderer>().material.mainTextureScale.x;
                    }
                    if (myTextureDtoFloor != null)
                    {
                        if (myTextureDtoFloor.TexOffset != null && myTextureDtoFloor.TexOffset.Length > 0)
                        {
                            ShareMethods.SetNewFloorUVMeshChange(go, "0_" + myTextureDtoFloor.TexOffset);
                        }
                        if (myTextureDtoFloor.TexSize != null && myTextureDtoFloor.TexSize.Length > 0)
                        {
                            ShareMethods.SetNewFloorUVMeshChange(go, "1_" + myTextureDtoFloor.TexSize);
                        }
                        ShareMethods.SetNewFloorUVMeshChange(go, "2_" + myTextureDtoFloor.TexAngle);
                    }
                    if (myTextureDtoWall != null)
                    {
                        if (myTextureDtoWall.TexOffset != null && myTextureDtoWall.TexOffset.Length > 0)
                        {
                            ShareMethods.SetYaoxianUVMeshChange(go, "0_" + myTextureDtoWall.TexOffset);
                        }
                        if (myTextureDtoWall.TexSize != null && myTextureDtoWall.TexSize.Length > 0)
                        {
                            ShareMethods.SetYaoxianUVMeshChange(go, "1_" + myTextureDtoWall.TexSize);
                        }
                        ShareMethods.SetYaoxianUVMeshChange(go, "2_" + myTextureDtoWall.TexAngle);
                    }

                }

            }

            ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D download begin");
            // The texture is applied asynchronously by DownLoadCustomTextureCallBack, which
            // receives MySetObj back as its target.
            if (MySetObj != null)
            {
                //线程下载图片并贴图
                DownloadManage.downloadManage.downloadCustomTestureAsset2(userCustomImage.DownloadUrl, new DownloadManage.DownLoadCustomTextureCallBack(DownLoadCustomTextureCallBack), MySetObj);
            }
            // Only fresh placements made outside a solution open TwoClickCustomImage; records
            // rebuilt from saved data pass isCreateFromSaver as true and skip it.
            if (isSolution == false && isCreateFromSaver == false)
            {
               
                CHouse3D.cHouse3D.TwoClickCustomImage(parms,0);

            }
            // isPauseUnity is cleared once the record has been handed to the download.
            ShareMethods.shareMethods.isPauseUnity = false;
            _lastCustomImage = parms;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateCustomImageTo3D download end");
    }
    #endregion 
    /// <summary>
    /// Builds a centred wall image as a flat quad of the record's size around its stored hit point,
    /// lying along the wall direction. It then gives the quad a new collider and copies the texture
    /// scale of the surface object.
    /// </summary>
    public void CreateCustomImageMeshUV_Center(GameObject meshObj, RoomWallDto _wall, HouseUsedCustomImage userCustomDto, float _width, float _height)
    {
        // Mesh components are added only when missing, so a rebuild reuses the existing ones.
        if (meshObj.GetComponent<MeshFilter>() == null)
        {
            //声明一个MeshFilter组件
            meshObj.AddComponent<MeshFilter>();
            meshObj.AddComponent<MeshRenderer>();
        }
        List<Vector3> vList = new List<Vector3>();
        // Record sizes are converted to scene units; a _width that divides down to 2 puts the
        // corners 1 unit either side of the centre.
        float width = _width / (ShareMethods.exceptNum * ShareMethods.furnitureScale);
        float height = _height / (ShareMethods.exceptNum * ShareMethods.furnitureScale);

        RoomPointDto wall_roomPointDtoBegin;
        RoomPointDto wall_roomPointDtoEnd;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out wall_roomPointDtoBegin, out wall_roomPointDtoEnd);
        // Wall endpoints are divided by exceptNum only, and the wall angle used below is taken
        // from the line between them.
        Vector2 wall_roomPointA = new Vector2((float)wall_roomPointDtoBegin.x, (float)wall_roomPointDtoBegin.y) / ShareMethods.exceptNum;
        Vector2 wall_roomPointB = new Vector2((float)wall_roomPointDtoEnd.x, (float)wall_roomPointDtoEnd.y) / ShareMethods.exceptNum;

        float wall_angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wall_roomPointA, wall_roomPointB);

        List<Vector3> _verts = new List<Vector3>();
        string[] userCustomStr = userCustomDto.coordinate.Split('_');
        float _x = float.Parse(userCustomStr[0]);
        float _y = float.Parse(userCustomStr[1]);
        float _z = float.Parse(userCustomStr[2]);

        // Corner 0 lies half a width forward along the wall and corner 1 half a width back, both
        // at the top; corner 2 is below corner 1 and corner 3 below corner 0. At a wall angle of 0
        // the corners differ only in x and y.
        _verts.Add(new Vector3(_x + Mathf.Cos(Mathf.Deg2Rad * wall_angle) * width / 2.0f, _y + height / 2.0f, _z + Mathf.Sin(Mathf.Deg2Rad * wall_angle) * width / 2.0f));
        _verts.Add(new Vector3(_x - Mathf.Cos(Mathf.Deg2Rad * wall_angle) * width / 2.0f, _y + height / 2.0f, _z - Mathf.Sin(Mathf.Deg2Rad * wall_angle) * width / 2.0f));
        _verts.Add(new Vector3(_x - Mathf.Cos(Mathf.Deg2Rad * wall_angle) * width / 2.0f, _y - height / 2.0f, _z - Mathf.Sin(Mathf.Deg2Rad * wall_angle) * width / 2.0f));
        _verts.Add(new Vector3(_x + Mathf.Cos(Mathf.Deg2Rad * wall_angle) * width / 2.0f, _y - height / 2.0f, _z + Mathf.Sin(Mathf.Deg2Rad * wall_angle) * width / 2.0f));

        // getp is given the top edge, from corner 1 to corner 0, with a spacing of 0.01 and
        // returns four points. The pair whose midpoint is farther from the wall's centre line is
        // kept.
        Vector2[] pvec = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(_verts[1].x, _verts[1].z),
              new Vector2(_verts[0].x, _verts[0].z), 0.01f);
        Vector2 pvec_1 = (pvec[0] + pvec[1]) / 2.0f;
        Vector2 pvec_2 = (pvec[3] + pvec[2]) / 2.0f;
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall_roomPointA, wall_roomPointB, pvec_1)
            > DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall_roomPointA, wall_roomPointB, pvec_2))
        {
            vList.Add(new Vector3(pvec[1].x, _verts[0].y, pvec[1].y));
            vList.Add(new Vector3(pvec[0].x, _verts[0].y, pvec[0].y));
        }
        else
        {
            vList.Add(new Vector3(pvec[2].x, _verts[0].y, pvec[2].y));
            vList.Add(new Vector3(pvec[3].x, _verts[0].y, pvec[3].y));
        }

        // The same selection is made for the bottom edge, from corner 3 to corner 2, so vList ends
        // up holding two top points followed by two bottom points.
        pvec = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(_verts[3].x, _verts[3].z),
              new Vector2(_verts[2].x, _verts[2].z), 0.01f);
        pvec_1 = (pvec[0] + pvec[1]) / 2.0f;
        pvec_2 = (pvec[3] + pvec[2]) / 2.0f;
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall_roomPointA, wall_roomPointB, pvec_1)
            > DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall_roomPointA, wall_roomPointB, pvec_2))
        {
            vList.Add(new Vector3(pvec[1].x, _verts[2].y, pvec[1].y));
            vList.Add(new Vector3(pvec[0].x, _verts[2].y, pvec[0].y));
        }
        else
        {
            vList.Add(new Vector3(pvec[2].x, _verts[2].y, pvec[2].y));
            vList.Add(new Vector3(pvec[3].x, _verts[2].y, pvec[3].y));
        }

        List<int> _triangleList = new List<int>();

        // Side _A uses one winding and every other side uses the reverse, so the two sides get
        // opposite front faces.
        if (userCustomDto.WallMeshName.Contains("_A"))
        {
            _triangleList.Add(0);
            _triangleList.Add(1);
            _triangleList.Add(2);

            _triangleList.Add(0);
            _triangleList.Add(2);
            _triangleList.Add(3);
        }
        else
        {
            _triangleList.Add(2);
            _triangleList.Add(1);
            _triangleList.Add(0);
            _triangleList.Add(3);
            _triangleList.Add(2);
            _triangleList.Add(0);
        }

        Vector3[] _vertices = new Vector3[vList.Count];//生成boolArray.Count个顶点
        Vector2[] _uv = new Vector2[vList.Count];//生成boolArray.Count个顶点uv,用于贴图。
        int[] _triangles;//生成3*_triangleList.Count个顶点序号
        _triangles = new int[_triangleList.Count];//生成3*_triangleList.Count个顶点序号

        for (int i = 0; i < _vertices.Length; i++)
        {
            _vertices[i].x = vList[i].x;
            _vertices[i].y = vList[i].y;
            _vertices[i].z = vList[i].z;

            // UVs start out as the world x and y of each vertex.
            _uv[i] = new Vector2(vList[i].x, vList[i].y);
        }
        for (int i = 0; i < _triangleList.Count; i++)
        {
            //获取网格三角和墙角顶点的关系
            //比如 网格1内的墙体角落按顺序为1,2,3 则网格1(前三位)则为 0，1，2
            //比如 网格2内的墙体角落按顺序为1,2,4 则网格2(前三位)则为 0，1，3
            _triangles[i] = _triangleList[i];
        }
        MeshFilter filter = null;
        filter = meshObj.GetComponent<MeshFilter>();
        filter.mesh = ShareMethods.DrawMesh(_vertices, _uv, _triangles);


        // The mesh is then refreshed for the record's width and height, with the height in scene
        // units passed as the third value.
        ShareMethods.AccordingLengWidthRefreshMesh(meshObj, _width, _height, _height / ShareMethods.exceptNum / ShareMethods.furnitureScale);

        // All existing MeshColliders are destroyed and one new collider is added. Destroy takes
        // effect at the end of the frame, so the old colliders still exist until then.
        var colliders = meshObj.GetComponents<MeshCollider>();
        if (colliders.Length > 0)
        {
            foreach (MeshCollider item in colliders)
            {
                UnityEngine.Object.Destroy(item);
            }
            meshObj.AddComponent<MeshCollider>();
        }
        else
        {
            meshObj.AddComponent<MeshCollider>();
        }


        // The texture scale is copied from the surface object that the record points to.
        GameObject gomy = CHouse3D.cHouse3D.GetCustomCurrentWallObj(userCustomDto);
        meshObj.GetComponent<Renderer>().material.mainTextureScale = gomy.GetComponent<Renderer>().material.mainTextureScale;
    }

    /// <summary>
    /// Builds a horizontal quad of the record's size, centred on the stored x and z. The stored y
    /// is not used, because the height is fixed by isFloor.
    /// </summary>
    public void CreateCustomImageMeshUV_FloorCenter(GameObject meshObj, HouseUsedCustomImage userCustomDto, float _width, float _height, bool isFloor)
    {
        if (meshObj.GetComponent<MeshFilter>() == null)
        {
            //声明一个MeshFilter组件
            meshObj.AddComponent<MeshFilter>();
            meshObj.AddComponent<MeshRenderer>();
        }
        // Floor images sit 0.011 above zero; ceiling images sit 0.001 below houseHeight, which is
        // used here without conversion.
        float _y = 0.011f;
        if (!isFloor)
        {
            _y = (float)ShareMethods.currentProgramData.houseHeight - 0.001f;
        }

        List<Vector3> _verts = new List<Vector3>();
        string[] userCustomStr = userCustomDto.coordinate.Split('_');
        float _x = float.Parse(userCustomStr[0]);
        float _z = float.Parse(userCustomStr[2]);

        // The corners run (-x, -z), (+x, -z), (+x, +z) and (-x, +z) around the centre, with width
        // along x and height along z.
        _verts.Add(new Vector3(_x - _width / (ShareMethods.exceptNum * ShareMethods.furnitureScale)/ 2.0f, _y, _z - _height / (ShareMethods.exceptNum * ShareMethods.furnitureScale) / 2.0f));
        _verts.Add(new Vector3(_x + _width / (ShareMethods.exceptNum * ShareMethods.furnitureScale) / 2.0f, _y, _z - _height / (ShareMethods.exceptNum * ShareMethods.furnitureScale) / 2.0f));
        _verts.Add(new Vector3(_x + _width / (ShareMethods.exceptNum * ShareMethods.furnitureScale) / 2.0f, _y, _z + _height / (ShareMethods.exceptNum * ShareMethods.furnitureScale) / 2.0f));
        _verts.Add(new Vector3(_x - _width / (ShareMethods.exceptNum * ShareMethods.furnitureScale) / 2.0f, _y, _z + _height / (ShareMethods.exceptNum * ShareMethods.furnitureScale) / 2.0f));

        List<int> _triangleList = new List<int>();
        // Floor and ceiling use opposite winding orders, so their front faces point in opposite
        // directions.
        if (isFloor)
        {
            _triangleList.Add(2);
            _triangleList.Add(1);
            _triangleList.Add(0);

            _triangleList.Add(3);
            _triangleList.Add(2);
            _triangleList.Add(0);
        }
        else
        {
            _triangleList.Add(0);
            _triangleList.Add(1);
            _triangleList.Add(2);

            _triangleList.Add(0);
            _triangleList.Add(2);
            _triangleList.Add(3);
        }
        Vector3[] _vertices = new Vector3[_verts.Count];//生成boolArray.Count个顶点
        Vector2[] _uv = new Vector2[_verts.Count];//生成boolArray.Count个顶点uv,用于贴图。
        int[] _triangles;//生成3*_triangleList.Count个顶点序号
        _triangles = new int[_triangleList.Count];//生成3*_triangleList.Count个顶点序号

        for (int i = 0; i < _vertices.Length; i++)
        {
            _vertices[i].x = _verts[i].x;
            _vertices[i].y = _verts[i].y;
            _vertices[i].z = _verts[i].z;

            // UVs are the world x and z of each vertex.
            _uv[i] = new Vector2(_verts[i].x, _verts[i].z);
        }
        for (int i = 0; i < _triangleList.Count; i++)
        {
            //获取网格三角和墙角顶点的关系
            //比如 网格1内的墙体角落按顺序为1,2,3 则网格1(前三位)则为 0，1，2
            //比如 网格2内的墙体角落按顺序为1,2,4 则网格2(前三位)则为 0，1，3
            _triangles[i] = _triangleList[i];
        }
        MeshFilter filter = null;
        filter = meshObj.GetComponent<MeshFilter>();
        filter.mesh = ShareMethods.DrawMesh(_vertices, _uv, _triangles);

        // As in CreateCustomImageMeshUV_Center, all existing colliders are destroyed and exactly
        // one new collider is added.
        var colliders = meshObj.GetComponents<MeshCollider>();
        if (colliders.Length > 0)
        {
            foreach (MeshCollider item in colliders)
            {
                UnityEngine.Object.Destroy(item);
            }
            meshObj.AddComponent<MeshCollider>();
        }
        else
        {
            meshObj.AddComponent<MeshCollider>();
        }
    }

    /// <summary>
    /// Builds a wall image from four given corners. When the chosen side has doors, windows or
    /// holes, the surface is split into strips so those openings stay uncovered.
    /// </summary>
    public void CreateCustomImageMeshUV(GameObject meshObj, RoomWallDto _wall, RoomWallUserCustomImage userCustomDto, Vector3[] vercs, float _width, float _height)
    {
        if (meshObj.GetComponent<MeshFilter>() == null)
        {
            //声明一个MeshFilter组件
            meshObj.AddComponent<MeshFilter>();
            meshObj.AddComponent<MeshRenderer>();
        }
        List<Vector3> vList = new List<Vector3>();
        for (int i = 0; i < vercs.Length; i++)
        {
        }
        // The top edge, from corner 1 to 0, and the bottom edge, from 3 to 2, are offset with getp
        // at 0.001, keeping the pair farther from the wall line. vList therefore starts with two
        // top points and two bottom points.
        Vector2[] pvec = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(vercs[1].x, vercs[1].z),
              new Vector2(vercs[0].x, vercs[0].z), 0.001f);
        RoomPointDto wall_roomPointDtoBegin;
        RoomPointDto wall_roomPointDtoEnd;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out wall_roomPointDtoBegin, out wall_roomPointDtoEnd);
        Vector2 wall_roomPointA = new Vector2((float)wall_roomPointDtoBegin.x, (float)wall_roomPointDtoBegin.y) / ShareMethods.exceptNum;
        Vector2 wall_roomPointB = new Vector2((float)wall_roomPointDtoEnd.x, (float)wall_roomPointDtoEnd.y) / ShareMethods.exceptNum;
        Vector2 pvec_1 = (pvec[0] + pvec[1]) / 2.0f;
        Vector2 pvec_2 = (pvec[3] + pvec[2]) / 2.0f;
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall_roomPointA, wall_roomPointB, pvec_1)
            > DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall_roomPointA, wall_roomPointB, pvec_2))
        {
            vList.Add(new Vector3(pvec[1].x, vercs[0].y, pvec[1].y));
            vList.Add(new Vector3(pvec[0].x, vercs[0].y, pvec[0].y));
        }
        else
        {
            vList.Add(new Vector3(pvec[2].x, vercs[0].y, pvec[2].y));
            vList.Add(new Vector3(pvec[3].x, vercs[0].y, pvec[3].y));
        }

        pvec = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(vercs[3].x, vercs[3].z),
              new Vector2(vercs[2].x, vercs[2].z), 0.001f);
        pvec_1 = (pvec[0] + pvec[1]) / 2.0f;
        pvec_2 = (pvec[3] + pvec[2]) / 2.0f;
        if (DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall_roomPointA, wall_roomPointB, pvec_1)
            > DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall_roomPointA, wall_roomPointB, pvec_2))
        {
            vList.Add(new Vector3(pvec[1].x, vercs[2].y, pvec[1].y));
            vList.Add(new Vector3(pvec[0].x, vercs[2].y, pvec[0].y));
        }
        else
        {
            vList.Add(new Vector3(pvec[2].x, vercs[2].y, pvec[2].y));
            vList.Add(new Vector3(pvec[3].x, vercs[2].y, pvec[3].y));
        }

        //记录是否有门窗
        List<int> _triangleList = new List<int>();
        bool doorWinStatus = false;
        // Openings are looked up only for a side named exactly WallMesh_A or WallMesh_B, and true
        // is passed for side A.
        if ((_wall.WallDoorList != null) || (_wall.WallWindowList != null) || (_wall.WallHoleList != null))
        {
            List<MyDoorWinInWall> myList = null;
            if (userCustomDto.WallMeshName == "WallMesh_A")
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out myList, true);
            }
            else if (userCustomDto.WallMeshName == "WallMesh_B")
            {
                CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out myList, false);
            }

            if (myList.Count > 0)
            {
                doorWinStatus = true;
            }
            // Indices 0 and 3 start the running left edge. currentTopFaceNum is the latest top
            // point and currentRightTriangleFaceNum the latest bottom point, and the next strip
            // connects to both.
            int currentTopFaceNum = 0;
            int currentRightTriangleFaceNum = 3;
            for (int i = 0; i < myList.Count; i++)
            {
                MyDoorWinInWall my = myList[i];
                float doorWinHeight = 0;
                float doorWinWidth = 0;
                float doorWinMarginFloor = 0;
                if (my._myDoor != null)
                {
                    string[] doorsize = my._myDoor.realSize.Split('_');
                    // realSize is split on '_': field 0 is the width and field 2 the height, each
                    // divided by furnitureScale and exceptNum. marginFloor is divided by exceptNum
                    // only.
                    doorWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorsize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    doorWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorsize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    doorWinMarginFloor = (float)my._myDoor.marginFloor / ShareMethods.exceptNum;
                }
                else if (my._myWin != null)
                {
                    string[] winsize = my._myWin.realSize.Split('_');
                    doorWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(winsize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    doorWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(winsize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    doorWinMarginFloor = (float)my._myWin.marginFloor / ShareMethods.exceptNum;
                }
                else if (my._myHole != null)
                {
                    string[] holesize = my._myHole.realSize.Split('_');
                    doorWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holesize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    doorWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holesize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    doorWinMarginFloor = (float)my._myHole.marginFloor / ShareMethods.exceptNum;
                }

                // These are the distances of the opening's left and right edges from the start of
                // the top edge. With marginLeft / exceptNum = 1.5 and a converted width of 0.8,
                // they are 1.1 and 1.9.
                float _width1 = (float)my.marginLeft / ShareMethods.exceptNum - doorWinWidth / 2;
                float _width2 = (float)my.marginLeft / ShareMethods.exceptNum + doorWinWidth / 2;

                // Points at the opening's left edge on the top and bottom lines close off the
                // strip to its left, using two triangles from the current top and bottom points.
                Vector3 hvec = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vList[0], vList[1], _width1);
                Vector3 hvec2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vList[3], vList[2], _width1);
                vList.Add(hvec);
                vList.Add(hvec2);
                _triangleList.Add(currentTopFaceNum);
                _triangleList.Add(vList.Count - 2);
                _triangleList.Add(vList.Count - 1);

                _triangleList.Add(currentTopFaceNum);
                _triangleList.Add(vList.Count - 1);
                _triangleList.Add(currentRightTriangleFaceNum);

                int beginNum = vList.Count - 2;
                int beginNum2 = vList.Count - 1;

                // If more than 0.01 of wall remains above the opening, a lintel strip is added
                // whose lower edge lies at the opening's top. With houseHeight 2.8, height 2.1 and
                // margin 0, that edge sits 0.7 below the top corner.
                if (ShareMethods.currentProgramData.houseHeight - (doorWinHeight + doorWinMarginFloor) > 0.01f)
                {
                    float _y = vercs[0].y - ((float)ShareMethods.currentProgramData.houseHeight - (doorWinHeight + doorWinMarginFloor));

                    Vector3 hvec3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vList[0], vList[1], _width2);
                    Vector3 hvec4 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vList[3], vList[2], _width2);
                    hvec4.y = _y;
                    Vector3 hvec5 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vList[0], vList[1], _width1);
                    hvec5.y = _y;

                    vList.Add(hvec3);
                    vList.Add(hvec4);
                    vList.Add(hvec5);
                    _triangleList.Add(beginNum);
                    _triangleList.Add(vList.Count - 3);
                    _triangleList.Add(vList.Count - 2);

                    _triangleList.Add(beginNum);
                    _triangleList.Add(vList.Count - 2);
                    _triangleList.Add(vList.Count - 1);
                    // The next strip's top-left point becomes the right end of the lintel's top.
                    currentTopFaceNum = vList.Count - 3;
                }
                else
                {
                    // Without a lintel, the next strip's top point is simply the opening's right
                    // edge on the top line.
                    Vector3 hvec4 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vList[0], vList[1], _width2);

                    vList.Add(hvec4);
                    currentTopFaceNum = vList.Count - 1;
                }

                // Likewise, a sill strip is added below an opening that starts more than 0.01
                // above the floor, at a y equal to the margin. Otherwise the new bottom point is
                // just the right edge on the bottom line.
                if (doorWinMarginFloor > 0.01f)
                {

                    float _y = doorWinMarginFloor;
                    Vector3 hvec5 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vList[3], vList[2], _width1);
                    hvec5.y = _y;
                    Vector3 hvec6 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vList[3], vList[2], _width2);
                    hvec6.y = _y;

                    Vector3 hvec7 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vList[3], vList[2], _width2);

                    vList.Add(hvec5);
                    vList.Add(hvec6);
                    vList.Add(hvec7);

                    _triangleList.Add(vList.Count - 3);
                    _triangleList.Add(vList.Count - 2);
                    _triangleList.Add(vList.Count - 1);
                    _triangleList.Add(vList.Count - 3);
                    _triangleList.Add(vList.Count - 1);
                    _triangleList.Add(beginNum2);
                    currentRightTriangleFaceNum = vList.Count - 1;
                }
                else
                {
                    Vector3 hvec7 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(vList[3], vList[2], _width2);

                    vList.Add(hvec7);
                    currentRightTriangleFaceNum = vList.Count - 1;
                }
                // After the last opening, the region from the current top and bottom points to
                // corners 1 and 2 closes the surface.
                if (i + 1 == myList.Count)
                {
                    _triangleList.Add(currentTopFaceNum);
                    _triangleList.Add(1);
                    _triangleList.Add(2);
                    _triangleList.Add(currentTopFaceNum);
                    _triangleList.Add(2);
                    _triangleList.Add(currentRightTriangleFaceNum);
                }
             }
        }
        // With no openings, the quad is two triangles over the four corners.
        if (!doorWinStatus)
        {
            _triangleList.Add(0);
            _triangleList.Add(1);
            _triangleList.Add(2);

            _triangleList.Add(0);
            _triangleList.Add(2);
            _triangleList.Add(3);
        }




        Vector3[] _vertices = new Vector3[vList.Count];//生成boolArray.Count个顶点
        Vector2[] _uv = new Vector2[vList.Count];//生成boolArray.Count个顶点uv,用于贴图。
        int[] _triangles;//生成3*_triangleList.Count个顶点序号
        _triangles = new int[_triangleList.Count];//生成3*_triangleList.Count个顶点序号

        for (int i = 0; i < _vertices.Length; i++)
        {
            _vertices[i].x = vList[i].x;
            _vertices[i].y = vList[i].y;
            _vertices[i].z = vList[i].z;

            _uv[i] = new Vector2(vList[i].x, vList[i].y);
        }
        for (int i = 0; i < _triangleList.Count; i++)
        {
            //获取网格三角和墙角顶点的关系
            //比如 网格1内的墙体角落按顺序为1,2,3 则网格1(前三位)则为 0，1，2
            //比如 网格2内的墙体角落按顺序为1,2,4 则网格2(前三位)则为 0，1，3
            _triangles[i] = _triangleList[i];
        }
        MeshFilter filter = null;
        filter = meshObj.GetComponent<MeshFilter>();
        filter.mesh = ShareMethods.DrawMesh(_vertices, _uv, _triangles);

        // Here only one MeshCollider is removed before a new one is added.
        if (meshObj.GetComponent<MeshCollider>() != null)
        {
            UnityEngine.Object.Destroy(meshObj.GetComponent<MeshCollider>());
            meshObj.AddComponent<MeshCollider>();
        }
        else
        {
            meshObj.AddComponent<MeshCollider>();
        }

        // The mesh is refreshed with the full house height as the third value.
        ShareMethods.AccordingLengWidthRefreshMesh(meshObj, _width, _height, (float)ShareMethods.currentProgramData.houseHeight);
        
    }

    /// <summary>
    /// Searches each wall parent whose name contains wallname, in all3DWallParent order, and
    /// returns the first child whose name equals wallchildname exactly; it returns null if no match
    /// is found.
    /// </summary>
    public GameObject returnWallChildObj(string wallname, string wallchildname)
    {
        foreach (GameObject go in CHouse3D.all3DWallParent)
        {
            if (go.name.Contains(wallname))
            {
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    if (go.transform.GetChild(i).name == wallchildname)
                    {
                        return go.transform.GetChild(i).gameObject;
                    }
                }
            }
        }
        return null;


    }

    /// <summary>
    /// Download callback for custom images. A null texture or target does nothing; otherwise the
    /// texture is set on the target, and the target becomes currentChooseProduct.
    /// </summary>
    public void DownLoadCustomTextureCallBack(Texture2D tex, GameObject obj)
    {
        if (tex != null && obj != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = tex;
            CHouse3D.cHouse3D.currentChooseProduct = obj;
            // Floor targets are named by their room GUID, so the matching 2D plan floor gets
            // defWallMat and the same texture.
            if (obj.CompareTag("Floor"))
            {
                RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(obj.name);

                if (roomDto != null)
                {
                    GameObject floor2DObj = ShareMethods.GetFloorGObj(roomDto.gUID);
                    if (floor2DObj != null)
                    {
                        floor2DObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        floor2DObj.GetComponent<Renderer>().material.mainTexture = tex;
                    }
                }
            }
        }
    }

    #endregion

    #region 贴图拖拽
    /// <summary>
    /// Applies a skirting or crown product dropped at pos. Only the nearest hit counts, and
    /// TypeManager.checkType must accept the product sort for the hit tag. At the end,
    /// fnDragProDontAdd is told whether nothing was added.
    /// </summary>
    private IEnumerator CreateTiJiaoXianAndDingXian(Vector2 pos, Products proLocal)
    {
        // This first download call has no callback and no target and runs before the raycast, so
        // it starts whether or not the drop lands on a wall.
        DownloadManage.downloadManage.downloadTestureAsset2(proLocal.FloorTexturedownloadURL, 0, null, 0,
          null,
          null, proLocal);
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
        bool isAlertDontAdd = true;
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            GameObject floorObj = hit.transform.gameObject;
            // The hit surface's colour is set back to oldColor (white), and its parent's name is
            // used as the wall GUID.
            floorObj.GetComponent<Renderer>().material.color = oldColor;
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(floorObj.transform.parent.name);
            if (TypeManager.checkType(proLocal.proSort, floorObj.tag.ToLower(), string.Empty))
            {
                isAlertDontAdd = false;
                GameObject _createGObj = null;
                string _name = null;

                // _name is the wall GUID followed by _a or _b, depending on the hit side, and is
                // matched against existing strip names ignoring case.
                if (floorObj.name.ToLower().Contains("_a"))
                {
                    _name = wall.gUID + "_a";
                }
                else if (floorObj.name.ToLower().Contains("_b"))
                {
                    _name = wall.gUID + "_b";
                }

                if (proLocal.proSort == ProduceSortList.defaultTiJiaoXian)
                {
                    // An existing strip for this side is looked up by name under the matching
                    // parent, so a second drop retextures that strip instead of creating another
                    // one.
                    for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
                    {
                        GameObject temp = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                        if (temp.name.ToLower().Contains(_name.ToLower()))
                        {
                            _createGObj = temp;
                            break;
                        }
                    }
                }
                else if (proLocal.proSort == ProduceSortList.defaultDingXian)
                {
                    for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
                    {
                        GameObject temp = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
                        if (temp.name.ToLower().Contains(_name.ToLower()))
                        {
                            _createGObj = temp;
                            break;
                        }
                    }
                }
                if (_createGObj == null)
                {
                    if (proLocal.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        // A new strip takes the room's stored height. A room without one gets 10,
                        // which is also written back so later strips in that room match it.
                        int height = 10;
                        RoomDto currRoom = ShareMethods.GetWallMeshInRoom(wall, floorObj);
                        if (currRoom.tiJiaoXianHeight > 0)
                        {
                            height = currRoom.tiJiaoXianHeight;
                        }
                        else
                        {
                            currRoom.tiJiaoXianHeight = height;
                        }
                        CreateTiJiaoXianGObj(wall, _name, floorObj, proLocal, height, out _createGObj, true);
                    }
                    else if (proLocal.proSort == ProduceSortList.defaultDingXian)
                    {
                        int height = 10;
                        RoomDto currRoom = ShareMethods.GetWallMeshInRoom(wall, floorObj);
                        if (currRoom.dingXianheight > 0)
                        {
                            height = currRoom.dingXianheight;
                        }
                        else
                        {
                            currRoom.dingXianheight = height;
                        }
                        CreateDingXianGObj(wall, _name, floorObj, proLocal, height, out _createGObj, true);
                    }
                }
                else
                {
                    if (proLocal.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        if (floorObj.name.ToLower().Contains("_a"))
                        {
                            // Undo is recorded only when the product actually changes, but the ID
                            // is written either way.
                            if (wall.WallMeshATiJiaoXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshATiJiaoXianTexture, wall, null, null, null, null, null, null, null);
                            }
                            wall.WallMeshATiJiaoXianID = proLocal.ID;
                        }
                        else if (floorObj.name.ToLower().Contains("_b"))
                        {
                            if (wall.WallMeshBTiJiaoXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshBTiJiaoXianTexture, wall, null, null, null, null, null, null, null);
                            }
                            wall.WallMeshBTiJiaoXianID = proLocal.ID;
                        }
                    }
                    else if (proLocal.proSort == ProduceSortList.defaultDingXian)
                    {
                        if (floorObj.name.ToLower().Contains("_a"))
                        {
                            if (wall.WallMeshADingXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshADingXianTexture, wall, null, null, null, null, null, null, null);
                            }
                            wall.WallMeshADingXianID = proLocal.ID;
                        }
                        else if (floorObj.name.ToLower().Contains("_b"))
                        {
                            if (wall.WallMeshBDingXianID != proLocal.ID)
                            {
                                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeMeshBDingXianTexture, wall, null, null, null, null, null, null, null);
                            }
                            wall.WallMeshBDingXianID = proLocal.ID;
                        }
                    }
                }
                //线程下载图片并贴图
                DownloadManage.downloadManage.downloadTestureAsset2(proLocal.FloorTexturedownloadURL, 0, null, 0,
                   new DownloadManage.DownLoadTextureCallBack(DownLoadWallTextureCallBacks),
                    _createGObj, proLocal);
                // One frame passes before the result is reported.
                yield return 0;
            }
        }
        // isAlertDontAdd stays true when nothing was hit or when the type check failed.
        CSencesController.Instance.fnDragProDontAdd(isAlertDontAdd);
    }

    #region 创建下载图片踢脚线和顶线
    //创建踢脚线
    public void CreateTiJiaoXianGObj(RoomWallDto wall, string name, GameObject hitWallMesh, Products proLocal, int height, out GameObject GObj, bool IsRecord)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateTiJiaoXianGObj begin");
        // A copy of the tijiaoxian template is parented, tagged, and named name + "_TiJiaoXian".
        // The side comes from _b or _a in name, and that side's product ID and height are written
        // to the wall, with undo recorded when IsRecord is true.
        GObj = UnityEngine.Object.Instantiate(GlobalObject.tijiaoxian) as GameObject;
        GObj.transform.parent = GlobalObject.tijiaoxianParent.transform;
        GObj.tag = "TiJiaoXian";

        if (name.ToLower().Contains("_b"))
        {
            GObj.name = name + "_TiJiaoXian";
            wall.WallMeshBTiJiaoXianID = proLocal.ID;
            wall.WallMeshBTiJiaoXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddMeshBTiJiaoXian, wall, null, null, null, null, null, null, null);
            }
        }
        else if (name.ToLower().Contains("_a"))
        {
            GObj.name = name + "_TiJiaoXian";
            wall.WallMeshATiJiaoXianID = proLocal.ID;
            wall.WallMeshATiJiaoXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddMeshATiJiaoXian, wall, null, null, null, null, null, null, null);
            }
        }
        // height is in the same units as the room values and is divided by exceptNum for the mesh.
        CreateTiJiaoXianAndDingXianMesh(GObj, wall, height / ShareMethods.exceptNum, true, hitWallMesh);
        ShareMethods.shareMethods.AddLogStrMessage("CreateTiJiaoXianGObj end");
    }

    /// <summary>
    /// Works like CreateTiJiaoXianGObj but for a crown strip: it instantiates the same tijiaoxian
    /// template, parents it under dingxianParent, tags it DingXian and writes the DingXian fields
    /// of the wall.
    /// </summary>
    public void CreateDingXianGObj(RoomWallDto wall, string name, GameObject hitWallMesh, Products proLocal, int height, out GameObject GObj, bool IsRecord)
    {
        GObj = UnityEngine.Object.Instantiate(GlobalObject.tijiaoxian) as GameObject;
        GObj.transform.parent = GlobalObject.dingxianParent.transform;
        GObj.tag = "DingXian";
        if (name.ToLower().Contains("_b"))
        {
            GObj.name = name + "_DingXian";
            wall.WallMeshBDingXianID = proLocal.ID;
            wall.WallMeshBDingXianHeight = height;

            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddMeshBDingXian, wall, null, null, null, null, null, null, null);
            }
        }
        else if (name.ToLower().Contains("_a"))
        {
            GObj.name = name + "_DingXian";
            wall.WallMeshADingXianID = proLocal.ID;
            wall.WallMeshADingXianHeight = height;
            if (IsRecord)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddMeshADingXian, wall, null, null, null, null, null, null, null);
            }
        }
        CreateTiJiaoXianAndDingXianMesh(GObj, wall, height / ShareMethods.exceptNum, false, hitWallMesh);
    }

    /// <summary>
    /// Positions a strip along one wall side and builds its mesh: a thin band jiaoXianHeight high
    /// along the chosen edge, with gaps wherever openings reach into it.
    /// </summary>
    public void CreateTiJiaoXianAndDingXianMesh(GameObject GObj, RoomWallDto _wall, float jiaoXianHeight, bool isTiJiaoXian, GameObject hitWallMesh)
    {
        //计算墙体旋转角度及位置
        GObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // Rotation is reset first so the wall angle is applied from zero; side B turns a further
        // 180 degrees.
        if (GObj.name.ToLower().Contains("_b"))
        {
            GObj.transform.Rotate(0, -(ShareMethods.GetWallAngle(null, _wall.gUID) + 180), 0);
        }
        else if (GObj.name.ToLower().Contains("_a"))
        {
            GObj.transform.Rotate(0, -ShareMethods.GetWallAngle(null, _wall.gUID), 0);
        }
        {
            MeshFilter filter = hitWallMesh.GetComponent<MeshFilter>();
            Vector3 wallMesh_PointA;
            Vector3 wallMesh_PointB;
            if (isTiJiaoXian)
            {
                // Skirting follows vertices 3 and 2 of the hit wall mesh. Crown strips use
                // vertices 1 and 0, taken from the highest live waist line on the same side when
                // its 3D object exists and from the hit wall mesh otherwise.
                wallMesh_PointA = filter.mesh.vertices[3];
                wallMesh_PointB = filter.mesh.vertices[2];
            }
            else
            {
                float bottomMarginFloor = 0;
                YaoXianDto _yaoxiandto = null;
                foreach (YaoXianDto yaoXianDto in _wall.YaoXianList)
                {
                    if (yaoXianDto.DeleteStatus == 1) { continue; }
                    // The strip name has the form wallGUID_side_kind, so field 1 is "a" or "b" and
                    // is matched against the waist line's side. Only margins above 0 can be
                    // picked.
                    if (GObj.name.Split('_')[1].ToLower() == yaoXianDto.WallMeshName.ToLower() && bottomMarginFloor < yaoXianDto.MarginFloor)
                    {
                        bottomMarginFloor = yaoXianDto.MarginFloor;
                        _yaoxiandto = yaoXianDto;
                    }
                }
                if (_yaoxiandto != null)
                {
                    GameObject go = ShareMethods.GetProduct3DGObj(_yaoxiandto.WallTex.GUID);
                    if (go != null)
                    {
                        wallMesh_PointA = go.GetComponent<MeshFilter>().mesh.vertices[1];
                        wallMesh_PointB = go.GetComponent<MeshFilter>().mesh.vertices[0];
                    }
                    else
                    {
                        wallMesh_PointA = filter.mesh.vertices[1];
                        wallMesh_PointB = filter.mesh.vertices[0];
                    }
                }
                else
                {
                    wallMesh_PointA = filter.mesh.vertices[1];
                    wallMesh_PointB = filter.mesh.vertices[0];
                }
            }

            // The strip is centred on the edge and pushed 0.007 along its local forward axis. It
            // is then shifted by half its height, up for skirting or down for crown strips, so one
            // long edge lies on the wall edge.
            Vector3 vec3 = Vector3.MoveTowards(wallMesh_PointA, wallMesh_PointB, Vector3.Distance(wallMesh_PointA, wallMesh_PointB) / 2);//得到A B两点的中间点
            GObj.transform.position = vec3;
            //画实时候距离墙的距离
            GObj.transform.position += GObj.transform.TransformDirection(Vector3.forward * 0.007f);
            if (isTiJiaoXian)
            {
                GObj.transform.position += GObj.transform.TransformDirection(Vector3.up * jiaoXianHeight / 2);
            }
            else
            {
                GObj.transform.position += GObj.transform.TransformDirection(Vector3.down * jiaoXianHeight / 2);
            }
            float wallheight = (float)ShareMethods.currentProgramData.houseHeight;
            //此学员中是否有窗和门
            List<int> triangleList = new List<int>();
            // The band is 0.02 longer than the edge, so a 3.0 edge gives vertices at x = -1.51 and
            // 1.51. Scale y is the strip height, which makes the unit-high vertices from -0.5 to
            // 0.5 jiaoXianHeight tall; scale z is -0.01.
            float wall_long = Vector3.Distance(wallMesh_PointA, wallMesh_PointB) + 0.02f;
            float _meshx = 1;
            float _meshy = jiaoXianHeight;
            float _meshz = -0.01f;//设置模型厚度的地方 0.01m
            GObj.transform.localScale = new Vector3(_meshx, _meshy, _meshz);//设置模型旋转的大小
            List<Vector3> verts = new List<Vector3>();
            verts.Add(new Vector3(-wall_long / 2.0f, 0.5f, -0.5f));
            verts.Add(new Vector3(wall_long / 2.0f, 0.5f, -0.5f));
            verts.Add(new Vector3(wall_long / 2.0f, -0.5f, -0.5f));
            verts.Add(new Vector3(-wall_long / 2.0f, -0.5f, -0.5f));

            bool doorWinStatus = false;//判断此墙体是否存在门窗
            // Here the opening lists must also be non-empty, and side _b calls
            // GetDoorWinListByWall with true.
            if ((_wall.WallDoorList != null && _wall.WallDoorList.Count > 0) || (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0) || (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0))
            {
                List<MyDoorWinInWall> myList = null;
                if (GObj.name.ToLower().Contains("_b"))
                {
                    CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out myList, true);
                }
                else if (GObj.name.ToLower().Contains("_a"))
                {
                    CHouse3D.cHouse3D.GetDoorWinListByWall(_wall, out myList, false);
                }
                int currentTopFaceNum = 0;
                int currentRightTriangleFaceNum = 3;

                // Runs backward so that Remove does not skip any entries. Skirting drops openings
                // that start above its height; crown strips drop openings whose top is farther
                // below the ceiling than the strip height. A door at margin 0 stays for skirting.
                for (int i = myList.Count - 1; i >= 0; i--)
                {
                    MyDoorWinInWall my = myList[i];

                    float doorWinHeight = 0;
                    float doorWinMarginFloor = 0;
                    if (my._myDoor != null)
                    {
                        string[] doorsize = my._myDoor.realSize.Split('_');
                        doorWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorsize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        doorWinMarginFloor = (float)my._myDoor.marginFloor / ShareMethods.exceptNum;
                    }
                    else if (my._myWin != null)
                    {
                        string[] winsize = my._myWin.realSize.Split('_');
                        doorWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(winsize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        doorWinMarginFloor = (float)my._myWin.marginFloor / ShareMethods.exceptNum;
                    }
                    else if (my._myHole != null)
                    {
                        string[] holesize = my._myHole.realSize.Split('_');
                        doorWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holesize[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                        doorWinMarginFloor = (float)my._myHole.marginFloor / ShareMethods.exceptNum;
                    }

                    if (isTiJiaoXian && doorWinMarginFloor > jiaoXianHeight)
                    {
                        myList.Remove(my);
                        continue;
                    }
                    else if (!isTiJiaoXian && (wallheight - (doorWinMarginFloor + doorWinHeight)) > jiaoXianHeight)
                    {
                        myList.Remove(my);
                        continue;
                    }

                }

                // Each remaining opening cuts the band: the strip to its left is closed with two
                // triangles, and its right-edge points become the start of the next strip. Both
                // edge distances are shifted by 0.05 along the band.
                for (int i = 0; i < myList.Count; i++)
                {
                    doorWinStatus = true;
                    MyDoorWinInWall my = myList[i];

                    float doorWinWidth = 0;
                    if (my._myDoor != null)
                    {
                        string[] doorsize = my._myDoor.realSize.Split('_');
                        doorWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorsize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    }
                    else if (my._myWin != null)
                    {
                        string[] winsize = my._myWin.realSize.Split('_');
                        doorWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(winsize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    }
                    else if (my._myHole != null)
                    {
                        string[] holesize = my._myHole.realSize.Split('_');
                        doorWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holesize[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
                    }

                    float _width = (float)my.marginLeft / ShareMethods.exceptNum - doorWinWidth / 2 + 0.05f;
                    float _width2 = (float)my.marginLeft / ShareMethods.exceptNum + doorWinWidth / 2 + 0.05f;

                    Vector3 hvec = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(verts[0], verts[1], _width);
                    Vector3 hvec2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(verts[3], verts[2], _width);

                    verts.Add(hvec);
                    verts.Add(hvec2);
                    triangleList.Add(currentTopFaceNum);
                    triangleList.Add(verts.Count - 2);
                    triangleList.Add(verts.Count - 1);

                    triangleList.Add(currentTopFaceNum);
                    triangleList.Add(verts.Count - 1);
                    triangleList.Add(currentRightTriangleFaceNum);

                    Vector3 hvec3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(verts[0], verts[1], _width2);
                    Vector3 hvec4 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(verts[3], verts[2], _width2);

                    verts.Add(hvec3);
                    verts.Add(hvec4);
                    currentTopFaceNum = verts.Count - 2;
                    currentRightTriangleFaceNum = verts.Count - 1;

                    // The last opening's right edge is joined to corners 1 and 2 to finish the
                    // band.
                    if (i + 1 == myList.Count)
                    {
                        triangleList.Add(currentTopFaceNum);
                        triangleList.Add(1);
                        triangleList.Add(2);
                        triangleList.Add(currentTopFaceNum);
                        triangleList.Add(2);
                        triangleList.Add(currentRightTriangleFaceNum);
                    }
                }
            }
            if (doorWinStatus == false)
            {
                triangleList.Add(0);
                triangleList.Add(1);
                triangleList.Add(2);

                triangleList.Add(0);
                triangleList.Add(2);
                triangleList.Add(3);
            }

            //生成模型
            Vector3[] _vertices = new Vector3[verts.Count];//生成boolArray.Count个顶点
            Vector2[] _uv = new Vector2[verts.Count];//生成boolArray.Count个顶点uv,用于贴图。
            int[] _triangles;//生成3*_triangleList.Count个顶点序号
            _triangles = new int[triangleList.Count];//生成3*_triangleList.Count个顶点序号
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices[i].x = verts[i].x;
                _vertices[i].y = verts[i].y;
                _vertices[i].z = verts[i].z;

                // V is y + 0.5, so the band's UVs run from 0 at the bottom to 1 at the top.
                _uv[i] = new Vector2(verts[i].x, verts[i].y + 0.5f);
            }
            for (int i = 0; i < triangleList.Count; i++)
            {
                //获取网格三角和墙角顶点的关系
                //比如 网格1内的墙体角落按顺序为1,2,3 则网格1(前三位)则为 0，1，2
                //比如 网格2内的墙体角落按顺序为1,2,4 则网格2(前三位)则为 0，1，3
                _triangles[i] = triangleList[i];
            }
            MeshFilter filter2 = null;
            filter2 = GObj.GetComponent<MeshFilter>();
            filter2.mesh = ShareMethods.DrawMesh(_vertices, _uv, _triangles);

            //给踢脚线点击时用到的
            GObj.GetComponent<BoxCollider>().size = new Vector3(wall_long, 3.0f, 1.0f);
            // The texture repeats twice along the band and once across it.
            GObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(2f, 1f);
            //底部踢脚线以下的已经创建的腰线是不是要往上移动
            if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
            {
                // Any waist lines on this wall are refreshed after the strip changes.
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(_wall, false);
            }
        }
    }
    #endregion

    /// <summary>
    /// Download callback for wall textures. A null target returns and a null texture changes
    /// nothing. Non-wall targets such as strips only receive the texture; wall sides also get
    /// defWallMat, a mesh refresh, and their texture ID recorded.
    /// </summary>
    public void DownLoadWallTextureCallBacks(Texture2D texture, GameObject obj, Products proLocal, string downloadURL)
    {
        if (obj == null)
        {
            return;
        }
        if (texture != null)
        {
            if (obj.CompareTag("Wall"))
            {
                obj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                float _resetMaterialX = 1;
                float _resetMaterialY = 1;
                // Whole-wall products skip ReturnCurrentWallScale, so both scale values stay at 1.
                if (proLocal.proSort != ProduceSortList.defaultZhengQiang)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.ReturnCurrentWallScale(obj.transform.parent.name, (int)(ShareMethods.currentProgramData.houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale), texture, proLocal.ID, out _resetMaterialX, out _resetMaterialY);
                }

                RoomWallDto dto = ShareMethods.GetWallDataByGUID(obj.transform.parent.name);

                // Starts at the house height and drops to the lowest live waist line on this side,
                // in scene units. The side comes from field 1 of the mesh name, so "WallMesh_A"
                // gives "a".
                float bottomMarginFloor = (float)ShareMethods.currentProgramData.houseHeight;
                foreach (YaoXianDto yaoXianDto in dto.YaoXianList)
                {
                    if (yaoXianDto.DeleteStatus == 1) { continue; }
                    if (obj.name.Split('_')[1].ToLower() == yaoXianDto.WallMeshName.ToLower())
                    {
                        if (yaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < bottomMarginFloor)
                        {
                            bottomMarginFloor = yaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                        }
                    }
                }

                if (texture != null)
                {
                    ShareMethods.Refresh3DWallMesh(obj, texture, bottomMarginFloor, false, null);
                }

                if (obj.name.Contains("WallMesh_A"))
                {
                    dto.WallmeshATextureID = proLocal.ID;
                }
                else if (obj.name.Contains("WallMesh_B"))
                {
                    dto.WallmeshBTextureID = proLocal.ID;
                }
            }

            obj.GetComponent<Renderer>().material.mainTexture = texture;
        }
    }
    //专家方案下载并赋值贴图
    public IEnumerator DownLoadTexture(GameObject furniture, Products cProduct)
    {
        // cProduct takes priority; productParms is used only when it is null.
        Products cProDto = null;
        
        if (cProduct != null)
        {
            cProDto = cProduct;
        }
        else
        {
            cProDto = productParms;
        }
        // Only the grandchildren under the first child are textured, skipping names that contain
        // xnt and objects without a Renderer.
        if (furniture.transform.childCount > 0)
        {
            GameObject subObj = furniture.transform.GetChild(0).gameObject;
            if (subObj != null)
            {
                int count = subObj.transform.childCount;
                for (int i = 0; i < count; i++)
                {
                    if (subObj != null && subObj.transform.GetChild(i)!=null)
                    {
                        GameObject childobj = subObj.transform.GetChild(i).gameObject;
                        if (!childobj.name.ToLower().Contains("xnt") && childobj.GetComponent<Renderer>() != null)
                        {
                            if (cProDto.ModelList != null && cProDto.ModelList.Count > 0 && cProDto.ModelList[0].ModelMakeUPList != null && cProDto.ModelList[0].ModelMakeUPList.Count > 0)
                            {
                                // Waits for this child's shader setup before starting its image
                                // download, so the children are processed one after another.
                                yield return StartCoroutine(ShareMethods.shareMethods.SetChildGObjShader(childobj, cProDto.ModelList[0].ModelMakeUPList[0].TextureList, cProDto));
                                //如果存在图片，则还需要贴图
                                if (cProDto.ModelList[0].ModelMakeUPList[0].ImageU3DUrl != null && cProDto.ModelList[0].ModelMakeUPList[0].ImageU3DUrl.Length > 0)
                                {
                                    //下载一套家具中某一套不同的颜色背景的图片地址
                                    ProductModelTextures proModelMakeUP = cProDto.ModelList[0].ModelMakeUPList[0];
                                    // 下载并给家具设置贴图
                                    DownloadManage.downloadManage.downloadTestureAsset2(proModelMakeUP.ImageU3DUrl, proModelMakeUP.ImageU3DFileResourceSize,
                                       proModelMakeUP.smallImageU3DUrl, proModelMakeUP.smallImageU3DUrlResourceSize,
                                      new DownloadManage.DownLoadTextureCallBack(DownLoadMainTextureCallBacks), childobj, cProDto);
                                    // Opaque tints are set to white right away so the downloaded
                                    // texture shows in its own colours; partly transparent colours
                                    // keep their tint.
                                    if (childobj != null && childobj.GetComponent<Renderer>().material.HasProperty("_Color"))
                                    {
                                        if (childobj.GetComponent<Renderer>().material.color.a >= 1.0f)
                                        {
                                            childobj.GetComponent<Renderer>().material.color = Color.white;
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
    /// Applies a furniture texture and, as in DownLoadTexture, whitens the colour only when its
    /// alpha is 1 or more. A null texture or target does nothing.
    /// </summary>
    public void DownLoadMainTextureCallBacks(Texture2D texture, GameObject obj, Products productParms, string downloadURL)
    {
        if (texture != null && obj != null)
        {
            obj.GetComponent<Renderer>().material.mainTexture = texture;
            if (obj.GetComponent<Renderer>().material.HasProperty("_Color"))
            {
                if (obj.GetComponent<Renderer>().material.color.a >= 1.0f)
                {
                    obj.GetComponent<Renderer>().material.color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Textures the children of the first child whose names contain 01, using the product's first
    /// make-up image, one child per frame. Children whose names contain 02 get no download.
    /// </summary>
    public IEnumerator DownLoadTextureQiangDong(GameObject furniture, Products d3ProDto)
    {
        if (furniture.transform.childCount > 0)
        {

            for (int i = 0; i < furniture.transform.GetChild(0).childCount; i++)
            {
                GameObject childobj = furniture.transform.GetChild(0).GetChild(i).gameObject;
                if (!childobj.name.ToLower().Contains("xnt") && childobj.GetComponent<Renderer>() != null)
                {
                    if (childobj.name.Contains("01"))
                    {
                        //下载一套家具中某一套不同的颜色背景的图片地址
                        ProductModelTextures proModelMakeUP = d3ProDto.ModelList[0].ModelMakeUPList[0];
                        // 下载并给家具设置贴图
                        DownloadManage.downloadManage.downloadTestureAsset2(proModelMakeUP.ImageU3DUrl, proModelMakeUP.ImageU3DFileResourceSize
                            , proModelMakeUP.smallImageU3DUrl, proModelMakeUP.smallImageU3DUrlResourceSize,
                          new DownloadManage.DownLoadTextureCallBack(DownLoadMainTextureCallBacks), childobj, d3ProDto);
                    }
                    else if (childobj.name.Contains("02"))
                    {
                    }
                    // Yields after each eligible child, whichever branch it took.
                    yield return 0;
                }
            }
        }
    }
    #endregion  
}
