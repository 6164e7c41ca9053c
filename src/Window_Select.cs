/// <summary>
/// 关卡选择界面
/// </summary>
public class Window_Select : WindowBase
{
}
