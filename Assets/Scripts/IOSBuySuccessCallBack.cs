/// <summary>
/// cmd == 6202
/// </summary>
public class IOSBuySuccessCallBack
{
    ///
    /// 返回值
    ///
    public string result { get; set; }

    /// <summary>
    /// 用户钻石值
    /// </summary>
    public int diamond { set; get; }
}
