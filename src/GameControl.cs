using UnityEngine;

/// <summary>
/// 游戏控制：屏幕方向、书的模式和竖直方向旋转
/// </summary>
public class GameControl : MonoBehaviour {

	public bool isHeng;							// 是否是横屏
	public DreamBookModes dreamBookMode;		// 书的模式
	public bool isUpDownRotate;					// 是否允许竖直方向旋转

	void Awake () {
		GameGlobal.m_gamecontrol = this;
	}
}
