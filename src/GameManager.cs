/*
 * Drives the classroom model. Start passes the model list to KeTangController and loads the first
 * entry. A switch destroys the old model, waits a frame, builds an empty model with one hidden
 * word tag per entry and resets the controller. After animPlayTime it opens the tag toggle, if
 * that model is still current. The other methods serve the controller's toggles, and Update turns
 * the model with the gyroscope.
 */
using System.Collections;
using System.Collections.Generic;
using LormeTec;
using LormeTecModel.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 课堂场景的管理：载入模型，标注、文本框、配音、相机和陀螺仪的开关，复位和退出
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager _Instance;

	public float animPlayTime;							// 模型动画时间，之后打开标注开关
	public List<Data_Nml> m_ModelDatas;					// 模型数据列表
	public GameObject m_Prefab_WordTag;					// 标注预制对象
	public Text m_Text_WenBenKuang;						// 文本框
	public AudioSource m_PeiYin;						// 配音
	public CameraTextureControl m_CameraTexture;		// 相机画面

	public Actor m_Actor;								// 当前模型
	public Data_Nml m_NmlData;							// 当前模型数据
	public bool m_WordTagClicked;						// 是否有标注被点击

	void Awake () {
		_Instance = this;
	}

	void Start () {
		KeTangController._Instance.Init (m_ModelDatas);
		ReloadModel (m_ModelDatas [0]);
	}

	void Update () {
		// 陀螺仪打开时模型随设备转动，竖直方向只在锁定开关打开时转动
		if (!Input.gyro.enabled || !m_Actor) {
			return;
		}
		// The rate is in radians per second: (0, 1, 0) over a 0.1 s frame adds 1 × 57.3 × 0.1 ≈
		// 5.73 degrees about y.
		Vector3 rotate = Input.gyro.rotationRate * Mathf.Rad2Deg * Time.deltaTime;
		if (!GameGlobal.m_gamecontrol.isUpDownRotate) {
			rotate.x = 0;
		}
		m_Actor.transform.Rotate (rotate);
	}

	/// <summary>
	/// 切换到模型
	/// </summary>
	/// <returns><c>true</c> 模型切换了；已是当前模型则 <c>false</c>.</returns>
	public bool ReloadModel (Data_Nml nmlData) {
		// Compared by reference: passing the current data object again neither reloads nor
		// restarts the tag timer.
		if (nmlData == m_NmlData) {
			return false;
		}
		m_NmlData = nmlData;
		StartCoroutine (LoadModel (nmlData));
		return true;
	}

	private IEnumerator LoadModel (Data_Nml nmlData) {
		if (m_Actor) {
			// Destroy is only queued until the end of the frame, and the new model is built after
			// the one-frame wait below.
			Destroy (m_Actor.gameObject);
		}
		// 等一帧，让 SelectModel 先锁定按钮
		yield return null;
		m_Actor = new GameObject (nmlData.modelName).AddComponent<Actor> ();
		m_Actor.transform.SetParent (transform);
		List<string> wordTags = nmlData.modelStateDatas [0].wordTags;
		for (int i = 0; i < wordTags.Count; i++) {
			GameObject wordTag = Instantiate (m_Prefab_WordTag);
			wordTag.name = "WordTag_" + i;			// 8个字符的前缀，ButtonClickControl 由此得到索引
			wordTag.transform.SetParent (m_Actor.transform);
			wordTag.transform.localPosition = new Vector3 (i * 2, -2, 0);
			wordTag.SetActive (false);				// 标注开关打开才显示
		}
		KeTangController._Instance.ResetController (nmlData);
		if (wordTags.Count > 0) {
			yield return new WaitForSeconds (animPlayTime);
			// If another model was chosen during the wait, m_NmlData has moved on and this older
			// load leaves the toggle alone.
			if (m_NmlData == nmlData) {
				KeTangController._Instance.OpenBiaoZhuToggle ();
			}
		}
	}

	public void ToggleBiaoZhu (bool able) {
		foreach (Transform wordTag in m_Actor.transform) {
			wordTag.gameObject.SetActive (able);
		}
	}

	public void ToggleWenBenKuang (bool able) {
		m_Text_WenBenKuang.gameObject.SetActive (able);
	}

	public void TogglePeiYin (bool able) {
		m_PeiYin.mute = !able;
	}

	/// <summary>
	/// 打开相机画面（渐显），或渐隐后关闭
	/// </summary>
	public void ShowOrCloseCamera (bool able) {
		if (able) {
			m_CameraTexture.enabled = true;
		} else {
			m_CameraTexture.HideImage ();
		}
	}

	/// <summary>
	/// As an iterator this sets the gyroscope flag only when run, for example through
	/// StartCoroutine; calling it alone changes nothing.
	/// </summary>
	public IEnumerator ChangeGyroState (bool able) {
		Input.gyro.enabled = able;
		yield break;
	}

	public void ModelReset () {
		m_Actor.transform.localEulerAngles = Vector3.zero;
	}

	public void ResetToDefaultState () {
		ModelReset ();
	}

	public void SetWordTagUnClick () {
		m_WordTagClicked = false;
	}

	public void ExitModel () {
		Application.Quit ();
	}

	/// <summary>
	/// 回到扫描场景（属于应用的其他部分）
	/// </summary>
	public void BackSaoMiao () {
		SceneManager.LoadScene ("SaoMiao");
	}
}
