using UnityEngine;

/// <summary>
/// 新课件控制：知识点复位
/// </summary>
public class NewCourseWareControl : MonoBehaviour {

	void Awake () {
		GameGlobal.m_NewCourseWareControl = this;
	}

	/// <summary>
	/// 模型回到默认姿态
	/// </summary>
	public void KnowledgePointReset () {
		GameManager._Instance.ModelReset ();
	}
}
