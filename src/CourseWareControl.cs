/*
 * Registers itself in GameGlobal on Awake. For a clicked word tag index, it puts that tag's text
 * from the current model's first state into the text box and shows it.
 */
using LormeTec;
using UnityEngine;

/// <summary>
/// 课件控制：标注的点击
/// </summary>
public class CourseWareControl : MonoBehaviour {

	void Awake () {
		GameGlobal.m_courseWareControl = this;
	}

	/// <summary>
	/// 点击标注：文本框显示当前模型该标注的词条
	/// </summary>
	/// <param name="index">标注索引.</param>
	public void ModelTagClickEvent (int index) {
		GameManager gameManager = GameManager._Instance;
		gameManager.m_WordTagClicked = true;
		gameManager.m_Text_WenBenKuang.text = gameManager.m_NmlData.modelStateDatas [0].wordTags [index];
		KeTangController._Instance.ShowOrHideWenBenKuang (true);
	}
}
