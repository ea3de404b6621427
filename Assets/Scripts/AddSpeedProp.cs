/// <summary>
/// 附加速度道具数据
/// </summary>
public class AddSpeedProp
{
}
