/// <summary>
/// 游戏暂停时的物体计数（游戏场景）
/// </summary>
public class GamePauseObject
{
	public static int activeObjectsCount;
}
