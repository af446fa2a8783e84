/*
 * Links a product screenshot to its house and room, with image addresses, upload status, a type
 * number, and the cloud render id, progress and image size.
 */
using System;
/// <summary>
/// 产品拍照时与产品的关联dto
/// </summary>
[Serializable]
public class D3ProductScreenshotRelationshipDto
{
    /// <summary>
    /// Both the GUID and id are stored as strings.
    /// </summary>
    public string gUID { get; set; }

    public string id { get; set; }

    public string downLoadUrl { get; set; }

    public string SmallImageUrl { get; set; }
    
    public string downLoadAllUrl { get; set; }

    public int statusUpload { get; set; }

    public string houseGUID { get; set; }

    public string RoomGUID { get; set; }

    /// <summary>
    /// Type is a bare int with no named values here.
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// 此为云渲染端口返回的云渲染Id
    /// </summary>
    public int CloudRenderID { get; set; }
    
    /// <summary>
    /// 渲染进程
    /// </summary>
    public int CloudRenderProgress { get; set; }

    /// <summary>
    /// 渲染图片尺寸
    /// </summary>
    public int CloudRenderImageSize { get; set; }
}
