using LitJson;

/// <summary>	
/// 用于保存读取Json文件数据存储类
/// </summary>
public class ChangeType
{

    //操作类别名
    public string methodType { get; set; }

    //操作参数
    public Params paramsAry = new Params();  
    
    //用于克隆对象
    public ChangeType Clone()
    {
        // Shallow copy: the clone shares the same Params instance, so editing clone.paramsAry
        // changes the original too.
        return (ChangeType)this.MemberwiseClone();

    }
}
