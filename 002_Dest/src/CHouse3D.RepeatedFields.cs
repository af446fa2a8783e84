/*
 * Shared state for CHouse3D's cloud-render, lighting and panorama modes: camera, mode flags,
 * panorama objects, saved room lighting, and the ceiling objects whose shaders those modes swap.
 */
using UnityEngine;
using System.Collections.Generic;
using Util;
using DilitechUnityShare;
using LitJson;


public partial class CHouse3D : MonoBehaviour
{
    public GameObject _3DCamera;

    public GameObject _3DTarget;

    public bool cloudRenderStatus;

    [HideInInspector]
    public bool isSetCloudLight = false;

    public GameObject quanJingObj;
    public GameObject quanJingQiuObj;
    public bool isCheckQuanJingIn2D;
    //默认的全景贴图
    public Texture2D cTestQuanJing;
    [HideInInspector]
    public bool isSetQuanJingCamera = false;

    /// <summary>
    /// Set when a panorama download starts, so that closing the panorama can remove this URL from
    /// the download list and the texture cache.
    /// </summary>
    string curPanoramaURL = "";
    string curPanoramSolutionID = "";
    private float exceptNum = 0f;
    [HideInInspector]
    public OriginalRoomLight originalRoomLightData;
    public static List<GameObject> all3DCeilingParent = new List<GameObject>();

    public static bool isShowHideWallSwitch = false;

}
