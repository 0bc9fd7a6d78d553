/*
 * Marks the current model object and holds a red-button clicked flag.
 */
using UnityEngine;

/// <summary>
/// 当前模型（模型美术资源缺失，是一个空白占位物体）
/// </summary>
public class Actor : MonoBehaviour {

	public bool m_RedButtonClick;				// 红色按钮是否被点击

	public void SetOnClickRedButton (bool able) {
		m_RedButtonClick = able;
	}
}
