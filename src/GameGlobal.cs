/// <summary>
/// 全局变量：各控制器在 Awake 中登记于此
/// </summary>
public static class GameGlobal {

	public static bool isSpecialMode;							// 连续扫描的特殊模式
	public static GameControl m_gamecontrol;					// 游戏控制
	public static CourseWareControl m_courseWareControl;		// 课件控制
	public static NewCourseWareControl m_NewCourseWareControl;	// 新课件控制
}
