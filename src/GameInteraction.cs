using UnityEngine;

/// <summary>
/// 与设备系统的交互
/// </summary>
public static class GameInteraction {

	/// <summary>
	/// 状态栏高度：屏幕顶端到安全区域顶端的距离
	/// </summary>
	public static float MsgGetStatusBarHeight () {
		return Screen.height - Screen.safeArea.yMax;
	}
}
