/*
 * Bridges the native app shell and the Unity scene in both directions. Public instance methods
 * receive one string, or nothing, from the native side. Most hand it straight to the
 * CSencesController singleton; a few parse it or set flags on ShareMethods or DrawRoomScript
 * themselves. Most public static methods go the other way: they first ask
 * ShareMethods.CheckPlatformIsiOS(), then ShareMethods.isIOSandAndroid() picks either the matching
 * private extern bound with DllImport("__Internal") or UnityCallAndroid, which calls a Java static
 * method of the same name. Payloads are plain strings: JSON, flags such as "0"/"1" or
 * "true"/"false", or an empty string or null where the native function takes no argument.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Class CUserInterface.
/// </summary>
public class CUserInterface: MonoBehaviour
{
    /// <summary>
    /// iOS的原生代码
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickMessage2D(string strMessage);

    /// <summary>
    /// iOS双击产品 原生代码
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseDoubleClickProsMessage2D(string strMessage);

    /// <summary>
    /// iOS的原生代码 (2014-11-21)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickMessage3D(string strMessage);

    /// <summary>
    /// iOS的喷花编辑原生代码 (2014-11-21)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickEventSucai3D(string strMessage);

    /// <summary>
    /// iOS的原生代码function _HouseChickHoleMessage3D(strMessage)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickHoleMessage3D(string strMessage);

    /// <summary>
    /// iOS的原生代码function _HouseChickFurredCeilingMessage
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickFurredCeilingMessage3D(string strMessage);

    /// <summary>
    /// iOS的原生代码function _HouseChickShadowMessage3D
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickShadowMessage3D(string strMessage);

    /// <summary>
    /// iOS的原生代码 _YaoXianMessageToiOS
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _YaoXianMessageToiOS(string strMessage);

    /// <summary>
    /// iOS的原生代码function _HouseChickCeilingLightMessage
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickCeilingLightMessage3D(string strMessage);

    /// <summary>
    /// iOS的原生代码function _HouseChickSculptureMessage3D
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickSculptureMessage3D(string strMessage);

    /// <summary>
    /// iOS的原生代码f_HouseChickWallDecorMessage3D
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickWallDecorMessage3D(string strMessage);

    /// <summary>
    /// iOS的原生代码_HouseChickCustomImageMessage3D
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickCustomImageMessage3D(string strMessage);

    /// <summary>
    /// 立面摆放结束时，回调2d判断是否能进入3d
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ZoomIn2DTheRoom();

    //function _SlideIn2DTheRoom()
    [DllImport("__Internal")]
    private static extern void _SlideIn2DTheRoom();

    /// <summary>
    /// 关闭支持自由绘画界面时，调用iOS.(点击关闭按钮光非自由绘画的选择房间是否成功)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CloseRoomInFreeDraw(string strMessage);

    /// <summary>
    /// function _IsShowNoopsuchePutButton()当选择方块后，判断金枪侧边栏是否显示摆放按钮(传入的字符串是1、0)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _IsShowNoopsuchePutButton(string strMessage);

    /// <summary>
    /// function _IsApplyNoopsuchePut()调用ios看户型里面有没有门
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _IsApplyNoopsuchePut(string strMessage);

    /// <summary>
    /// //调用iOS，返回当前选中的产品的ID
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ShowNoopsuchePutUnAddProductID(string strMessage);

    /// <summary>
    /// U3D调用iOS接口.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _WindowAndDoorChickMessage2D(string strMessage);

    /// <summary>
    /// Chicks the room message2 d.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _RoomChickMessage2D(string strMessage);

    /// <summary>
    /// U3D3d调用iOS接口.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _WindowAndDoorChickMessage3D(string strMessage);

    /// <summary>
    /// Closes the IOS UI furniture.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _TwoClickCloseToIOSUI(string typename);

    /// <summary>
    /// 返回当前户型是否有墙function _ReturnCurrentHouseIsHaveWall()
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ReturnCurrentHouseIsHaveWall(string typename);

    /// <summary>
    /// 通知iOS将当前2d户型保存到数据库function _HouseSaveToDataBase()
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseSaveToDataBase(string strMessage);

    /// <summary>
    /// 完成了摄像处理_DrawFacsimileComplete
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DrawFacsimileComplete(string jsonvalue);

    /// <summary>
    /// 完成手动画墙_DrawSingleWallEnd
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DrawSingleWallEnd(string jsonvalue);

    /// <summary>
    /// function _LoadFacsimileImageEnd()加载图片完成
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _LoadFacsimileImageEnd();

    /// <summary>
    /// 传入摄像处理完成，和基本的实测数据给iOS
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _FacsimileRealScaleEnd(string jsonvalue);

    /// <summary>
    /// 点击小地图坐标回调iOS
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ClickMapGoto3D();

    /// <summary>
    /// 点击小地图坐标回调iOS
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ClickMapGoto2D();

    /// <summary>
    /// 监听日志系统
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ListeningLogMessage(string jsonvalue);

    /// <summary>
    /// 用户完成绘画第三方用户的ID传回来
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _UserDrawRectRoomEnd(string jsonvalue);

    /// <summary>
    /// "__Internal" binds to a symbol linked into the app binary itself, so this C# name must match
    /// the exported native function exactly; renaming either side alone breaks the call at run
    /// time. This one receives the "0", "1" or "2" text computed by fnModifyRecordMessage.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ModifyRecordMessageIOS(string strMessage);

    /// <summary>
    /// function _OpenEffectPictureLibrary()
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _OpenEffectPictureLibrary(string jsonvalue);

    /// <summary>
    /// 通知IOS开始请求预算单接口
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _PrintInventoryData(string jsonvalue);

    /// <summary>
    /// _BuyProductsData
    /// 请求产品购买接口
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _BuyProductsData(string jsonvalue);

    /// <summary>
    /// 提示用户在其他房间画了新产品
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _AlertNewRoomInOtherRoom();

    /// <summary>
    /// 回调iOS户型文件读取完成，开始加载产品
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseLoadingComplete();

    /// <summary>
    /// 用户在2D左侧裸墙居然作放置了产品提示iOS
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _UserDrawPointAddedNewRoom();

    /// <summary>
    /// 通知iOS在没墙没产品情况下保存
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _UserHouseNull();

    /// <summary>
    /// function _ClearCurrentProgramDataEnd()
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ClearCurrentProgramDataEnd();

    /// <summary>
    /// 清空当前效果图
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _PanoImgDisplayEnd();

    /// <summary>
    /// 底线和顶线被选中的次数
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HouseChickTiJiaoXianAndDingXian(string jsonvalue);

    /// <summary>
    /// 通知iOS收藏点击
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _IsShowFamilyNewBtn(string isShow);

    /// <summary>
    /// 拖拽方式是否摆放到2d
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DragProDontAddLocal(string jsonvalue);

    /// <summary>
    /// 通知开始拖拽的产品数据无法摆放
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _fnDragProDataError();

    /// <summary>
    /// Receives whatever text the caller of fnAlertMessageToiOS supplies. This class passes it
    /// through unchanged, so any wording or format is decided by that caller.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _AlertMessageToiOS(string jsonvalue);

    /// <summary>
    /// 新版根据添加图册接口
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CaptureEffectPictureEnd();

    /// <summary>
    /// 云渲染结果回调
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CreateCloudRenderResultEnd(string jsonvalue);

    /// <summary>
    /// 新版根据添加图册接口
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CreateEffectPictureEndAddDB(string jsonvalue);

    /// <summary>
    /// 是否通知ui显示搜索功能
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _FristLeftDragProDontToiOS();

    /// <summary>
    /// 是否通知ui显示创建界面相关功能
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _FristCreateRoomDontToiOS();

    /// <summary>
    /// 在3D是否拖拽三方产品向摆放3D去ios
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _LeftDragPro3DDontToIOS();

    /// <summary>
    /// function _InformCurrentHaveSomeRoom(sValue)进入效果图
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _InformCurrentHaveSomeRoom(string jsonvalue);

    /// <summary>
    /// 将所有产品计算后传给iOS;function _RenderingAllArticle(sValue)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _RenderingAllArticle(string jsonvalue);

    /// <summary>
    /// 将所有产品计算后的钱给iOS
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _RenderingAllArticleTotalPrice(string jsonvalue);

    /// <summary>
    /// function _GetMemoryFromPad()获取iPad的内存
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _GetMemoryFromPad();

    /// <summary>
    /// function _GetTextureQualityFromPad()获取图片精度
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _GetTextureQualityFromPad();

    /// <summary>
    /// U3D调用iOS在户型数据没有加载完成的时候进行等待显示
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SetLoadingView(string jsonvalue);

    /// <summary>
    /// 波打线选取空间成功调 ios播放动画
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CreateBoDaXianMessageToiOS();

    /// <summary>
    /// photoshot
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CiZhuanViewMessageToiOS(string jsonvalue);

    /// <summary>
    /// photoshot
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _BoDaXianMessageToiOS(string jsonvalue);

    /// <summary>
    /// photoshot
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _HandBoDaXianComplete(string json);

    /// <summary>
    /// 2d花饰双击产品调用iOS
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DoubleClickPinHua(string value);

    /// <summary>
    /// Function _CreateAround(Value)参数 传当前环绕的数据
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CurrentAroundData(string value);

    /// <summary>
    /// 传group数据给fnCurrentGroupData
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CurrentGroupData(string value);

    /// <summary>
    /// 拆分group
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SplitGroupAlert();

    /// <summary>
    /// 调整方位
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _FurnitureAlignAlert();

    /// <summary>
    /// Function _SetZuHeBtnShowOrHidden(isShow)true显示遮挡移位化解/false不显示
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SetZuHeBtnShowOrHidden(string jsonvalue);

    /// <summary>
    /// Function _SetCloudRenderBtnStatus(isRender)1可以进行渲染操作/0不可以进行渲染操作.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _SetCloudRenderBtnStatus(string jsonvalue);

    /// <summary>
    /// Receives the string given to fnReturnPanoramas, unchanged. On the Android branch the same
    /// string goes to a Java static method with this same name.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ReturnPanoramas(string jsonvalue);

    /// <summary>
    /// 取消2D界面loadingBox
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DeleteLoadingBoxMessage();

    /// <summary>
    /// function _DoubleCeilingPartition()
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DoubleCeilingPartition();

    /// <summary>
    /// function _returnDingQiValue(Value)传入定位值给UI做显示 ui拿到值后修改_DingQiValue的1.0f；
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnDingQiValue(string jsonvalue);

    /// <summary>
    /// 在u3d中双击了正在绘制的吊顶，让ui弹出修改吊顶的alert并回传当前吊顶的值
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DoubleCeilingPartitionModify(string jsonvalue);

    /// <summary>
    /// function _DrawCeilingPartitionEnd()_saveCeilingPartitionState = true
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DrawCeilingPartitionEnd();

    /// <summary>
    /// 吊顶绘制完成后ui关闭绘制界面 ui将确定的吊顶高度（String类型）返回u3d确定1.0f的值,高度模式，模式状态切回3d模式
    ///  function _ExitCeilingDrawFeedbackInformation(Value)传入取消返回数据
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ExitCeilingDrawFeedbackInformation(string jsonvalue);

    /// <summary>
    /// function _CloseCeilingDrawView()传入取消返回数据.U3D调用iOS关闭绘制吊顶界面
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CloseCeilingDrawView();

    /// <summary>
    /// function _CheckQuickCopyIsInRoom(jsonvalue)通知申请判断改户型是否有墙面
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CheckQuickCopyIsInRoom(string jsonvalue);

    /// <summary>
    /// function _QuickCopyShowroomLoadComplete()通知样板房当前房间的产品加载完成iOS
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _QuickCopyShowroomLoadComplete();

    /// <summary>
    /// function _QuickCopyShowroomLoadAllComplete(jsonvalue)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _QuickCopyShowroomLoadAllComplete(string jsonvalue);

    /// <summary>
    /// function _CloseSetLightEnd()关闭设计灯光完成回调iOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CloseSetLightEnd();

    /// <summary>
    /// _ClickLight（String参数）弹出修改点光源数值界面
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ClickLight(string jsonvalue);

    /// <summary>
    /// function _ClickSun(jsonvalue)弹出修改太阳光的数值界面
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ClickSun(string jsonvalue);

    /// <summary>
    /// iOS ui界面光PopUI隐藏
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CloseLightPopUI();

    /// <summary>
    /// function _CurrentHouseLayoutGUID(jsonValue)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CurrentHouseLayoutGUID(string jsonvalue);

    /// <summary>
    /// function _CreateSmallByLocalPath(json)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _CreateSmallByLocalPath(string jsonvalue);

    /// <summary>
    /// 回调iOS-3D中完成开始场景时的点击操作
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _finishScaleRoom();

    /// <summary>
    /// _finishLoad3D从iOS初始3D不赋初值，从3D切换到2D，2D视图存到22020，editID存到11052030
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _finishLoad3D();

    /// <summary>
    /// (号消费)修改进门评论 2014-7-29将信息传入U3D得到正门宽度值和上下消费
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ChangeEntranceDoor(string jsonvalue);

    /// <summary>
    /// 修改上下墙标和踢脚线的大小
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ChangeFloorOrWallMark(string jsonvalue);

    /// <summary>
    /// 控制iOS导航栏撤销和恢复按钮的状态
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _UndoRedoDisplayStatus(string jsonvalue);

    /// <summary>
    /// iOS确定墙纸和墙面颜色已选择的对话框
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ShowEnterDecoAlert();

    /// <summary>
    /// 通知iOS进入装饰界面，存储当前的单屏数据
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _EnterDecoSaveProgramData(string jsonvalue);

    /// <summary>
    /// 通知iOS当前调整的间距线(_ChangeMarginNum)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ChangeMarginNum(string jsonvalue);

    /// <summary>
    /// 通知ios使用那种精准画墙方式(function _returnJingZhunGuide(strJSON))
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnJingZhunGuide(string jsonvalue);

    /// <summary>
    /// 通知ios正在哪位辅助自由绘画房间
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnFreeDrawGuide(string jsonvalue);

    /// <summary>
    /// 开始第二次画门时的点击通知ios隐藏列表和毛玻璃
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnJingZhunDrawSecondDoorPoint();

    /// <summary>
    /// 第二次画门完成通知ios显示列表和毛玻璃
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnJingZhunDrawSecondDoor();

    /// <summary>
    /// 标志物拖拽时并没左侧栏时的逻辑处理
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _DragMarkDontAddLocal(string jsonvalue);

    /// <summary>
    /// 通知iOS显示楼层ui function _FloorWithMessage3D(strJSON)
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _FloorWithMessage3D(string jsonvalue);

    /// <summary>
    /// 调用IOS接口，返回剩余待下载产品数量2D
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnDownloadNum2D(string jsonvalue);

    /// <summary>
    /// 调用IOS接口，返回剩余待下载产品数量3D
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnDownloadNum3D(string jsonvalue);

    /// <summary>
    /// 2、3D返回时资源清空完毕IOS响应事件
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _return2D3DCancleFinsih(string strMessage);

    /// <summary>
    /// function _returnCancleSingleRoom(strJSOn)返回单屏编辑时取消回到户型编辑界面
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _returnCancleSingleRoom(string jsonvalue);

    /// <summary>
    /// 返回在房间
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _IsDeleteMoveOutsideTheRoom();

    /// <summary>
    /// Raises the load level0 event.
    /// </summary>
    public void fnLoadLevel0()
    {
        // Loads the scene at build index 0 in place of the current scene, so objects of the
        // current scene are destroyed unless they were set to survive scene loads.
        Application.LoadLevel(0);
    }

    //enum
    private enum enumInterface
    {
        /// <summary>
        /// Member names are matched by Enum.Parse in fnCommonFromIOS, so renaming one changes the
        /// string the native side must send. The implicit values run from 0 (NewProgect) to 11
        /// (WallsWithin), and a numeric string is accepted too: "8" parses to Return_3D. Reordering
        /// members would change what such numeric messages mean.
        /// </summary>
        NewProgect,
        DrawHouse,
        EedDrawHouse,
        DrawRoom,
        EndDrawRoom,
        /// <summary>
        /// NewProgect, Cancel_2D, Regain_2D and Return_2D parse without error but have no case in
        /// the switch below, so those messages are accepted and do nothing.
        /// </summary>
        Cancel_2D,
        Regain_2D,
        Return_2D,
        /// <summary>
        /// In the switch this value is routed to fnReturn3Dto2D, not to a 3D entry call.
        /// </summary>
        Return_3D,
        HideRulers,
        WallsMidline,
        WallsWithin,
    }

    /// <summary>
    /// iOS通用接口
    /// </summary>
    /// <param name="str">String.</param>
    public void fnCommonFromIOS(string str)
    {
        // Starts as NewProgect only so the variable is definitely assigned. On success it is
        // overwritten, and on failure the method returns before the switch, so this start value is
        // never acted on.
        enumInterface temp = enumInterface.NewProgect;
        try
        {
            // Enum.Parse is case-sensitive here, so "drawhouse" throws and is only logged. A null
            // str throws ArgumentNullException and an empty or unknown name throws
            // ArgumentException; both are caught below. A number outside 0 to 11, such as "42",
            // does not throw: it yields an undefined value that matches no case and is silently
            // ignored.
            temp = (enumInterface)Enum.Parse(typeof(enumInterface), str);
        }
        catch (Exception err)
        {
            // The failure goes only to the Unity log; nothing is reported back to the native side,
            // which cannot tell an unknown command from a handled one.
            MonoBehaviour.print("U3D ErrorMessage from fnCommonFromIOS(): " + err.Message);
            return;
        }
        // Each handled case makes exactly one argument-free CSencesController call. Values without
        // a case fall through without effect.
        switch (temp)
        {
            case enumInterface.DrawHouse:
                CSencesController.Instance.fnStartDrawHouse();
                break;
            case enumInterface.EedDrawHouse:
                CSencesController.Instance.fnEndDrawHouse();
                break;
            case enumInterface.DrawRoom:
                CSencesController.Instance.fnStartDrawRoom();
                break;
            case enumInterface.EndDrawRoom:
                CSencesController.Instance.fnEndDrawRoom();
                break;
            case enumInterface.Return_3D:
                CSencesController.Instance.fnReturn3Dto2D();
                break;
            case enumInterface.HideRulers:
                CSencesController.Instance.fnHideRulers();
                break;
            case enumInterface.WallsMidline:
                CSencesController.Instance.fnWallsMidline();
                break;
            case enumInterface.WallsWithin:
                CSencesController.Instance.fnWallsWithin();
                break;
        }

    }


    /// <summary>
    /// 回3D
    /// </summary>
    public void fnGo3D()
    {
        // The log line runs before the scene call, so it appears even if fnGo3DToU3D fails.
        Debug.Log("fnGo3D 111");
        CSencesController.Instance.fnGo3DToU3D();
    }

    /// <summary>
    /// Function _GetMemoryFromPad()获取iPad的内存
    /// </summary>
    /// <param name="value">String.</param>
    public void fnGetMemoryFromIOS(string value)
    {
        // For a non-null string parameter the GetType check is always true, so the real filters
        // are null and the literal text "null". float.TryParse uses the current culture. On
        // failure the shared value keeps its previous content: "abc" changes nothing, while "2048"
        // stores 2048.0.
        if (value != null && value.GetType().FullName == "System.String" && value != "null")
        {
            float temp = 0.0f;
            if (float.TryParse(value, out temp))
            {
                //Store
                ShareMethods.useMemoryInPadValue = temp;
            }
        }
    }

    /// <summary>
    /// 全屏设计返回
    /// </summary>
    public void fnFullScreenBack()
    {
        // Hands control to the controller without data; this component keeps no state of its own
        // for the full-screen view.
        CSencesController.Instance.fnBackOnFullScreen();
    }

    /// <summary>
    /// 初始化数据库
    /// </summary>
    /// <param name="strPath">String path</param>
    public void fnSetDataBase(string strPath)
    {
        // The path is forwarded unchecked, so a null or empty value reaches fnStartInitDataBase
        // exactly as received.
        CSencesController.Instance.fnStartInitDataBase(strPath);
    }

    /// <summary>
    /// 从iOS将产品的列表传到3d进去加载
    /// </summary>
    /// <param name="strProgectName">String progect name.</param>
    public void fnLoadProgectList(string strProgectName)
    {
        // The log entry is appended before isU3DBeginWriteLog is switched on, and the solution
        // load comes after both. Any code that reads the flag during EnterSolutionDetails
        // therefore sees it already true.
        ShareMethods.shareMethods.AddLogStrMessage("fnLoadProgectList ");
        ShareMethods.shareMethods.isU3DBeginWriteLog = true;

        //加载收藏户型文件
        CSencesController.Instance.EnterSolutionDetails (strProgectName);
    }

    /// <summary>
    /// Deletes the loading box message.
    /// </summary>
    /// <param name="strProgectName">String progect name.</param>
    public void DeleteLoadingBoxTo(string strProgectName)
    {
        // The argument is ignored, so every call has the same effect whatever string arrives.
        CSencesController.Instance.DeleteLoadingBoxToU3d();
    }

    public void fnIsShowNewFamily()
    {
        // The mapping is inverted: when isShowFamilyNew() is true the native side receives "0",
        // otherwise "1". Any change to either side must keep this reversed meaning in step.
        bool isShow = ShareMethods.isShowFamilyNew();
        string strIsShow = string.Empty;
        if (isShow)
        {
            strIsShow = "0";
        }
        else
        {
            strIsShow = "1";
        }
        // Goes through the static sender, so that method's platform checks decide whether anything
        // is actually sent.
        fnIsShowFamilyNewBtn3DtoIOS(strIsShow);
    }

    /// <summary>
    /// 去除点击产品的旋转.
    /// </summary>
    /// <param name="isRotate">Is rotate.</param>
    public void fnIsRotateProductIn2D(string isRotate)
    {
        // Only the exact string "0" turns click rotation on. "1", "false", an empty string or null
        // all take the else branch and turn it off. The shared flag is written before each
        // controller call, so the flag already holds the new value when the controller runs.
        if (isRotate == "0")
        {
            //开启点击旋转
            ShareMethods.isRotateProductIn2D = true;
            CSencesController.Instance.fnStartOrEndRotateProductIn2D(true);
        }
        else
        {
            //关闭点击旋转
            ShareMethods.isRotateProductIn2D = false;
            CSencesController.Instance.fnStartOrEndRotateProductIn2D(false);
        }
    }

    /// <summary>
    /// 拖拽产品释放
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnDragProduce2DStart(string strMessage)
    {
        // fnDragProduce2DStart, fnMoveingProduce2D and fnDragProduce2DEnd feed the controller's
        // drag, move and release handlers in that order. Nothing here enforces the order, so a
        // release that arrives without a start still reaches fnUserReleaseEvent2D.
        CSencesController.Instance.fnUserDragEvent2D(strMessage);
    }

    /// <summary>
    /// 保存方案数据成功，更新iOS的异常日志文件
    /// </summary>
    public void fnSaveProgramDataSuccess()
    {
        // Carries no payload; the success signal is the call itself.
        CSencesController.Instance.fnSaveProgramDataSuccessTo2D();
    }

    public void fnChangeMainPhotoToU3D(string strMessage)
    {
        // Forwarded unchanged; any parsing of the message happens inside fnChangeMainPhoto.
        CSencesController.Instance.fnChangeMainPhoto(strMessage);
    }

    /// <summary>
    /// Fns the select double click fur GUID to U3 d.
    /// </summary>
    /// <param name="strMessage">String message.</param>
    public void fnSelectDoubleClickFurGUIDToU3D(string strMessage)
    {
        // Passes the selection string straight through. An empty or malformed value is not
        // rejected at this layer.
        CSencesController.Instance.fnSelectDoubleClickFurGUID(strMessage);
    }

    /// <summary>
    /// 拖拽产品移动
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnMoveingProduce2D(string strMessage)
    {
        // Called repeatedly between start and end. Each call hands one message to the controller
        // without buffering, so the update rate follows the native sender.
        CSencesController.Instance.fnUserMovingEvent2D(strMessage);
    }

    /// <summary>
    /// 拖拽产品释放
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnDragProduce2DEnd(string strMessage)
    {
        // Closes the 2D sequence opened by fnDragProduce2DStart; it makes no check that a drag is
        // in progress.
        CSencesController.Instance.fnUserReleaseEvent2D(strMessage);
    }

    /// <summary>
    /// Reads the data release event.
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnDragProduce3DStart(string strMessage)
    {
        // 3D counterpart of the drag start. This method, fnMoveingProduce3D and fnDragProduce3DEnd
        // map to fnUserDragEvent3D, fnUserMovingEvent3D and fnUserReleaseEvent3D respectively.
        CSencesController.Instance.fnUserDragEvent3D(strMessage);
    }

    public void fnDeleteSolutionTexture(string strMessage)
    {
        // Routed to the controller's 3D texture handler, although the public name carries no 3D
        // suffix.
        CSencesController.Instance.fnDeleteSolutionTexture3D(strMessage);
    }

    /// <summary>
    /// Reads the data release event.
    /// </summary>
    /// <param name="strMessage">String message.</param>
    public void fnMoveingProduce3D(string strMessage)
    {
        // Per-step update of the 3D drag begun in fnDragProduce3DStart.
        CSencesController.Instance.fnUserMovingEvent3D(strMessage);
    }

    /// <summary>
    /// Reads the data release event.
    /// </summary>
    /// <param name="strMessage">String message.</param>
    public void fnDragProduce3DEnd(string strMessage)
    {
        // Ends the 3D drag; the release handler receives the final message.
        CSencesController.Instance.fnUserReleaseEvent3D(strMessage);
    }

    /// <summary>
    /// Fnsends the on finger custom move.
    /// </summary>
    /// <param name="strMessage">String message.</param>
    public void fnsendOnFingerCustomMove(string strMessage)
    {
        // Finger-move data for a custom object, forwarded unchanged to the 3D handler.
        CSencesController.Instance.fnsendOnFingerCustomMove3D(strMessage);
    }

    /// <summary>
    /// Fnsends the create custom object.
    /// </summary>
    /// <param name="strMessage">String message.</param>
    public void fnsendCreateCustomObject(string strMessage)
    {
        // Creation data for a custom object goes to the 3D handler as received.
        CSencesController.Instance.fnsendCreateCustomObject3D(strMessage);
    }

    /// <summary>
    /// Fnsends the chick custom object.
    /// </summary>
    /// <param name="strMessage">String message.</param>
    public void fnsendCilckCustomObject(string strMessage)
    {
        // The public name spells Cilck while the controller method is fnsendClickCustomObject3D;
        // the native caller must use the spelling shown in this method's name.
        CSencesController.Instance.fnsendClickCustomObject3D(strMessage);
    }

    /// <summary>
    /// Fnsends the delete custom object.
    /// </summary>
    /// <param name="strMessage">String message.</param>
    public void fnsendDeleteCustomObject(string strMessage)
    {
        // strMessage is not passed on, because fnsendDeleteCustomObject3D takes no argument; the
        // message content therefore has no effect.
        CSencesController.Instance.fnsendDeleteCustomObject3D();
    }

    /// <summary>
    /// 取消拖拽事件发生
    /// </summary>
    public void fnCancelDragEnabled_True()
    {
        // Enabling and disabling are separate argument-free entry points: the _True and _False
        // suffixes alone pick the controller method.
        CSencesController.Instance.fnCancelDragEnabled_True3D();
    }

    /// <summary>
    /// 关闭取消拖拽.
    /// </summary>
    public void fnCancelDragEnabled_False()
    {
        // Pairs with fnCancelDragEnabled_True for the 3D view.
        CSencesController.Instance.fnCancelDragEnabled_False3D();

    }

    /// <summary>
    /// 取消拖拽事件发生
    /// </summary>
    public void fnCancelDragEnabled2D_True()
    {
        // 2D version of the enable call; the 3D state is not touched.
        CSencesController.Instance.fnCancelDragEnabled_True2D();
    }

    /// <summary>
    /// 关闭取消拖拽.
    /// </summary>
    public void fnCancelDragEnabled2D_False()
    {
        // 2D version of the disable call.
        CSencesController.Instance.fnCancelDragEnabled_False2D();
    }

    /// <summary>
    /// 传入当前户型所有人ID
    /// </summary>
    /// <param name="jsonvalue">Json value.</param>
    public void fnSetHouseOwnerRequestID(string jsonvalue)
    {
        // Owner request ID for the current layout, forwarded as received.
        // fnClearHouseOwnerRequestID is the matching reset.
        CSencesController.Instance.fnSetHouseOwnerRequestIDToU3D(jsonvalue);
    }

    /// <summary>
    /// 转回2D时清除当前人的网络请求IDfunction _ClearHouseOwnerRequestID()
    /// </summary>
    public void fnClearHouseOwnerRequestID()
    {
        // Writes straight to the DrawRoomScript singleton instead of going through
        // CSencesController. The cleared value is string.Empty, not null.
        DrawRoomScript.drawRoomScript.HouseOwnerRequestID = string.Empty;
    }

    /// <summary>
    /// 按了返回桌面键
    /// </summary>
    public void fnClickHomepageLeave3D()
    {
        // The request is dropped while either beginLoad or loadScene is true. It is not queued, so
        // leaving during loading needs a fresh call from the native side after loading ends.
        if (!DrawRoomScript.drawRoomScript.beginLoad && !DrawRoomScript.drawRoomScript.loadScene)
        {
            CSencesController.Instance.fnClickHomePageLevel();
        }
    }

    /// <summary>
    /// 传递当前修改后的JSON数据
    /// </summary>
    /// <param name="strJSON">String JS.</param>
    public void fnModifyDrawWallEdit(string strJSON)
    {
        // Edited wall JSON goes to the 2D single-wall handler, fnDrawSingleWallDataTo2D.
        CSencesController.Instance.fnDrawSingleWallDataTo2D(strJSON);
    }

    /// <summary>
    /// 快速复制-移动产品
    /// </summary>
    /// <param name="jsonvalue">Json value</param>
    public void fnQuickCopyShowroomDragUpDate(string jsonvalue)
    {
        // Quick-copy move update, forwarded without change. It pairs with
        // fnQuickCopyShowroomDragEnd.
        CSencesController.Instance.fnQuickCopyShowroomDragUpDateToU3D(jsonvalue);
    }

    /// <summary>
    /// 快速复制-拖拽产品完成
    /// </summary>
    /// <param name="jsonvalue">Json value</param>
    public void fnQuickCopyShowroomDragEnd(string jsonvalue)
    {
        // Final quick-copy drag message; the controller's end handler gets the string as received.
        CSencesController.Instance.fnQuickCopyShowroomDragEndToU3D(jsonvalue);
    }

    /// <summary>
    /// 加载快速复制GUID
    /// </summary>
    /// <param name="guid">Guid</param>
    public void fnLoadQuickCopy(string jsonvalue)
    {
        // The documented guid arrives in the jsonvalue parameter and is forwarded without any
        // format check.
        CSencesController.Instance.fnLoadQuickCopyToU3D(jsonvalue);
    }

    /// <summary>
    /// 快速复制样板房加载完成
    /// </summary>
    public void fnQuickCopyShowroomChangeComplete()
    {
        // Argument-free notice that the quick-copy showroom change finished.
        CSencesController.Instance.fnQuickCopyShowroomChangeCompleteToU3D();
    }

    /// <summary>
    /// 选中单屏（函数）传入当前单屏中产品组合数据用于快速调用（方法接收iOS传入的字符串）
    /// </summary>
    public void fnSendSingleZuHe(string jsonvalue)
    {
        // The single-screen grouping data is passed through untouched for the controller to parse.
        CSencesController.Instance.fnSendSingleZuHeToU3D(jsonvalue);
    }

    /// <summary>
    /// 通知U3D修改底线和顶线的高度
    /// </summary>
    public void fnChangeTiJiaoXianAndDingXian(string jsonstr)
    {
        // The raw input goes into the shared log before branching, so both deletes and height
        // changes leave a trace.
        ShareMethods.shareMethods.AddLogStrMessage("fnChangeTiJiaoXianAndDingXian jsonstr = " + jsonstr);
        // Only the exact, case-sensitive word "Delete" removes the lines. Any other string,
        // including "delete", is treated as height data and sent to
        // fnChangeTiJiaoXianAndDingXianHeight.
        if (jsonstr == "Delete") {
            CSencesController.Instance.fnDeleteTiJiaoXianAndDingXian();
        } else {
            CSencesController.Instance.fnChangeTiJiaoXianAndDingXianHeight(jsonstr);
        }

    }

    /// <summary>
    /// 单按钮触发撤销操作事件
    /// </summary>
    public void fnUndoOrRedoOperation_Undo()
    {
        // Undo and redo share fnUndoOrRedoOperation and differ only in the UndoOrRedoStatus value
        // passed.
        CSencesController.Instance.fnUndoOrRedoOperation(UndoOrRedoStatus.UndoStatus);
    }

    /// <summary>
    /// 单按钮触发恢复操作事件
    /// </summary>
    public void fnUndoOrRedoOperation_Redo()
    {
        // Same controller call as the undo button, with RedoStatus.
        CSencesController.Instance.fnUndoOrRedoOperation(UndoOrRedoStatus.RedoStatus);
    }

    /// <summary>
    /// 接收iOS通知执行创建房间
    /// </summary>
    public void fnUserDrawRectRoomEndComfirm(string jsonstr)
    {
        // Confirmation string for creating the drawn room, forwarded unchanged.
        CSencesController.Instance.fnUserDrawRectRoom_End(jsonstr);
    }

    /// <summary>
    /// 修改模型
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnModifyProduce2D(string strMessage)
    {
        // 2D product edit message, passed through as is.
        CSencesController.Instance.fnUserModifyProduce2D(strMessage);
    }

    /// <summary>
    /// 修改模型
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnModify2dWall(string strMessage)
    {
        // 2D wall edit message, passed through as is.
        CSencesController.Instance.fnUserModify2dWall(strMessage);
    }

    /// <summary>
    /// 修改模型
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnModifyDoorAndWindow2D(string strMessage)
    {
        // 2D door and window edit message, forwarded unchanged.
        CSencesController.Instance.fnUserModifyDoorAndWindow2D(strMessage);
    }

    /// <summary>
    /// 修改模型
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnModifyProduce3D(string strMessage)
    {
        // 3D product edit message, forwarded unchanged.
        CSencesController.Instance.fnUserModifyProduce3D(strMessage);
    }

    /// <summary>
    /// 修改模型
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnModifyDoorAndWindow3D(string strMessage)
    {
        // The public name says DoorAndWindow while the controller method says WinAndDoor; both
        // carry the same 3D edit message.
        CSencesController.Instance.fnUserModifyWinAndDoor3D(strMessage);
    }

    /// <summary>
    /// 存储修改产品数据
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnModifySaveDataBase(string strMessage)
    {
        // Data for storing the edited product, passed through without inspection.
        CSencesController.Instance.fnModifySaveDataBaseTo(strMessage);
    }

    /// <summary>
    /// 根据保存效果图从iOS获取GUID，通知光客户端清空当前效果图数据。
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnClearCurrentProgramData(string strMessage)
    {
        // The GUID text goes to the 3D clear routine. Completion is reported separately through
        // fnClearDataEmd.
        CSencesController.Instance.fnClearCurrentProgramDataTo3D(strMessage);
    }

    /// <summary>
    /// função da pro captura ecional foto (nova captura)
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnProCaptureEffectPicture(string jsonvalue)
    {
        // jsonvalue is not forwarded; the capture routine takes no argument, so the message
        // content has no effect.
        CSencesController.Instance.fnProCaptureEffectPictureTo3D();
    }

    /// <summary>
    /// 打开图册接口
    /// </summary>
    public void fnEffectPictureLibrary(string jsonvalue)
    {
        // The argument is ignored, and every call opens the library the same way.
        CSencesController.Instance.fnEffectPictureLibraryTo3D();
    }

    /// <summary>
    /// 返回渲染接口地址
    /// </summary>
    public void fnAddCloudRenderToPhotoList(string jsonvalue)
    {
        // Result string for a cloud render added to the photo list, forwarded unchanged.
        CSencesController.Instance.fnAddEffectPictureLibrary(jsonvalue);
    }

    /// <summary>
    /// 返回异常接口地址
    /// </summary>
    public void fnDelCloudRenderToPhotoList(string jsonvalue)
    {
        // Counterpart of fnAddCloudRenderToPhotoList for removal; the string passes through as
        // received.
        CSencesController.Instance.fnDelEffectPictureLibrary(jsonvalue);
    }

    /// <summary>
    /// 发起预算单请求(为了擦除上一次场景中的产品)
    /// </summary>
    public void fnRequestPrintInventoryData(string jsonvalue)
    {
        // Only the exact text "True" (capital T, the form bool.ToString() produces) clears the
        // current render image or panorama first; "true" or anything else skips the clear. The
        // clear runs before fnPrintInventoryData, so the request starts from an emptied view.
        if (jsonvalue == "True")
        {
            ShareMethods.shareMethods.displayRenderImgOrPanoramaClearAll3D();
        }
        CSencesController.Instance.fnPrintInventoryData();
    }

    /// <summary>
    /// 请求产品购买接口
    /// </summary>
    public void fnGetBuyProductsData()
    {
        // Argument-free; the controller gathers the purchase data itself.
        CSencesController.Instance.fnBuyProductsData();
    }

    /// <summary>
    /// 获取摄像处理后的参数经过换算生成实测数据
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void fnFacsimileRealScale(string strMessage)
    {
        // Scan-scale message for the 2D side, forwarded unchanged.
        CSencesController.Instance.fnFacsimileRealScaleTo2D(strMessage);
    }

    /// <summary>
    /// 扫描和处理完成性iOS传入库图片identifier
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void facsimileScanningEndToU3D(string strMessage)
    {
        // The scanned image identifier is handed over as received.
        CSencesController.Instance.facsimileScanningEnd(strMessage);
    }

    /// <summary>
    /// fnFacsimileImageFilePath(strMessage)传图片路径
    /// </summary>
    /// <param name="strMessage">String message</param>
    public void facsimileImageFilePath(string strMessage)
    {
        // Image file path for the 2D side, forwarded without checking that the file exists.
        CSencesController.Instance.facsimileImageFilePathTo2D(strMessage);
    }

    /// <summary>
    /// 单按钮触发撤销操作事件(3D esolution)
    /// </summary>
    public void fnUndoOrRedoOperation_Undo3D()
    {
        // 3D solution undo. It uses fnUndoOrRedoOperation3D, so 2D history is untouched.
        CSencesController.Instance.fnUndoOrRedoOperation3D(UndoOrRedoStatus.UndoStatus);
    }

    /// <summary>
    /// 单按钮触发恢复操作事件(3D esolution)
    /// </summary>
    public void fnUndoOrRedoOperation_Redo3D()
    {
        // 3D solution redo through the same 3D entry with RedoStatus.
        CSencesController.Instance.fnUndoOrRedoOperation3D(UndoOrRedoStatus.RedoStatus);
    }

    /// <summary>
    /// 处理3D返回2D时户型图稿户型没有墙体的情况(2014-12-16)
    /// </summary>
    public void fnGoto3DIsHaveWall()
    {
        // Argument-free wall check; the result goes back through fnReturnCurrentHouseIsHaveWall.
        CSencesController.Instance.fnGoto3DIsHaveWall3D();
    }

    /// <summary>
    /// 2D改变面积标注的包含四个字符串的数组方式传过来调整(2014-12-19).
    /// </summary>
    /// <param name="jsonvalue">Json value.</param>
    public void fnShowHideAreaLabel(string jsonvalue)
    {
        // The label settings arrive as one string and are split by the controller, not here.
        CSencesController.Instance.fnShowHideAreaLabel3D(jsonvalue);
    }

    /// <summary>
    /// 修改地址标签信息
    /// </summary>
    /// <param name="jsonvalue">Json value.</param>
    public void fnChangeNameAndAddress(string jsonvalue)
    {
        // Name and address text, forwarded unchanged.
        CSencesController.Instance.fnChangeNameAndAddress3D(jsonvalue);
    }

    /// <summary>
    /// Fns the show hide inter wall.控制内墙面显示和隐藏
    /// </summary>
    /// <param name="state">State.</param>
    public void fnShowHideInterWall(string state)
    {
        // The state string is passed as is; no true/false normalisation happens here.
        CSencesController.Instance.fnShowHideInterWall3D(state);
    }

    /// <summary>
    /// 控制里面显示和隐藏（2015-04-27）
    /// </summary>
    /// <param name="state">State.</param>
    public void fnShowHideFloor(string state)
    {
        // Goes to the 2D handler, fnShowHideFloor2D, although the other show and hide calls nearby
        // go to 3D handlers.
        CSencesController.Instance.fnShowHideFloor2D(state);
    }

    /// <summary>
    /// 当前所有需要渲染的产品数据json（渲染接口）
    /// </summary>
    public void fnGetCloudRenderJSON()
    {
        // Argument-free; the controller builds the render JSON itself.
        CSencesController.Instance.fnCloudRenderJSON();
    }

    /// <summary>
    /// 渲染完成状态（iOS传入）
    /// </summary>
    public void fnSetCloudRenderStatus(string state)
    {
        // Render status from the native side, forwarded unchanged.
        CSencesController.Instance.fnSetCloudRender(state);
    }

    /// <summary>
    /// 渲染完成进度（iOS传入）
    /// </summary>
    public void fnChangeCloudRenderProgress(string state)
    {
        // Progress text, forwarded without parsing, so values such as percentages are interpreted
        // by the controller.
        CSencesController.Instance.fnCloudRenderProgress(state);
    }

    /// <summary>
    /// 基于编译模型的功能添加（传值：产品组合和可编辑产品Guid组）
    /// </summary>
    public void fnBaseCompileModelSet(string str)
    {
        // Combined group and GUID list string, passed straight to fnBaseCompileModelSetList.
        CSencesController.Instance.fnBaseCompileModelSetList(str);
    }

    /// <summary>
    /// 储存保存数据的步骤。如果2D读取数据失败，保存步骤为第一步
    /// </summary>
    public void fnSaveLogSet(string str)
    {
        // The flag is reset first, so any value other than the exact lowercase "true" — "True", an
        // empty string or null — leaves it false. This is the opposite casing from
        // fnRequestPrintInventoryData, which expects "True".
        ShareMethods.shareMethods.isSaveLog = false;
        if (str == "true")
        {
            ShareMethods.shareMethods.isSaveLog = true;
        }
    }

    /// <summary>
    /// 设置纹理精度（iOS传值）
    /// </summary>
    public void fnSetTextureQuality(string str)
    {
        // Texture quality string, forwarded unchanged. fnGetTextureQuality is the sender that asks
        // the native side for this value.
        CSencesController.Instance.fnSetTextureQualityToU3D(str);
    }

    /// <summary>
    /// 接受当前屏幕所有调用接口的按钮、label隐藏和显示值
    /// </summary>
    /// <param name="strMessage">String message.</param>
    public void fnLock3D(string strMessage)
    {
        // Lock settings for 3D only, forwarded as received.
        CSencesController.Instance.fnSetLock3D(strMessage);
    }

    /// <summary>
    /// 接受当前屏幕所有调用接口的按钮、label隐藏和显示值
    /// </summary>
    /// <param name="strMessage">String message.</param>
    public void fnLock2Dand3D(string strMessage)
    {
        // Lock settings for both views, forwarded as received.
        CSencesController.Instance.fnSetLock2Dand3D(strMessage);
    }

    /// <summary>
    /// 将所有产品计算后传给iOSfuntion _RenderingAllArticle(sValue)
    /// </summary>
    public void fnRenderingMoneyArticle(string strMessage)
    {
        // strMessage is ignored; the static sender computes its own payload from the controller
        // and sends it.
        fnRenderingAllArticle();
    }

    /// <summary>
    /// 将所有产品计算后的钱给iOS
    /// </summary>
    public void fnRenderingMoneyArticleTotalPrice(string strMessage)
    {
        // Ignores strMessage. The instance sender reuses the article computation and sends its
        // result to the total-price receiver.
        fnRenderingAllArticleTotalPrice();
    }

	#region photoshot + 波打线选取空间


	public void fnSetYaoXianType(string strMessage)
	{
        // Type string for the line tool, forwarded unchanged.
        CSencesController.Instance.SetYaoXianTypeToU3D (strMessage);
	}


	/// <summary>
	/// 波打线选取空间
	/// </summary>
	/// <param name="strMessage">String message.</param>
	public void CreateBoDaXianByStr(string strMessage)
	{
        // Region selection string for border lines, passed through to the controller.
        CSencesController.Instance.CreateBoDaXianByStrToU3D (strMessage);
	}


	/// <summary>
	/// 波打线选取空间2
	/// </summary>
	/// <param name="strMessage">String message.</param>
	public void AutoCreateBoDaXian(string strMessage)
	{
        // Automatic border line creation data, forwarded without inspection.
        CSencesController.Instance.AutoCreateBoDaXianToU3D (strMessage);
	}

	public void fnSetBoDaXianType(string strMessage)
	{
        // Border line type string, forwarded unchanged.
        CSencesController.Instance.fnSetBoDaXianTypeToU3D (strMessage);
	}

	public void CiZhuanGuiGe(string strMessage)
	{
        // Tile specification string, passed straight through.
        CSencesController.Instance.CiZhuanGuiGeToU3D (strMessage);
	}

	public void fnOpenRenderingInform(string strMessage)
	{
		// Ignores strMessage and runs the static fnInformCurrentHaveSomeRoom, which builds the
		// room summary and sends it back.
		fnInformCurrentHaveSomeRoom ();
	}

	/// <summary>
	/// Function _CreateAround(Value)参数 新建环绕传环绕数据
	/// </summary>
	/// <param name="jsonvalue">Json value.</param>
	public void fnCreateAround(string jsonvalue)
	{
        // Surround data for a new surround, forwarded as received.
        CSencesController.Instance.fnCreateAroundToU3d (jsonvalue);
	}

	/// <summary>
	/// Function _CreateAround(Value) Value 需要传回当前环绕的数据浏览当前环绕数据
	/// </summary>
	/// <param name="jsonvalue">Json value.</param>
	public void fnGetCurrentAroundData(string jsonvalue)
	{
        // jsonvalue is ignored. The controller reads the current surround itself, and
        // fnCurrentAroundDataToiOS is the sender that returns such data.
        CSencesController.Instance.fnGetCurrentAroundDataToU3D ();
	}


	/// <summary>
	/// 单独修改每个产品centerOffice倍数 根据guid查找到该产品
	/// </summary>
	/// <param name="jsonvalue">Json value.</param>
	public void fnChangeAroundRadian(string jsonvalue)
	{
        // Per-product radian change, keyed by GUID inside the string; the lookup happens in the
        // controller.
        CSencesController.Instance.fnChangeAroundRadianToU3d (jsonvalue);
	}

	public void fnFavoriteGroup(string jsonvalue)
	{
        // The argument is dropped; the favourite action is argument-free on the controller side.
        CSencesController.Instance.fnFavoriteGroupToU3D ();
	}

	public void fnFavoriteGroupEnd(string jsonvalue)
	{
        // Completion data for the favourite group, forwarded unchanged.
        CSencesController.Instance.fnFavoriteGroupEndToU3D (jsonvalue);
	}

	public void fnOpenCloseSingleClickIosUI(string jsonvalue)
	{
        // Open or close switch string, passed through without normalisation.
        CSencesController.Instance.fnOpenCloseSingleClickIosUIToU3d (jsonvalue);
	}

	/// <summary>
	/// Confirms the split group.
	/// </summary>
	public void ConfirmSplitGroup()
	{
        // Argument-free confirmation that answers the prompt raised by fnSplitGroupAlertToiOS.
        CSencesController.Instance.ConfirmSplitGroupToU3d ();
	}

	public void ConfirmFurnitureAlign()
	{
        // Argument-free confirmation that answers the prompt raised by fnFurnitureAlignAlertToiOS.
        CSencesController.Instance.ConfirmFurnitureAlignToU3d ();
	}

	public void GruopDownloaded(string guid)
	{
        // Group GUID whose download finished, forwarded as received.
        CSencesController.Instance.GruopDownloadedToU3d (guid);
	}

	public void fnResetPanning()
	{
        // Argument-free reset of panning.
        CSencesController.Instance.fnSetResetPanning ();
	}

	public void fnGetPanoramas(string str)
	{
        // Panorama request string, forwarded. fnReturnPanoramas is the sender for results.
        CSencesController.Instance.fnGetPanoramasToU3d (str);
	}

	public void fnOpenUnityFinger(string str)
	{
        // The string argument is ignored; the controller call takes no input.
        CSencesController.Instance.fnOpenUnityFingerToU3d();
	}

	#endregion

	#region 吊顶

	/// <summary>
	/// Fns the fine tuning draw ceiling partition.function _FineTuningDrawCeilingPartition(Value)Value 当输入吊顶高度值后调用传值，并让3D方面给予显示
	/// </summary>
	/// <param name="value">Value.</param>
	public void fnFineTuningDrawCeilingPartition(string value)
	{
		// Typed ceiling height value, forwarded unchanged for the controller to parse and display.
		CSencesController.Instance.fnFineTuningDrawCeilingPartitionToU3D (value);
	}

	public void fnDeleteDrawCeilingPartition()
	{
		// Argument-free delete of the ceiling partition being drawn.
		CSencesController.Instance.fnDeleteDrawCeilingPartitionToU3d ();
	}

	public void fnExitCeilingPartitionDelete()
	{
		// Argument-free; it exits the partition delete state.
		CSencesController.Instance.fnExitCeilingPartitionDeleteToU3d ();
	}

	public void fnCompleteDrawCeilingPartition()
	{
		// Argument-free completion of the partition drawing.
		CSencesController.Instance.fnCompleteDrawCeilingPartitionToU3d ();
	}

	public void fnBeginOrEndDrawCeilingPartition(string value)
	{
		// A single string selects begin or end; the controller interprets the value.
		CSencesController.Instance.fnBeginOrEndDrawCeilingPartitionToU3D (value);
	}

	public void fnExitCeilingDrawRequest()
	{
		// Argument-free exit request. The controller may answer through
		// fnExitCeilingDrawFeedbackInformationToiOS or fnCloseCeilingDrawViewToiOS.
		CSencesController.Instance.fnExitCeilingDrawRequestToU3D ();
	}

	#endregion

	#region 灯光的操作

	public void fnOpenOrCloseAddLight(string value)
	{
		// Open or close flag for adding lights, forwarded as text.
		CSencesController.Instance.fnOpenOrCloseAddLightToU3D (value);
	}

	public void fnWeiTiaoLight(string value)
	{
		// Fine-tuning values for a light, passed through unchanged.
		CSencesController.Instance.fnWeiTiaoLightToU3D (value);
	}

	public void fnResetAddLight()
	{
		// Argument-free reset of added lights.
		CSencesController.Instance.fnResetAddLightToU3D ();
	}

	public void fnQuitAddLight()
	{
		// Argument-free exit from light editing; fnCloseSetLightEndToiOS is the completion notice
		// in this class.
		CSencesController.Instance.fnQuitAddLightToU3D ();
	}

	public void fnAddLight(string value)
	{
		// New light data, forwarded unchanged.
		CSencesController.Instance.fnAddLightToU3D (value);
	}

	public void fnChangeLight(string value)
	{
		// Point light changes, typically after the popup raised by fnClickLightToiOS.
		CSencesController.Instance.fnChangeLightToU3D (value);
	}

	public void fnChangeSun(string value)
	{
		// Sunlight changes, typically after the popup raised by fnClickSunToiOS.
		CSencesController.Instance.fnChangeSunToU3D (value);
	}

	#endregion

	/// <summary>
	/// iOS Byte
	/// </summary>
	public void fnCreateOneRoomByType(string value)
	{
		// Room type string, forwarded unchanged to the room creation routine.
		CSencesController.Instance.fnCreateOneRoomByTypeToU3D (value);
	}

	public void fnCreateAccurateDrawRoom(string value)
	{
		// Accurate-drawing room data, passed through as received.
		CSencesController.Instance.fnCreateAccurateDrawRoomToU3D (value);

	}

	#region 进门修改的
	/// <summary>
	/// 询问3D当前是否可以进入装修界面
	/// </summary>
	public void fnCanEnterDeco()
	{
		// Argument-free question. The answer returns through the senders, for example
		// fnShowEnterDecoAlertToIOS or fnEnterDecoSaveProgramDatatoIOS.
		CSencesController.Instance.fnCanEnterDecoToU3D ();
	}

	/// <summary>
	/// 进入装饰界面，传入装饰的两种类型（字符串）
	/// </summary>
	/// <param name="value">Value.</param>
	public void fnEnterDeco(string value)
	{
		// The decoration type string is forwarded unchanged; the controller tells the two types
		// apart.
		CSencesController.Instance.fnEnterDecoToU3D (value);
	}

	/// <summary>
	/// 修改进门的开合角度
	/// </summary>
	/// <param name="value">Value.</param>
	public void fnChangeEntranceDoorAngle(string value)
	{
		// Door angle string, forwarded without numeric parsing.
		CSencesController.Instance.fnChangeEntranceDoorAngleToU3D (value);
	}

	/// <summary>
	/// 修改进门的大小
	/// </summary>
	/// <param name="value">Value.</param>
	public void fnChangeEntranceDoorSize(string value)
	{
		// Door size string, forwarded unchanged.
		CSencesController.Instance.fnChangeEntranceDoorSizeToU3D (value);
	}

	/// <summary>
	/// 修改上下墙标和踢脚线的大小
	/// </summary>
	/// <param name="Value">Value.</param>
	public void fnChangeFloorOrWallMarkSize(string Value)
	{
		// Mark or skirting size string, passed through. fnChangeFloorMarkOrWallMarkSizetoIOS
		// reports sizes the other way.
		CSencesController.Instance.fnChangeFloorOrWallMarkSizeToU3D (Value);
	}

	/// <summary>
	/// 标志物开始拖动
	/// </summary>
	/// <param name="value">Value.</param>
	public void fnMarkDragBegin(string value)
	{
		// Begins a mark drag; it pairs with fnMarkDragUpDate and fnMarkDragEnd in that order,
		// which is not enforced here.
		CSencesController.Instance.fnMarkDragBeginToU3D (value);
	}

	/// <summary>
	/// 标志物拖动中
	/// </summary>
	/// <param name="value">Value.</param>
	public void fnMarkDragUpDate(string value)
	{
		// Per-step mark drag update, forwarded unbuffered.
		CSencesController.Instance.fnMarkDragUpDateToU3D (value);
	}

	/// <summary>
	/// 标志拖动结束
	/// </summary>
	/// <param name="value">Value.</param>
	public void fnMarkDragEnd(string value)
	{
		// Final mark drag message.
		CSencesController.Instance.fnMarkDragEndToU3D (value);
	}

	/// <summary>
	/// 删除标志物
	/// </summary>
	public void fnDeleteFloorOrWallMark()
	{
		// Argument-free delete of the selected floor or wall mark.
		CSencesController.Instance.fnDeleteFloorOrWallMarkToU3D ();
	}
	#endregion

	#region 间距线
	public void fnChangeMarginNum(string value)
	{
		// Margin value, forwarded. fnTapMarginLinetoIOS sends margin data the other way under the
		// same native name.
		CSencesController.Instance.fnChangeMarginNumToU3D (value);
	}
	#endregion

    //Function _HouseSaveToDataBase() The 2D House Will be Save Sqlite when Go to 3D
    public static void fnUserHouseSaveToDataBasetoIOS(string strJson)
    {
        // The payload is logged on every platform, before the platform check, so it also appears
        // when nothing is sent.
        Debug.Log("strJson =" + strJson);
        // This and the senders below differ mainly in the native name and payload. Each name
        // string given to UnityCallAndroid matches the extern name, so both platforms expose one
        // function name.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseSaveToDataBase(strJson);
            }
            else
            {
                UnityCallAndroid("_HouseSaveToDataBase", strJson);
            }
        }
    }

    //function _return2D3DCancleFinsih() 2、3D返回时资源清空完毕
    public static void fnCanceEmptyReturn2DSuccesstoIOS(string strJson)
    {
        // Sends _return2D3DCancleFinsih, a different name from this method, with the JSON
        // unchanged.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _return2D3DCancleFinsih(strJson);
            }
            else
            {
                UnityCallAndroid("_return2D3DCancleFinsih", strJson);
            }
        }
    }

    /// <summary>
    /// 通知iOS进入装饰界面，存储当前的单屏数据
    /// </summary>
    /// <param name="strJson">String json.</param>
    public static void fnEnterDecoSaveProgramDatatoIOS(string strJSON)
    {
        // Payload sent under _EnterDecoSaveProgramData; the Android branch uses the identical
        // name.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _EnterDecoSaveProgramData(strJSON);
            }
            else
            {
                UnityCallAndroid("_EnterDecoSaveProgramData", strJSON);
            }
        }
    }

    /// <summary>
    /// Function _ReturnCurrentHouseIsHaveWall() The 3D House Is not Have Wall ReturnTo UI
    /// </summary>
    public static void fnReturnCurrentHouseIsHaveWall(string strJson)
    {
        // The caller decides the payload; this method only routes it to
        // _ReturnCurrentHouseIsHaveWall.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ReturnCurrentHouseIsHaveWall(strJson);
            }
            else
            {
                UnityCallAndroid("_ReturnCurrentHouseIsHaveWall", strJson);
            }
        }
    }

    //function _DrawSingleWallEnd(jsonvalue) Draw DrawWall Complete Callback UI
    public static void fnDrawDrawWallComplete2DtoIOS(string jsonvalue)
    {
        // Sends the finished wall JSON under _DrawSingleWallEnd.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DrawSingleWallEnd(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_DrawSingleWallEnd", jsonvalue);
            }
        }
    }

    /// <summary>
    ///传入摄像处理完成，和基本的实测数据给iOS
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnFacsimileRealScaleEndIOS(string jsonvalue)
    {
        // Routes the scan scale result to _FacsimileRealScaleEnd unchanged.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _FacsimileRealScaleEnd(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_FacsimileRealScaleEnd", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 加载图片完成
    /// </summary>
    public static void fnLoadFacsimileImageEndIOS()
    {
        // The native function takes no argument, so the Android branch passes string.Empty as the
        // Java method's single String.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _LoadFacsimileImageEnd();
            }
            else
            {
                UnityCallAndroid("_LoadFacsimileImageEnd", string.Empty);
            }
        }
    }

    //完成了摄像处理_DrawFacsimileComplete
    public static void fnDrawFacsimileComplete2DtoIOS(string jsonvalue)
    {
        // Sends the scan completion JSON under _DrawFacsimileComplete.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DrawFacsimileComplete(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_DrawFacsimileComplete", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 2D click JSON, sent under _HouseChickMessage2D; the Chick spelling is part of the native
    /// name.
    /// </summary>
    public static void fnUserChickEvent2DtoIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickMessage2D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickMessage2D", strJSON);
            }
        }
    }

    /// <summary>
    /// 双击产品 调用iOS接口
    /// </summary>
    /// <param name="strJSON">String json.</param>
    public static void fnDoubleClickProsToIOS(string strJSON)
    {
        // Double-click JSON for 2D products, sent as _HouseDoubleClickProsMessage2D.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseDoubleClickProsMessage2D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseDoubleClickProsMessage2D", strJSON);
            }
        }
    }

    /// <summary>
    /// 2D window and door click JSON, routed to _WindowAndDoorChickMessage2D.
    /// </summary>
    public static void fnUserChickWindowEvent2DtoIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _WindowAndDoorChickMessage2D(strJSON);
            }
            else
            {
                UnityCallAndroid("_WindowAndDoorChickMessage2D", strJSON);
            }
        }
    }

    /// <summary>
    /// 2D room click JSON, routed to _RoomChickMessage2D.
    /// </summary>
    public static void fnUserChickRoomEvent2DtoIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _RoomChickMessage2D(strJSON);
            }
            else
            {
                UnityCallAndroid("_RoomChickMessage2D", strJSON);
            }
        }
    }

    /// <summary>
    /// 3D window and door click JSON, routed to _WindowAndDoorChickMessage3D.
    /// </summary>
    public static void fnUserChickWindowEvent3DtoIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _WindowAndDoorChickMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_WindowAndDoorChickMessage3D", strJSON);
            }
        }
    }

    public static void fnTwoClickCloseToIOSUI(string typename)
    {
        // Unlike most senders, this also requires DrawRoomScript.isBeginFacsimileScanning to be
        // false, so during scanning the close request is dropped on both platforms.
        if (ShareMethods.CheckPlatformIsiOS() && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning)
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _TwoClickCloseToIOSUI(typename);
            }
            else
            {
                UnityCallAndroid("_TwoClickCloseToIOSUI", typename);
            }
        }
    }

    /// <summary>
    /// 3D click JSON, sent as _HouseChickMessage3D.
    /// </summary>
    public static void fnUserChickEvent3DtoIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickMessage3D", strJSON);
            }
        }
    }


    /// <summary>
    /// 2dhuashi
    /// </summary>
    /// <param name="strJson">String json.</param>
    public static void fnUserClickEventPinHua3DtoIOS(string strJson)
    {
        // Sends to _DoubleClickPinHua, a name unrelated to this method's name.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DoubleClickPinHua(strJson);
            }
            else
            {
                UnityCallAndroid("_DoubleClickPinHua", strJson);
            }
        }
    }

    /// <summary>
    /// Routes to _HouseChickEventSucai3D, whose Event and 3D parts do not appear in this method's
    /// name.
    /// </summary>
    public static void fnUserChickEventSucaiToIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickEventSucai3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickEventSucai3D", strJSON);
            }
        }
    }


//底线和顶线
    public static void fnUserChickTiJiaoXianAndDingXian3DtoIOS(string strJSON)
    {
        // Skirting and top line JSON, sent as _HouseChickTiJiaoXianAndDingXian.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickTiJiaoXianAndDingXian(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickTiJiaoXianAndDingXian", strJSON);
            }
        }
    }

    /// <summary>
    /// 新建拉取到收藏列表控件点
    /// </summary>
    /// <param name="strJSON">String jS.</param>
    public static void fnIsShowFamilyNewBtn3DtoIOS(string isShow)
    {
        // Receives the "0" or "1" text built by fnIsShowNewFamily and sends it unchanged.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _IsShowFamilyNewBtn(isShow);
            }
            else
            {
                UnityCallAndroid("_IsShowFamilyNewBtn", isShow);
            }
        }
    }


    /// <summary>
    /// 3D hole click JSON, sent as _HouseChickHoleMessage3D.
    /// </summary>
    public static void fnUserChickEventHole3DtoIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickHoleMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickHoleMessage3D", strJSON);
            }
        }
    }

    /// <summary>
    /// 吊顶
    /// </summary>
    /// <param name="strJSON">String JS.</param>
    public static void fnUserChickEventFurredCeiling3DtoIOS(string strJSON)
    {
        // Ceiling click JSON, sent as _HouseChickFurredCeilingMessage3D.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickFurredCeilingMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickFurredCeilingMessage3D", strJSON);
            }
        }
    }

    /// <summary>
    /// Shadow click JSON, sent as _HouseChickShadowMessage3D.
    /// </summary>
    public static void fnUserChickEventShadow3DtoIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickShadowMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickShadowMessage3D", strJSON);
            }
        }
    }

    /// <summary>
    /// Routes to _YaoXianMessageToiOS, whose name does not follow the HouseChick pattern of its
    /// neighbours.
    /// </summary>
    public static void fnUserChickEventYaoXian3DtoIOS(string strJson)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _YaoXianMessageToiOS(strJson);
            }
            else
            {
                UnityCallAndroid("_YaoXianMessageToiOS", strJson);
            }
        }
    }

    /// <summary>
    /// 获取内存大小  0，小内存1，大内存。
    /// </summary>
    public static void fnGetMemoryToIOS()
    {
        // Only a request is sent here. fnGetMemoryFromIOS is the method in this class that stores
        // a memory value, and it accepts a float string.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _GetMemoryFromPad();
            }
            else
            {
                UnityCallAndroid("_GetMemoryFromPad", string.Empty);
            }
        }
    }

    /// <summary>
    /// function _GetTextureQualityFromPad()获取图片精度
    /// </summary>
    public static void fnGetTextureQuality()
    {
        // Request only; fnSetTextureQuality is the inbound method that accepts a quality string.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _GetTextureQualityFromPad();
            }
            else
            {
                UnityCallAndroid("_GetTextureQualityFromPad", string.Empty);
            }
        }
    }

    /// <summary>
    /// photoshot
    /// </summary>
    /// <param name="strJSON">String json.</param>
    public static void fnUserChickEventCeilingLight3DtoIOS(string strJSON)
    {
        // Ceiling light click JSON, sent as _HouseChickCeilingLightMessage3D.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickCeilingLightMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickCeilingLightMessage3D", strJSON);
            }
        }
    }

    /// <summary>
    /// Sculpture click JSON, sent as _HouseChickSculptureMessage3D.
    /// </summary>
    public static void fnUserChickEventSculpture3DtoIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickSculptureMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickSculptureMessage3D", strJSON);
            }
        }
    }

    /// <summary>
    /// Wall decoration click JSON, sent as _HouseChickWallDecorMessage3D.
    /// </summary>
    public static void fnUserChickEventWallDecor3DtoIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickWallDecorMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickWallDecorMessage3D", strJSON);
            }
        }
    }

    /// <summary>
    /// Custom image click JSON, sent as _HouseChickCustomImageMessage3D.
    /// </summary>
    public static void fnUserChickEventCustomImage3DtoIOS(string strJSON)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseChickCustomImageMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_HouseChickCustomImageMessage3D", strJSON);
            }
        }
    }

    //function _ClickMapGoto2D()
    /// <summary>
    /// 点击小地图坐标回调iOS
    /// </summary>
    public static void fnUserClickMapGoto2D()
    {
        // Argument-free; Android gets string.Empty in place of a payload.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickMapGoto2D();
            }
            else
            {
                UnityCallAndroid("_ClickMapGoto2D", string.Empty);
            }
        }
    }

    //function _ClickMapGoto3D()
    /// <summary>
    /// 点击小地图坐标回调iOS
    /// </summary>
    public static void fnUserClickMapGoto3D()
    {
        // Mirror of fnUserClickMapGoto2D for the 3D target.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickMapGoto3D();
            }
            else
            {
                UnityCallAndroid("_ClickMapGoto3D", string.Empty);
            }
        }
    }

    /// <summary>
    /// 用户完成绘画房间回调iOS
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnUserDrawRectRoomEndToIOS(string jsonvalue)
    {
        // Drawn-room JSON, sent as _UserDrawRectRoomEnd. The confirmation comes back through
        // fnUserDrawRectRoomEndComfirm.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _UserDrawRectRoomEnd(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_UserDrawRectRoomEnd", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 用户在2D左侧裸墙居然作放置了产品提示iOS
    /// </summary>
    public static void fnUserDrawPointAddedNewRoom()
    {
        // Here the Android branch passes null rather than string.Empty as the single argument.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _UserDrawPointAddedNewRoom();
            }
            else
            {
                UnityCallAndroid("_UserDrawPointAddedNewRoom", null);
            }
        }
    }

    /// <summary>
    /// 通知iOS在没墙没产品情况下保存
    /// </summary>
    public static void fnUserHouseNullToIOS()
    {
        // Logs on every platform first; like fnUserDrawPointAddedNewRoom it passes null on
        // Android.
        Debug.Log("当前户型中没有可保存的东西传给ios提示");
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _UserHouseNull();
            }
            else
            {
                UnityCallAndroid("_UserHouseNull", null);
            }
        }
    }

    /// <summary>
    /// Log message JSON, forwarded to _ListeningLogMessage unchanged.
    /// </summary>
    public static void fnListeningLogMessage(string jsonvalue)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ListeningLogMessage(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ListeningLogMessage", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 新建房间内产品没有被删除或者修改的情况后保存数据库
    /// </summary>
    /// <param name="isModify">If set to <c>true</c> is modify.</param>
    public static void fnModifyRecordMessage(bool isModify)
    {
        // The result code starts at 0 and stays 0 when the layout has no wall, whatever isModify
        // says.
        int isExist = 0;
        if (ShareMethods.CurrentHouseIsHaveWall())
        {
            // With walls, an explicit modification starts the code at 1 before any products are
            // compared.
            if (isModify)
            {
                isExist = 1;
            }
            //遍历当前的solution的产品数据。看有原先没有新增了哪些产品a
            foreach (D3ProductScreenshotRelationshipDto dto in ShareMethods.currentProgramData.solutionTextures)
            {
                bool isNewAdd = true;
                // Linear search of the original texture list for each current entry by gUID. The
                // cost is current count times original count, for example 200 × 200 = 40,000
                // comparisons.
                foreach (D3ProductScreenshotRelationshipDto origenSolutiondDto in DrawRoomScript.drawRoomScript.origenSenolutionTextures)
                {
                    // Matching is by gUID only, so an entry whose other fields changed but whose
                    // gUID is unchanged still counts as old.
                    if (dto.gUID == origenSolutiondDto.gUID)
                    {
                        isNewAdd = false;
                        break;
                    }
                }

                if (isNewAdd)
                {
                    // A new entry with Type 1 or more sets the code to 2 and stops the scan, so
                    // later entries cannot lower it. Example: isModify false, entries A (old), B
                    // (new, Type 0) and C (new, Type 2) give 1 after B, then 2 after C, and "2" is
                    // sent.
                    if (dto.Type >= 1)
                    {
                        //原先没有的产品被玩家创建了影响户型数据并且，不能在用户创建室内新户型影响数据

                        isExist = 2;
                        break;
                    }
                    else
                    {
                        // A new entry with Type below 1 only raises the code to 1. If every entry
                        // is already in the original list, the code stays at the value set by
                        // isModify.
                        isExist = 1;
                    }
                }
            }
        }

        // The code is computed before the platform check, so the comparison work runs even when
        // nothing is sent.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ModifyRecordMessageIOS(isExist.ToString());
            }
            else
            {
                UnityCallAndroid("_ModifyRecordMessageIOS", isExist.ToString());
            }
        }
    }

    /// <summary>
    /// 打开图册接口
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnOpenEffectPictureLibraryToIos(string jsonvalue)
    {
        // Library request JSON, routed to _OpenEffectPictureLibrary.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _OpenEffectPictureLibrary(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_OpenEffectPictureLibrary", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 通知IOS开始请求预算单接口
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnPrintInventoryDataToIos(string jsonvalue)
    {
        // The budget payload is logged before the platform check, on every platform.
        Debug.Log("jsonvalue =" + jsonvalue);
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _PrintInventoryData(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_PrintInventoryData", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 请求产品购买接口
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnBuyProductsDataToiOS(string jsonvalue)
    {
        // Purchase JSON, routed to _BuyProductsData unchanged.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _BuyProductsData(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_BuyProductsData", jsonvalue);
            }
        }
    }

    /// <summary>
    /// Fns the set file path from android.
    /// </summary>
    /// <param name="strPath">String path.</param>
    public void fnSetFilePathFromAndroid(string strPath)
    {
        // Stores the path in a static field of CSencesController, so it outlives this component
        // and is shared by every reader of that field.
        CSencesController.strAndroidPath = strPath;
    }

    //安卓的方法
    /// <summary>
    /// Uns the ity call android.
    /// </summary>
    /// <param name="methodname">Methodname.</param>
    /// <param name="parameter">Parameter.</param>
    public static void UnityCallAndroid(string methodname, string parameter)
    {
        //绑定原生的activity
        using (AndroidJavaClass BZNative = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // Fetches the current Activity object from UnityPlayer; it and the UnityPlayer class
            // handle are both disposed when their using blocks end.
            using (AndroidJavaObject curActivity = BZNative.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The Java class is looked up by its full name on each call. methodname must name
                // a static method there that takes one String; callers in this class pass JSON,
                // flag text, string.Empty or null as that String.
                AndroidJavaClass BZplugin = new AndroidJavaClass("com.torrazo.yztoc.activity.diy.Unity3DPlayerActivity");
                //调用原生的方法
                BZplugin.CallStatic(methodname, parameter);
            }
        }
    }

    #region 提示用户在其他房间内增加了产品
    /// <summary>
    /// 提示用户在其他房间画了新产品
    /// </summary>
    public static void fnAlertMessageNewRoomInOtherRoom()
    {
        // Argument-free notice; Android receives string.Empty.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _AlertNewRoomInOtherRoom();
            }
            else
            {
                UnityCallAndroid("_AlertNewRoomInOtherRoom", string.Empty);
            }
        }
    }
    #endregion

    #region 户型加载完成
    /// <summary>
    /// 回调iOS户型文件读取完成，开始加载产品
    /// </summary>
    public static void fnHouseLoadingComplete()
    {
        // Argument-free signal sent under _HouseLoadingComplete.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HouseLoadingComplete();
            }
            else
            {
                UnityCallAndroid("_HouseLoadingComplete", string.Empty);
            }
        }
    }
    #endregion



    #region 清空场景完成了
    public static void fnClearDataEmd()
    {
        // Logged on every platform, then sent as _ClearCurrentProgramDataEnd, a name unlike this
        // method's.
        Debug.Log("清空场景结束.回调iOS方法 ");
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClearCurrentProgramDataEnd();
            }
            else
            {
                UnityCallAndroid("_ClearCurrentProgramDataEnd", string.Empty);
            }
        }
    }
    #endregion

    #region 3D img显示完成调用
    /// <summary>
    /// _PanoImgDisplayEnd()清空当前效果图
    /// </summary>
    public static void fnPanoImgDisplayEnd()
    {
        // Argument-free notice under _PanoImgDisplayEnd.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _PanoImgDisplayEnd();
            }
            else
            {
                UnityCallAndroid("_PanoImgDisplayEnd", string.Empty);
            }
        }
    }
    #endregion

    #region 墙面和点线锁定上传
    public void fnLockWallAndPoint(string isLock)
    {
        // Lock flag text, forwarded to the controller unchanged.
        CSencesController.Instance.fnLockWallAndPointToU3D(isLock);
    }
    #endregion

    #region 在初始化单屏完成后添加户型图
    public void fnAddHouseLayoutImage(string json)
    {
        // Layout image JSON, forwarded unchanged.
        CSencesController.Instance.fnAddHouseLayoutImageToU3D(json);
    }
    #endregion

    #region 设置对面墙面距离
    public void fnSetUserInterFace(string strMessage)
    {
        // The message is forwarded to fnUserInterFace without parsing.
        CSencesController.Instance.fnUserInterFace(strMessage);
    }
    #endregion

    #region 关闭比例尺
    public void fnCloseBiLiChiSetting()
    {
        // Argument-free; it closes the scale setting.
        CSencesController.Instance.fnCloseBiLiChi();
    }
    #endregion

    #region 告诉UI先放到第一个2D中去
    public static void fnDragProDontAddToiOS(bool dontAdd)
    {
        // The flag is turned into lowercase "true"/"false" by hand rather than with
        // bool.ToString(), whose output is capitalised, so the receiver always gets the lowercase
        // words.
        string strDontAdd = "true";
        if (!dontAdd)
        {
            strDontAdd = "false";
        }
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DragProDontAddLocal(strDontAdd);
            }
            else
            {
                UnityCallAndroid("_DragProDontAddLocal", strDontAdd);
            }
        }
    }

    /// <summary>
    /// Argument-free. The native name carries an extra fn: _fnDragProDataError.
    /// </summary>
    public static void fnDragProDataErrorToiOS()
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _fnDragProDataError();
            }
            else
            {
                UnityCallAndroid("_fnDragProDataError", string.Empty);
            }
        }
    }

    /// <summary>
    /// Text is passed through unchanged to _AlertMessageToiOS.
    /// </summary>
    public static void fnAlertMessageToiOS(string alertStr)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _AlertMessageToiOS(alertStr);
            }
            else
            {
                UnityCallAndroid("_AlertMessageToiOS", alertStr);
            }
        }
    }
    #endregion

    /// <summary>
    /// 通知Android移除加载框
    /// </summary>
    public static void fnCallAndroidRemoveLoadingToAndroid()
    {
        // Only the Android branch exists here: when isIOSandAndroid() is true nothing is sent,
        // because no matching extern is declared.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (!ShareMethods.isIOSandAndroid())
            {
                UnityCallAndroid("_CallAndroidRemoveLoading", string.Empty);
            }
        }
    }

    /// <summary>
    /// 新版根据添加图册接口
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnAlertCaptureEffectPictureEnd()
    {
        // Sent as _CaptureEffectPictureEnd, without the Alert prefix of this method's name.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CaptureEffectPictureEnd();
            }
            else
            {
                UnityCallAndroid("_CaptureEffectPictureEnd", string.Empty);
            }
        }
    }
    /// <summary>
    /// 渲染接口调用完成后将结果返回_CreateCloudRenderResultEnd()
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnCreateCloudRenderResultEnd(string json)
    {
        // Render result JSON, routed to _CreateCloudRenderResultEnd.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CreateCloudRenderResultEnd(json);
            }
            else
            {
                UnityCallAndroid("_CreateCloudRenderResultEnd", json);
            }
        }
    }

    /// <summary>
    /// function _CreateSmallByLocalPath(json)
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnSendiOSCreateSmallImgByLocalPath(string json)
    {
        // Local-path JSON, sent as _CreateSmallByLocalPath.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CreateSmallByLocalPath(json);
            }
            else
            {
                UnityCallAndroid("_CreateSmallByLocalPath", json);
            }
        }
    }
    /// <summary>
    /// 新版根据添加图册接口
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnCreateEffectPictureEndAddDB(string json)
    {
        // Picture record JSON, routed to _CreateEffectPictureEndAddDB.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CreateEffectPictureEndAddDB(json);
            }
            else
            {
                UnityCallAndroid("_CreateEffectPictureEndAddDB", json);
            }
        }
    }

    /// <summary>
    /// 是否通知ui显示搜索功能function _FristLeftDragProDontToiOS()
    /// </summary>
    public static void fnFristLeftDragProDontToiOS()
    {
        // Argument-free; Android gets string.Empty.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _FristLeftDragProDontToiOS();
            }
            else
            {
                UnityCallAndroid("_FristLeftDragProDontToiOS", string.Empty);
            }
        }
    }
    /// <summary>
    /// 是否通知ui显示创建界面相关功能
    /// </summary>
    public static void fnFristCreateRoomDontToiOS()
    {
        // Argument-free notice, sent under _FristCreateRoomDontToiOS.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _FristCreateRoomDontToiOS();
            }
            else
            {
                UnityCallAndroid("_FristCreateRoomDontToiOS", string.Empty);
            }
        }
    }

    /// <summary>
    /// 3D是否拖拽三方产品向摆放到3D单屏中去 当前函数 function _LeftDragPro3DDontToIOS()
    /// </summary>
    public static void fnLeftDragPro3DDontToIOS()
    {
        // Argument-free notice, sent as _LeftDragPro3DDontToIOS.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _LeftDragPro3DDontToIOS();
            }
            else
            {
                UnityCallAndroid("_LeftDragPro3DDontToIOS", string.Empty);
            }
        }
    }

    /// <summary>
    /// functional___InformCurrentHaveSomeRoom()进入效果图
    /// </summary>
    public static void fnInformCurrentHaveSomeRoom()
    {
        // The controller is queried before the platform check, so its room summary is built on
        // every call even when nothing is sent.
        string currentHad3Dproducts = CSencesController.Instance.fnInformCurrentHaveSomeRoom();

        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _InformCurrentHaveSomeRoom(currentHad3Dproducts);
            }
            else
            {
                UnityCallAndroid("_InformCurrentHaveSomeRoom", currentHad3Dproducts);
            }
        }
    }


    /// <summary>
    /// 将所有产品计算后传给iOSfuntion _RenderingAllArticle(sValue)
    /// </summary>
    public static void fnRenderingAllArticle()
    {
        // Builds the article payload through the controller first, then routes it.
        // fnRenderingMoneyArticle reaches this method from the native side.
        string currentHad3Dproducts = CSencesController.Instance.fnRenderingAllArticle();

        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _RenderingAllArticle(currentHad3Dproducts);
            }
            else
            {
                UnityCallAndroid("_RenderingAllArticle", currentHad3Dproducts);
            }
        }
    }
    /// <summary>
    /// 将所有产品计算后的钱给iOS
    /// </summary>
    public void fnRenderingAllArticleTotalPrice()
    {
        // Uses the same fnRenderingAllArticle() result as the static sender; only the receiving
        // native name differs, and no separate price computation happens here.
        string currentHad3Dproducts = CSencesController.Instance.fnRenderingAllArticle();

        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _RenderingAllArticleTotalPrice(currentHad3Dproducts);
            }
            else
            {
                UnityCallAndroid("_RenderingAllArticleTotalPrice", currentHad3Dproducts);
            }
        }
    }
    /// <summary>
    /// Loading view value, forwarded to _SetLoadingView unchanged.
    /// </summary>
    public static void fnSetLoading(string value)
    {
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SetLoadingView(value);
            }
            else
            {
                UnityCallAndroid("_SetLoadingView", value);
            }
        }
    }

    /// <summary>
    /// 波打线选取空间成功调 ios开始
    /// </summary>
    public static void fnCreateBoDaXianMessageToiOS()
    {
        // Argument-free start signal for border line creation.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CreateBoDaXianMessageToiOS();
            }
            else
            {
                UnityCallAndroid("_CreateBoDaXianMessageToiOS", string.Empty);
            }
        } 
    }

    /// <summary>
    /// function _CiZhuanViewMessageToiOS(jsonvalue)切换布线界面
    /// </summary>
    public static void fnCiZhuanViewMessageToiOS(string jsonvalue)
    {
        // Tile view JSON, sent as _CiZhuanViewMessageToiOS.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CiZhuanViewMessageToiOS(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_CiZhuanViewMessageToiOS", jsonvalue);
            }
        }
    }

    /// <summary>
    /// function _BoDaXianMessageToiOS(jsonvalue)
    /// </summary>
    public static void fnBoDaXianMessageToiOS(string jsonvalue)
    {
        // Border line JSON, sent as _BoDaXianMessageToiOS.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _BoDaXianMessageToiOS(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_BoDaXianMessageToiOS", jsonvalue);
            }
        }
    }

    /// <summary>
    /// function _HandBoDaXianComplete(json)
    /// </summary>
    public static void fnHandBoDaXianCompleteToiOS(string value)
    {
        // Manual border line completion data, routed to _HandBoDaXianComplete.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _HandBoDaXianComplete(value);
            }
            else
            {
                UnityCallAndroid("_HandBoDaXianComplete", value);
            }
        }
    }

    /// <summary>
    /// function _CurrentAroundData(Value) 传当前环绕的数据
    /// </summary>
    /// <param name="value">Value.</param>
    public static void fnCurrentAroundDataToiOS(string value)
    {
        // Surround data, routed to _CurrentAroundData; fnGetCurrentAroundData is the inbound
        // request that can lead here.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CurrentAroundData(value);
            }
            else
            {
                UnityCallAndroid("_CurrentAroundData", value);
            }
        }
    }

    /// <summary>
    /// 传group数据给fnCurrentGroupData
    /// </summary>
    /// <param name="value">Value.</param>
    public static void fnCurrentGroupDataToiOS(string value)
    {
        // Group data string, sent as _CurrentGroupData.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CurrentGroupData(value);
            }
            else
            {
                UnityCallAndroid("_CurrentGroupData", value);
            }
        }
    }

    /// <summary>
    /// 拆分group
    /// </summary>
    /// <param name="value">Value.</param>
    public static void fnSplitGroupAlertToiOS()
    {
        // Argument-free prompt; the reply arrives through ConfirmSplitGroup.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SplitGroupAlert();
            }
            else
            {
                UnityCallAndroid("_SplitGroupAlert", string.Empty);
            }
        }
    }

    /// <summary>
    /// 调整方位
    /// </summary>
    public static void fnFurnitureAlignAlertToiOS()
    {
        // Argument-free prompt; the reply arrives through ConfirmFurnitureAlign.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _FurnitureAlignAlert();
            }
            else
            {
                UnityCallAndroid("_FurnitureAlignAlert", string.Empty);
            }
        }
    }

    /// <summary>
    /// Function _SetZuHeBtnShowOrHidden(isShow)
    /// </summary>
    /// <param name="isShow">Is show.</param>
    public static void fnSetZuHeBtnShowOrHiddenToiOS(bool isShow)
    {
        // Digits are sent, "1" to show and "0" to hide, unlike the "true"/"false" words of
        // fnDragProDontAddToiOS.
        string value = "0";
        if (isShow)
        {
            value = "1";
        }
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SetZuHeBtnShowOrHidden(value);
            }
            else
            {
                UnityCallAndroid("_SetZuHeBtnShowOrHidden", value);
            }
        }
    }

    /// <summary>
    /// Function _SetCloudRenderBtnStatus(isRender)
    /// </summary>
    /// <param name="isRender">Is render.</param>
    public static void fnSetCloudRenderBtnStatusToiOS(bool isRender)
    {
        // Same "1"/"0" encoding: true gives "1" (rendering allowed), false gives "0".
        string value = "0";
        if (isRender)
        {
            value = "1";
        }
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SetCloudRenderBtnStatus(value);
            }
            else
            {
                UnityCallAndroid("_SetCloudRenderBtnStatus", value);
            }
        }
    }

    /// <summary>
    /// _ReturnPanoramas(jsonvalue)
    /// </summary>
    /// <param name="str">String.</param>
    public static void fnReturnPanoramas(string str)
    {
        // Panorama data, routed to _ReturnPanoramas unchanged.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ReturnPanoramas(str);
            }
            else
            {
                UnityCallAndroid("_ReturnPanoramas", str);
            }
        }
    }

    /// <summary>
    /// function _CurrentHouseLayoutGUID(jsonValue)
    /// </summary>
    public static void fnCurrentHouseLayoutGUIDToIOS(string guid)
    {
        // The layout GUID goes as the whole payload under _CurrentHouseLayoutGUID.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CurrentHouseLayoutGUID(guid);
            }
            else
            {
                UnityCallAndroid("_CurrentHouseLayoutGUID", guid);
            }
        }
    }

    /// <summary>
    /// 取消2D界面loadingBox function _DeleteLoadingBoxMessage()
    /// </summary>
    public static void fnDeleteLoadingBoxMessageToIOS()
    {
        // Argument-free signal under _DeleteLoadingBoxMessage.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DeleteLoadingBoxMessage();
            }
            else
            {
                UnityCallAndroid("_DeleteLoadingBoxMessage", string.Empty);
            }
        }
    }

    /// <summary>
    /// function _DoubleCeilingPartition()
    /// </summary>
    public static void fnDoubleCeilingPartitionToiOS()
    {
        // Argument-free notice under _DoubleCeilingPartition.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DoubleCeilingPartition();
            }
            else
            {
                UnityCallAndroid("_DoubleCeilingPartition", string.Empty);
            }
        }
    }

    /// <summary>
    /// function _returnDingQiValue(Value)传入定位值给UI做显示 ui拿到值后修改_DingQiValue的1.0f；
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnDoubleCeiling(string jsonvalue)
    {
        // Sends to _returnDingQiValue, not a name containing DoubleCeiling.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnDingQiValue(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_returnDingQiValue", jsonvalue);
            }
        }
    }

    /// <summary>
    /// function _DoubleCeilingPartitionModify(jsonvalue)在u3d中双击了正在绘制的吊顶，让ui弹出修改吊顶的alert并回传当前吊顶的值
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnDoubleCeilingPartitionModifyToiOS(string jsonvalue)
    {
        // Current ceiling values, routed to _DoubleCeilingPartitionModify.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DoubleCeilingPartitionModify(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_DoubleCeilingPartitionModify", jsonvalue);
            }
        }
    }

    /// <summary>
    /// function _DrawCeilingPartitionEnd()_saveCeilingPartitionState = true
    /// </summary>
    public static void fnDrawCeilingPartitionEndToiOS()
    {
        // Argument-free completion signal for drawing the partition.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DrawCeilingPartitionEnd();
            }
            else
            {
                UnityCallAndroid("_DrawCeilingPartitionEnd", string.Empty);
            }
        }
    }

    /// <summary>
    /// 吊顶绘制完成后ui关闭绘制界面 ui将确定的吊顶高度（String类型）返回u3d确定1.0f的值,高度模式，模式状态切回3d模式
    /// function _ExitCeilingDrawFeedbackInformation(Value)传入取消返回数据
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnExitCeilingDrawFeedbackInformationToiOS(string jsonvalue)
    {
        // Exit feedback JSON, sent under _ExitCeilingDrawFeedbackInformation.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ExitCeilingDrawFeedbackInformation(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ExitCeilingDrawFeedbackInformation", jsonvalue);
            }
        }
    }

    /// <summary>
    /// function _CloseCeilingDrawView()传入取消返回数据.U3D调用iOS关闭绘制吊顶界面
    /// </summary>
    public static void fnCloseCeilingDrawViewToiOS()
    {
        // Argument-free request to close the ceiling drawing view.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CloseCeilingDrawView();
            }
            else
            {
                UnityCallAndroid("_CloseCeilingDrawView", string.Empty);
            }
        }
    }

    /// <summary>
    /// function _CheckQuickCopyIsInRoom(jsonvalue)通知申请判断改户型是否有墙面
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnCheckQuickCopyIsInRoomToIOS(string jsonvalue)
    {
        // Quick-copy check JSON, routed to _CheckQuickCopyIsInRoom.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CheckQuickCopyIsInRoom(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_CheckQuickCopyIsInRoom", jsonvalue);
            }
        }
    }

    /// <summary>
    /// function _QuickCopyShowroomLoadComplete()通知样板房当前房间的产品加载完成iOS
    /// </summary>
    public static void fnQuickCopyShowroomLoadCompleteToIOS()
    {
        // Argument-free per-room completion; fnQuickCopyShowroomLoadAllCompleteToIOS is the
        // all-rooms variant.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _QuickCopyShowroomLoadComplete();
            }
            else
            {
                UnityCallAndroid("_QuickCopyShowroomLoadComplete", string.Empty);
            }
        }
    }

    /// <summary>
    /// function _QuickCopyShowroomLoadAllComplete(jsonvalue)
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnQuickCopyShowroomLoadAllCompleteToIOS(string jsonvalue)
    {
        // All-rooms completion data, sent under _QuickCopyShowroomLoadAllComplete.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _QuickCopyShowroomLoadAllComplete(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_QuickCopyShowroomLoadAllComplete", jsonvalue);
            }
        }
    }

    /// <summary>
    /// function _CloseSetLightEnd()关闭设计灯光完成回调iOS.
    /// </summary>
    public static void fnCloseSetLightEndToiOS()
    {
        // Argument-free completion of closing light setup.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CloseSetLightEnd();
            }
            else
            {
                UnityCallAndroid("_CloseSetLightEnd", string.Empty);
            }
        }
    }

    /// <summary>
    /// _ClickLight（String参数）弹出修改点光源数值界面
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnClickLightToiOS(string jsonvalue)
    {
        // Point light values, sent as _ClickLight; edits return through fnChangeLight.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickLight(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ClickLight", jsonvalue);
            }
        }
    }

    /// <summary>
    /// function _ClickSun(jsonvalue)弹出修改太阳光的数值界面
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnClickSunToiOS(string jsonvalue)
    {
        // Sun values, sent as _ClickSun; edits return through fnChangeSun.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ClickSun(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ClickSun", jsonvalue);
            }
        }
    }

    /// <summary>
    ///  iOS的原生代码关闭光UI
    /// </summary>
    public static void fnClickCloseLightPopUIToIOS()
    {
        // Argument-free request to hide the light popup.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CloseLightPopUI();
            }
            else
            {
                UnityCallAndroid("_CloseLightPopUI", string.Empty);
            }
        }
    }

    //finishScaleRoom方法调用
    public static void fnfinishScaleRoomToIOS()
    {
        // Argument-free notice under _finishScaleRoom.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _finishScaleRoom();
            }
            else
            {
                UnityCallAndroid("_finishScaleRoom", string.Empty);
            }
        }
    }

    // _finishLoad3D从iOS初始3D不赋初值，从3D切换到2D，2D视图存到22020，editID存到11052030
    public static void fnfinishLoad3DToIOS()
    {
        // Argument-free notice under _finishLoad3D.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _finishLoad3D();
            }
            else
            {
                UnityCallAndroid("_finishLoad3D", string.Empty);
            }
        }
    }

    /// <summary>
    /// (号消费)修改进门评论 2014-7-29将信息传入U3D得到正门宽度值和上下消费
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnChangeEntranceDoortoIOS(string jsonvalue)
    {
        // Entrance door JSON, routed to _ChangeEntranceDoor.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ChangeEntranceDoor(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ChangeEntranceDoor", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 修改上下墙标和踢脚线的大小
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnChangeFloorMarkOrWallMarkSizetoIOS(string jsonvalue)
    {
        // Sent as _ChangeFloorOrWallMark; the Size part of this method's name is not in the native
        // name.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ChangeFloorOrWallMark(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_ChangeFloorOrWallMark", jsonvalue);
            }
        }
    }

    /// <summary>
    /// 控制iOS导航栏撤销和恢复按钮的状态
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnUndoOrRedoDisplayStatustoIOS(string jsonvalue)
    {
        // Undo and redo button state JSON, routed to _UndoRedoDisplayStatus.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _UndoRedoDisplayStatus(jsonvalue);
            }
            else
            {
                UnityCallAndroid("_UndoRedoDisplayStatus", jsonvalue);
            }
        }
    }

    /// <summary>
    /// iOS确定墙纸和墙面颜色已选择对话框
    /// </summary>
    public static void fnShowEnterDecoAlertToIOS()
    {
        // Argument-free prompt under _ShowEnterDecoAlert.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ShowEnterDecoAlert();
            }
            else
            {
                UnityCallAndroid("_ShowEnterDecoAlert", string.Empty);
            }
        }
    }

    /// <summary>
    /// 通知iOS当前调整的间距线(_ChangeMarginNum)
    /// </summary>
    /// <param name="strJSON">String json.</param>
    public static void fnTapMarginLinetoIOS(string strJSON)
    {
        // Sent as _ChangeMarginNum, the same name the inbound fnChangeMarginNum uses for the
        // opposite direction.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ChangeMarginNum(strJSON);
            }
            else
            {
                UnityCallAndroid("_ChangeMarginNum", strJSON);
            }
        }
    }

    /// <summary>
    /// 通知ios使用那种精准画墙方式(function _returnJingZhunGuide(strJSON))
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnHelpTypetoIOS(string strJSON)
    {
        // Routed to _returnJingZhunGuide, a name unrelated to this method's name.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnJingZhunGuide(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnJingZhunGuide", strJSON);
            }
        }
    }

    /// <summary>
    /// 通知ios正在哪位辅助自由绘画房间
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnFreeDrawHelpType(string strJSON)
    {
        // Routed to _returnFreeDrawGuide.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnFreeDrawGuide(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnFreeDrawGuide", strJSON);
            }
        }
    }

    public static void fnReturnJingZhunDrawSecondDoorPointToiOS()
    {
        // Argument-free; it marks the start of the second door point.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnJingZhunDrawSecondDoorPoint();
            }
            else
            {
                UnityCallAndroid("_returnJingZhunDrawSecondDoorPoint", string.Empty);
            }
        }
    }

    public static void fnReturnJingZhunDrawSecondDoorToiOS()
    {
        // Argument-free; it marks completion of the second door and follows the point notice
        // above.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnJingZhunDrawSecondDoor();
            }
            else
            {
                UnityCallAndroid("_returnJingZhunDrawSecondDoor", string.Empty);
            }
        }
    }

    /// <summary>
    /// 标志物拖拽时并没左侧栏时的逻辑处理
    /// </summary>
    /// <param name="dontAdd">If set to <c>true</c> dont add.</param>
    public static void fnDragMarkDontAddToiOS(bool dontAdd)
    {
        // Same manual lowercase "true"/"false" conversion as fnDragProDontAddToiOS, so both drag
        // notices use one encoding.
        string strDontAdd = "true";
        if (!dontAdd)
        {
            strDontAdd = "false";
        }

        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _DragMarkDontAddLocal(strDontAdd);
            }
            else
            {
                UnityCallAndroid("_DragMarkDontAddLocal", strDontAdd);
            }
        }
    }

    /// <summary>
    /// 通知iOS显示楼层ui function _FloorWithMessage3D(strJSON)
    /// </summary>
    /// <param name="strJSON">String json.</param>
    public static void fnFloorWithMessage3DtoIOS(string strJSON)
    {
        // Floor UI JSON, routed to _FloorWithMessage3D.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _FloorWithMessage3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_FloorWithMessage3D", strJSON);
            }
        }
    }

    /// <summary>
    /// 收藏夹产品修改（由当前选中的产品产生变化）
    /// </summary>
    /// <param name="productID">String Product id.</param>
    public void fnChangeProduct(string productID)
    {
        // The product ID string is forwarded unchanged.
        CSencesController.Instance.fnChangeProductToU3D(productID);
    }

    /// <summary>
    /// functional删除产品上的墙面贴图和地面贴图
    /// </summary>
    /// <param name="other">Other.</param>
    public void fnDeleteFloorTopWallPaperWithProduct()
    {
        // Argument-free delete of floor and wall textures on the selected product.
        CSencesController.Instance.fnDeleteFloorTopWallPaperWithProductToU3D();
    }

    /// <summary>
    /// 删除产品
    /// </summary>
    public void fnDeleteProductFromCClient()
    {
        // Argument-free; the controller acts on its current selection.
        CSencesController.Instance.fnDeleteProductFromCClientToU3D();
    }

    /// <summary>
    /// 透镜产品
    /// </summary>
    /// <param name="cValue">String cValue.</param>
    public void fnMirrorProductFromCClient(string cValue)
    {
        // The mirror value string is forwarded without parsing.
        CSencesController.Instance.fnMirrorProductFromCClientToU3D(cValue);
    }

    /// <summary>
    /// 旋转产品
    /// </summary>
    /// <param name="cValue">C value.</param>
    public void fnRotationProductFromCClient(string cValue)
    {
        // The rotation value string is forwarded without parsing.
        CSencesController.Instance.fnRotationProductFromCClientToU3D(cValue);
    }

    /// <summary>
    /// 通知ios户型外是否有产品
    /// </summary>
    public static void fnIsDeleteMoveOutsideTheRoomToiOS()
    {
        // Logged on every platform before the platform check.
        Debug.Log("通知ios有在房间外的222");
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _IsDeleteMoveOutsideTheRoom();
            }
            else
            {
                UnityCallAndroid("_IsDeleteMoveOutsideTheRoom", string.Empty);
            }
        }
    }

    /// <summary>
    /// 推送ID是不是删除的产品
    /// </summary>
    /// <param name="cValue">C value.</param>
    public void fnIsDeleteProduct(string cValue)
    {
        // ID string, forwarded for the controller to check against deleted products.
        CSencesController.Instance.fnIsDeleteProductToU3D(cValue);
    }

    /// <summary>
    /// 调用IOS接口，返回剩余待下载产品数量2D
    /// </summary>
    /// <param name="strJSON">String json.</param>
    public static void fnreturnDownloadNum2DToiOS(string strJSON)
    {
        // 2D remaining-download count JSON, routed to _returnDownloadNum2D.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnDownloadNum2D(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnDownloadNum2D", strJSON);
            }
        }
    }

    /// <summary>
    /// 调用IOS接口，返回剩余待下载产品数量3D
    /// </summary>
    /// <param name="strJSON">String json.</param>
    public static void fnreturnDownloadNum3DToiOS(string strJSON)
    {
        // 3D remaining-download count JSON, routed to _returnDownloadNum3D.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnDownloadNum3D(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnDownloadNum3D", strJSON);
            }
        }
    }

    /// <summary>
    /// 返回单屏编辑时取消回到户型编辑界面
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnreturnCancleSingleRoomToiOS(string strJSON)
    {
        // Cancel data, routed to _returnCancleSingleRoom.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _returnCancleSingleRoom(strJSON);
            }
            else
            {
                UnityCallAndroid("_returnCancleSingleRoom", strJSON);
            }
        }
    }

    #region//-------------------HouseLandViewer--------------
    /// <summary>
    /// 放大户型图
    /// </summary> 
    public static void fnUserZoomIn2DTheRoom3DtoIOS()
    {
        // Argument-free signal under _ZoomIn2DTheRoom.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ZoomIn2DTheRoom();
            }
            else
            {
                UnityCallAndroid("_ZoomIn2DTheRoom", string.Empty);
            }
        }
    }
                   
    //function _SlideIn2DTheRoom()
    public static void fnUserSlideIn2DTheRoom3DtoIOS()
    {
        // Argument-free signal under _SlideIn2DTheRoom.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _SlideIn2DTheRoom();
            }
            else
            {
                UnityCallAndroid("_SlideIn2DTheRoom", string.Empty);
            }
        }
    }
    #endregion

    #region 用户关闭选择房间界面的回调 调用IOS提示
    /// <summary>
    /// 关闭支持自由绘画界面时，调用iOS.(点击关闭按钮光非自由绘画的选择房间是否成功)
    /// </summary>
    /// <param name="jsonvalue">Jsonvalue.</param>
    public static void fnCloseRoomInFreeDraw3DtoIOS(string num)
    {
        // The string goes unchanged to _CloseRoomInFreeDraw. The inbound reply method is spelled
        // fnCloseRoomInFreedDraw, with an extra d.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _CloseRoomInFreeDraw(num);
            }
            else
            {
                UnityCallAndroid("_CloseRoomInFreeDraw", num);
            }
        }
    }

    /// <summary>
    /// 监听iOS关闭选择房间 传入0为新建房间，传入其他为单房间加载方案
    /// </summary>
    /// <param name="num">Number.</param>
    public void fnCloseRoomInFreedDraw(string num)
    {
        // int.Parse accepts surrounding spaces and a sign, so " 2 " becomes 2. It throws on null,
        // non-numeric text or values outside the int range, and nothing here catches that, so such
        // input stops the call before the controller runs.
        int tempNum = int.Parse(num);
        CSencesController.Instance.fnClosrRoomInFreedDrawToU3D(tempNum);
    }
    #endregion

    /// <summary>
    /// 通知3D取消返回2d操作，重新加载产品
    /// </summary>
    public void fncancelReturn2DEmpty3DResource()
    {
        // Argument-free cancel that restores the 3D resources.
        CSencesController.Instance.fncancelReturn2DEmpty3DResourceToU3D();
    }

    /// <summary>
    /// 取消缩放画墙面的激活状态
    /// </summary>
    public void fnCancelSuDa()
    {
        // Argument-free cancel of the zoom drawing state.
        CSencesController.Instance.fnCancelSuDaToU3D();
    }

    #region 摆放判断回调
    /// <summary>
    /// Fnnoopsyches the put.
    /// </summary>
    /// <param name="num">Number.</param>
    public void fnNoopsychePut(string num)
    {
        // The placement string is forwarded unchanged.
        CSencesController.Instance.fnNoopsychePutToU3D(num);
    }

    /// <summary>
    /// fnis the noopsyche put button.
    /// </summary>
    /// <param name="num">Number.</param>
    public static void fnIsShowNoppsychePutButton3DtoIOS(string num)
    {
        // Routed to _IsShowNoopsuchePutButton; the caller supplies the "1" or "0" text.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _IsShowNoopsuchePutButton(num);
            }
            else
            {
                UnityCallAndroid("_IsShowNoopsuchePutButton", num);
            }
        }
    }

    /// <summary>
    /// Fnapplies the noopsyche put.
    /// </summary>
    /// <param name="num">Number.</param>
    public static void fnIsApplyNoopsuchePut3DtoIOS(string num)
    {
        // Logs before the platform check, then sends the string as _IsApplyNoopsuchePut.
        Debug.Log("调用ios是否可以摆放有没有门");
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _IsApplyNoopsuchePut(num);
            }
            else
            {
                UnityCallAndroid("_IsApplyNoopsuchePut", num);
            }
        }
    }

    /// <summary>
    /// Fns the show noopsyche put un add product I d3 dto io s.
    /// </summary>
    /// <param name="num">Number.</param>
    public static void fnShowNoopsuchePutUnAddProductID3DtoIOS(string num)
    {
        // The product ID is logged on every platform and then sent as
        // _ShowNoopsuchePutUnAddProductID.
        Debug.Log("fanhuideid``~~~~~~~~~~~~~~~~" + num);
        if (ShareMethods.CheckPlatformIsiOS())
        {
            if (ShareMethods.isIOSandAndroid())
            {
                _ShowNoopsuchePutUnAddProductID(num);
            }
            else
            {
                UnityCallAndroid("_ShowNoopsuchePutUnAddProductID", num);
            }
        }
    }

    /// <summary>
    /// 通知优化产品策划
    /// </summary>
    public void fnReturnIszhinengbaifang()
    {
        // Argument-free notice for the placement logic.
        CSencesController.Instance.fnReturnIszhinengbaifangToU3D();
    }
    #endregion

    public void fnIsShowProductSize()
    {
        // Argument-free toggle request for product size display.
        CSencesController.Instance.fnIsShowProductSizeToU3D();
    }

    public void fnEnterDecoModifyfloor()
    {
        // Always passes true; this entry has no way to request false.
        CSencesController.Instance.fnEnterDecoModifyfloorToU3D(true);
    }

    //function _returnIsApplyNoopsuchePut()
    public void fnreturnIsApplyNoopsuchePut()
    {
        // Argument-free placement query for the controller.
        CSencesController.Instance.fnreturnIsApplyNoopsuchePutToU3D();
    }

    /// Handles the reload room data (重新担载户型数据
    public void fnReloadRoomData(string solutionID)
    {
        // The solution ID is forwarded for reloading room data.
        CSencesController.Instance.fnReloadRoomDataToU3D(solutionID);
    }

    //Function _TakePhotosHouseType()
    public void fnTakePhotosHouseType()
    {
        // Argument-free photo request for the layout.
        CSencesController.Instance.fnTakePhotosHouseTypeToU3D();
    }

    //function _UpdaHouseTypeUrl(url)
    public void fnUpdaHouseTypeUrl(string url)
    {
        // The URL string is forwarded unchanged, without any format check.
        CSencesController.Instance.fnUpdaHouseTypeUrlToU3D(url);
    }
}
