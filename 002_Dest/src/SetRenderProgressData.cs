using System;
/// <summary>
/// 设置云渲染进度数据
/// </summary>
[Serializable]
public class SetRenderProgressData
{
    /// <summary>
    /// 云渲染渲染表的ID
    /// </summary>
    public int RenderID { get; set; }

    /// <summary>
    /// 云渲染的进度
    /// 如果是已失败，上传为-1；
    /// 已完成，上传为100；
    /// 已暂停，上传为暂停时的百分比
    /// </summary>
    public int RenderProgress { get; set; }

    /// <summary>
    /// 渲染图片
    /// </summary>
    public string ImageURL { get; set; }

    /// <summary>
    /// 渲染小图
    /// </summary>
    public string SmallImageURL { get; set; }
}
