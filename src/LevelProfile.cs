/// <summary>
/// 当前关卡的设置
/// </summary>
public class LevelProfile
{
	public static LevelProfile main;
	public int level;
}
