/// <summary>
/// 界面数据标记接口
/// </summary>
public interface IUIData
{
}
