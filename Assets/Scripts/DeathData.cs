/// <summary>
/// 死亡结算数据
/// </summary>
public class DeathData
{
    //死亡被谁干掉
    public string foeNick { get; set; }
    /// <summary>
    /// Size at death; a long, like Dot.size.
    /// </summary>
    public long size { get; set; }
    //吃掉对方次数
    public int eat { get; set; }
    //生存时间
    public long time { get; set; }
    //获得钻石数量
    public int diamond { get; set; }
}
