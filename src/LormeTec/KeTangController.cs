/*
 * Drives the bottom control bar of the model-viewing scene in portrait or landscape, forwarding
 * button and toggle changes to GameManager and the global game control. Awake picks one of two
 * parallel sets of serialized widgets by orientation and copies them into the single m_ fields;
 * every other method works only through those fields, so Awake must run before Init or any public
 * call. Init then binds the listeners and builds one toggle per model over several frames. The
 * annotation state is shared across methods: ResetController, SelectModel, PauseBiaoZhu and
 * UnPauseBiaoZhu all lock, unlock, save and restore it through m_BiaoZhuAvalible and
 * m_BiaoZhuIsOn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LormeTec {

	public class KeTangController : MonoBehaviour {

		/// <summary>
		/// Set in Awake so other scripts can reach the live bar; a later instance replaces it.
		/// </summary>
		public static KeTangController _Instance;

		private Button m_Button_Back;							// 返回按钮
		private Toggle m_Toggle_WenBenKuang;					// 文本框开关
		private Button m_Button_SaoMiao;					    // 扫描按钮
		private Toggle m_Toggle_YinPin;							// 音频开关
		private Toggle m_Toggle_BiaoZhu;						// 标注开关
		private Button m_Button_SheZhi;							// 设置按钮
		private Button m_Button_Reset;							// 复位按钮
		private Text m_Text_JiaoHuTip;							// 交互提示文字
		private Outline m_outLine_JiaoHuTip;					// 交互提示文字 描边组件

		private Transform m_Panel_Models;						// 模型列表父对象
		[SerializeField]
		private GameObject m_Prefab_ModelToggle;				// 模型列表预制对象
		private RectTransform m_Panel_Controller;				// 底部面板
		private RectTransform m_Panel_Slider;					// 底部滑动条面板
		private Toggle m_Toggle_Camera;							// 摄像机开关
		private Toggle m_Toggle_Gyro;							// 陀螺仪开关
		private Toggle m_Toggle_Lock;							// 竖直方向旋转锁 开关
		/// <summary>
		/// Starts at -1 so that it matches no valid index; the model listener uses it to ignore a
		/// repeated on-event for the model already selected.
		/// </summary>
		private int lastModelToggleIndex = -1;						// 上次模型选择器 
		/// <summary>
		/// True only when the current model has at least one word tag; UnPauseBiaoZhu reads it to
		/// decide whether the switch may be unlocked again.
		/// </summary>
		private bool m_BiaoZhuAvalible;							// 标注可用的情况
		/// <summary>
		/// Holds the user's annotation choice across a pause, so UnPauseBiaoZhu can restore it.
		/// </summary>
		private bool m_BiaoZhuIsOn;								// 标注显示的情况

		private float animPlayTime { get { return GameManager._Instance.animPlayTime; }}	// 动态时间，如果有

		[NonSerialized]
		public bool isHeng = false; //是否是横屏

		/// <summary>
		/// Each array below is indexed the same way, 0 for portrait and 1 for landscape, and
		/// SetShowObjIndex reads them with that single index.
		/// </summary>
		[SerializeField] private GameObject[] hengShuObj;//如果是竖屏0，横屏会被激活1，下标对应的obj组
		[SerializeField] private Button[] m_Button_Backs;//[0]是竖屏的，[1]是横屏的,[0]始终是存在的，1仅在横屏存在
		[SerializeField] private Toggle[] m_Toggle_WenBenKuangs;
		[SerializeField] private Button[] m_Button_SaoMiaos;
		[SerializeField] private Toggle[] m_Toggle_YinPins;
		[SerializeField] private Toggle[] m_Toggle_BiaoZhus;
		[SerializeField] private Button[] m_Button_SheZhis;
		[SerializeField] private Button[] m_Button_Resets;
		[SerializeField] private Text[] m_Text_JiaoHuTips;
		[SerializeField] private Transform[] m_Panel_Modelss;
		[SerializeField] private RectTransform[] m_Panel_Controllers;
		[SerializeField] private RectTransform[] m_Panel_Sliders;
		[SerializeField] private Toggle[] m_Toggle_Cameras;
		[SerializeField] private Toggle[] m_Toggle_Gyros;
		[SerializeField] private Toggle[] m_Toggle_Locks;

		void Awake () {
			_Instance = this;
			isHeng = GameGlobal.m_gamecontrol.isHeng;

		// Landscape moves the two toggles by (0, -160) and portrait by (140, 0); the offset is
		// applied only in the two book modes tested below.
		Vector2 oldObjUpVector2 = Vector2.zero;//模式下的位置偏移，若无标注或者选择微课模式则上移；若有标注则不变

			//获取statusBar高度，判断展示的页面
			float statusBarHieight = GameInteraction.MsgGetStatusBarHeight();
				// The status bar height is only logged here and does not affect the layout.
				Debug.Log("==statusBarHieight==" + statusBarHieight);

			if (isHeng)
			{
				hengShuObj[0].SetActive(false);
				hengShuObj[1].SetActive(true);
				oldObjUpVector2 = new Vector2(0, -160);
				SetShowObjIndex(1);
			}
			else
			{
				oldObjUpVector2 = new Vector2(140, 0);
				hengShuObj[0].SetActive(true);
				hengShuObj[1].SetActive(false);
				SetShowObjIndex(0);
			}

			if (GameGlobal.m_gamecontrol.dreamBookMode.Equals(DreamBookModes.CustomBooksMode)||GameGlobal.m_gamecontrol.dreamBookMode.Equals(DreamBookModes.FourDExperienceMode))
			{
			// Adds to the current anchored position, so running this twice would shift the toggles
			// twice.
			m_Toggle_BiaoZhu.GetComponent<RectTransform>().anchoredPosition += oldObjUpVector2;
			m_Toggle_WenBenKuang.GetComponent<RectTransform>().anchoredPosition += oldObjUpVector2;

			// Hiding the scan button here also stops Init from binding its click listener, since
			// Init checks activeSelf.
			m_Button_SaoMiao.gameObject.SetActive(false);
		}
		}

		/// <summary>
		/// Copies the chosen orientation's widgets into the working fields. Back, scan, audio,
		/// settings and reset start non-interactable, and only Init turns them back on, so the bar
		/// cannot be used before it is bound.
		/// </summary>
		private void SetShowObjIndex(int index)
		{
			m_Button_Back = m_Button_Backs[index];
			m_Button_Back.interactable = false;
			m_Toggle_WenBenKuang = m_Toggle_WenBenKuangs[index];
			m_Button_SaoMiao = m_Button_SaoMiaos[index];
			m_Button_SaoMiao.interactable = false;
			m_Toggle_YinPin = m_Toggle_YinPins[index];
			m_Toggle_YinPin.interactable = false;
			m_Toggle_BiaoZhu = m_Toggle_BiaoZhus[index];
			m_Button_SheZhi = m_Button_SheZhis[index];
			m_Button_SheZhi.interactable = false;
			m_Button_Reset = m_Button_Resets[index];
			m_Button_Reset.interactable = false;
			m_Text_JiaoHuTip = m_Text_JiaoHuTips[index];
			m_Panel_Models = m_Panel_Modelss[index];
			m_Panel_Controller = m_Panel_Controllers[index];
			m_Panel_Slider = m_Panel_Sliders[index];
			m_Toggle_Camera = m_Toggle_Cameras[index];
			m_Toggle_Gyro = m_Toggle_Gyros[index];
			m_Toggle_Lock = m_Toggle_Locks[index];
			
		}

		public  void ShowOrHideWenBenKuang(bool able){
			m_Toggle_WenBenKuang.gameObject.SetActive (able);
			if (able) {
				// Setting isOn raises the listener only when the value changes, so
				// ToggleWenBenKuang is also called directly to make sure GameManager shows the
				// text box even when the switch was already on.
				m_Toggle_WenBenKuang.isOn = able;
				ToggleWenBenKuang (able);
			}
		}

		public void ShowOrHideBiaoZhu(bool able){
			m_Toggle_BiaoZhu.gameObject.SetActive (able);
		}

		// 创客场景初始化相关功能
		public void Init (List<LormeTecModel.Data.Data_Nml> modelDatas) {
			// 绑定按钮事件
			m_Button_Back.onClick.RemoveAllListeners ();
			// RemoveAllListeners before each AddListener keeps a repeated Init from stacking
			// duplicate callbacks.
			m_Button_Back.onClick.AddListener (OnClickExit);
			m_Button_Back.interactable = true;
			m_Button_Reset.onClick.RemoveAllListeners ();
			m_Button_Reset.onClick.AddListener (ResetModel);
			m_Button_Reset.interactable = true;
			m_Toggle_BiaoZhu.onValueChanged.RemoveAllListeners ();
			m_Toggle_BiaoZhu.onValueChanged.AddListener (ToggleBiaoZhu);
			m_Toggle_WenBenKuang.onValueChanged.RemoveAllListeners ();
			m_Toggle_WenBenKuang.onValueChanged.AddListener (ToggleWenBenKuang);
			m_Toggle_YinPin.onValueChanged.RemoveAllListeners ();
			m_Toggle_YinPin.onValueChanged.AddListener (ToggleYinPin);
			m_Toggle_YinPin.interactable = true;
			m_Button_SaoMiao.interactable = true;
			m_Button_SheZhi.interactable = true;
			// 绑定提示语句组件
			m_outLine_JiaoHuTip = m_Text_JiaoHuTip.gameObject.GetComponent<Outline> ();
			// The Outline sits on the tip text's own object, so this hides the tip text until
			// something shows it.
			m_outLine_JiaoHuTip.gameObject.SetActive (false);
			// 绑定相机开关
			m_Toggle_Camera.onValueChanged.RemoveAllListeners ();
			m_Toggle_Camera.onValueChanged.AddListener (ToggleCamera);
			// 绑定陀螺仪开关
			m_Toggle_Gyro.onValueChanged.RemoveAllListeners ();
			m_Toggle_Gyro.onValueChanged.AddListener (ToggleGyro);
			// 绑定锁定开关
			m_Toggle_Lock.onValueChanged.RemoveAllListeners ();
			m_Toggle_Lock.onValueChanged.AddListener (ToggleLock);
			// 绑定扫描按钮
			if (m_Button_SaoMiao.gameObject.activeSelf) {
				m_Button_SaoMiao.onClick.RemoveAllListeners ();
				m_Button_SaoMiao.onClick.AddListener (BackSaoMiao);
			}
			// 绑定模型按钮列表
			StartCoroutine (InitModelBtn (modelDatas));
		}
		/// <summary>
		/// 实例化刷新模型按钮列表
		/// </summary>
		/// <returns>The model button.</returns>
		/// <param name="modelDatas">Model datas.</param>
		private IEnumerator InitModelBtn (List<LormeTecModel.Data.Data_Nml> modelDatas) {
			ToggleGroup toggleGroup = m_Panel_Models.GetComponent<ToggleGroup> ();
			for (int i = 0; i < modelDatas.Count; i++) {
				LormeTecModel.Data.Data_Nml nmlData = modelDatas [i];
				// Yielding the new object makes the coroutine wait one frame, so one toggle is
				// created per frame instead of all at once.
				GameObject toggleObj = Instantiate (m_Prefab_ModelToggle, Vector3.zero, Quaternion.identity);
				yield return toggleObj;
				toggleObj.name = m_Prefab_ModelToggle.name + "_" + nmlData.modelName;

				toggleObj.transform.SetParent (m_Panel_Models);
				toggleObj.transform.localScale = Vector3.one;
				toggleObj.transform.localEulerAngles = Vector3.zero;
				// Keeps the child order equal to the list order, so child i of the panel always
				// belongs to modelDatas[i].
				toggleObj.transform.SetSiblingIndex (i);

				BindModelToggle (nmlData, toggleObj, toggleGroup, i);
			}
		}
		/// <summary>
		/// 绑定模型按钮的相关事件
		/// </summary>
		/// <param name="nmlData">普通模型的数据结构.</param>
		/// <param name="toggleObj">Toggle组件.</param>
		/// <param name="toggleGroup">Toggle的组.</param>
		/// <param name="index">索引ID.</param>
		private void BindModelToggle (LormeTecModel.Data.Data_Nml nmlData, GameObject toggleObj, ToggleGroup toggleGroup, int index) {
			toggleObj.transform.GetComponentInChildren<Text> ().text = nmlData.modelName;
			Toggle nmlToggle = toggleObj.GetComponent<Toggle> ();
			// The first model starts selected. This is set before the listener is attached, so it
			// does not call SelectModel and lastModelToggleIndex stays -1.
			nmlToggle.isOn = index == 0;
			nmlToggle.group = toggleGroup;
			ResetModelToggle (toggleObj, nmlToggle.isOn);
			nmlToggle.onValueChanged.RemoveAllListeners ();
			nmlToggle.onValueChanged.AddListener ((bool value)=>{
				if (value) {
					// Stops a second on-event for the same toggle from reloading the model that is
					// already shown.
					if (lastModelToggleIndex == index) {
						return;
					}
					lastModelToggleIndex = index;
					SelectModel (nmlData, toggleObj);
				} else {
					ResetModelToggle (toggleObj, value);
				}
			});
		}
		/// <summary>
		/// 初始化一（多）个模型图标的状态
		/// </summary>
		/// <param name="toggleObj">Toggle对象.</param>
		/// <param name="able">是否激活.</param>
		private void ResetModelToggle (GameObject toggleObj, bool able) {
			// The label is white for the selected model and gray for the others.
			toggleObj.transform.GetComponentInChildren<Text> ().color = able ? Color.white : Color.gray;
		}

		/// <summary>
		/// 切换模型的按钮状态
		/// </summary>
		public void ResetController (LormeTecModel.Data.Data_Nml nmlData) {
			bool hasBiaoZhu = false;
			// Stops at the first state that has word tags; for example, with states holding 0, 2
			// and 0 tags it sets true at the second and skips the third.
			for (int i = 0; i < nmlData.modelStateDatas.Count; i++) {
				if (nmlData.modelStateDatas [i].wordTags.Count > 0) {
					hasBiaoZhu = true;
					break;
				}
			}
			m_BiaoZhuAvalible = hasBiaoZhu;
			// The annotation switch starts locked even when hasBiaoZhu is true; it is unlocked
			// through OpenBiaoZhuToggle, or by UnPauseBiaoZhu through m_BiaoZhuAvalible.
			m_Toggle_BiaoZhu.interactable = false;
			m_Toggle_BiaoZhu.isOn = false;
			m_Toggle_BiaoZhu.targetGraphic.color = Color.white;
			// Sets text on, audio on and annotation off, and unlocks the model list that
			// SelectModel locked while the model reloaded.
			m_Toggle_WenBenKuang.interactable = true;
			m_Toggle_WenBenKuang.isOn = true;
			m_Toggle_WenBenKuang.targetGraphic.color = Color.white;
			m_Toggle_YinPin.interactable = true;
			m_Toggle_YinPin.isOn = true;
			m_Toggle_YinPin.targetGraphic.color = Color.white;
			for (int i = 0; i < m_Panel_Models.childCount; i++) {
				m_Panel_Models.GetChild (i).GetComponent<Toggle> ().interactable = true;
			}
		}

		/// <summary>
		/// 打开标注按钮
		/// </summary>
		public void OpenBiaoZhuToggle() {
			m_Toggle_BiaoZhu.interactable = true;
		}

		/// <summary>
		/// 关闭标注按钮
		/// </summary>
		public void CloseBiaoZhuToggle() {
			m_Toggle_BiaoZhu.interactable = false;
			m_Toggle_BiaoZhu.isOn = false;
			m_Toggle_BiaoZhu.targetGraphic.color = Color.white;
		}

		/// <summary>
		///  退出按钮的回调方法
		/// </summary>
		private void OnClickExit() {
            // Back works as a step back: it first clears a clicked word tag, then undoes a
            // red-button press, and leaves the scene only when neither is active.
            if (GameManager._Instance.m_WordTagClicked) {//如果有词条和标注被点击，就去掉词条和标注
                if (m_Toggle_WenBenKuang.gameObject.activeSelf) { // 如果文本框开关是显示状态  关闭对话
                    m_Toggle_WenBenKuang.isOn = false;
                    m_Toggle_WenBenKuang.targetGraphic.color = Color.white;
                }
                GameManager._Instance.SetWordTagUnClick();
            } else if (GameManager._Instance.m_Actor.m_RedButtonClick) {
                GameManager._Instance.ResetToDefaultState();

                
                GameManager._Instance.m_Actor.SetOnClickRedButton(false);
            }
            else {
				ExitKeTang ();
			}
		}

		/// <summary>
		/// 退出创客场景
		/// </summary>
		private void ExitKeTang () {
			GameManager._Instance.ExitModel ();
		}

		/// <summary>
		/// 打开扫描界面
		/// </summary>
		public void BackSaoMiao()
		{
			GameManager._Instance.BackSaoMiao();
		}

		/// <summary>
		/// 点击重置按钮的回调方法
		/// </summary>
		private void ResetModel () {
			// Reset is ignored unless the gyro toggle is on.
			if (!m_Toggle_Gyro.isOn) { 
				return; // 如果当前没有被陀螺仪控制 则不允许复位
			} 
			GameGlobal.m_NewCourseWareControl.KnowledgePointReset();
		}

		/// <summary>
		/// 点击标注开关方法
		/// </summary>
		/// <param name="able">If set to <c>true</c> 展示 标注.</param>
		private void ToggleBiaoZhu (bool able) {
			m_BiaoZhuIsOn = able;
			// When on, the switch's background graphic turns clear; when off, it returns to white.
			// The audio and text switches use the same scheme.
			m_Toggle_BiaoZhu.targetGraphic.color = able ? Color.clear : Color.white;
			GameManager._Instance.ToggleBiaoZhu (able);
		}

		/// <summary>
		/// 点击文本框开关方法
		/// </summary>
		/// <param name="able">If set to <c>true</c> 展示 文本框.</param>
		private void ToggleWenBenKuang (bool able) {
			// 没有文本框按钮 直接返回
				if (!m_Toggle_WenBenKuang.gameObject.activeSelf) { return; }
			m_Toggle_WenBenKuang.targetGraphic.color = able ? Color.clear : Color.white;
			GameManager._Instance.ToggleWenBenKuang (able);
		}

		/// <summary>
		/// 暂停标注的功能（主动暂停  被动暂停）
		/// </summary>
		public void PauseBiaoZhu() {
			GameManager._Instance.ToggleBiaoZhu(false);
			// The previous on/off state is read before isOn is cleared and stored after it: clearing
			// it raises ToggleBiaoZhu(false), which overwrites m_BiaoZhuIsOn with false.
			bool biaoZhuIsOn = m_Toggle_BiaoZhu.isOn;
			m_Toggle_BiaoZhu.isOn = false;
			m_BiaoZhuIsOn = biaoZhuIsOn;
			m_Toggle_BiaoZhu.targetGraphic.color = Color.white;
			m_Toggle_BiaoZhu.interactable = false;
		}

		/// <summary>
		/// 恢复标注的功能
		/// </summary>
		public void UnPauseBiaoZhu() {
			GameManager._Instance.ToggleBiaoZhu(m_BiaoZhuIsOn);
			m_Toggle_BiaoZhu.isOn = m_BiaoZhuIsOn;
			m_Toggle_BiaoZhu.targetGraphic.color = m_BiaoZhuIsOn ? Color.clear : Color.white;
			// m_BiaoZhuAvalible is set by ResetController, so resuming unlocks the switch only on a
			// model with word tags.
			m_Toggle_BiaoZhu.interactable = m_BiaoZhuAvalible;
		}
			
		/// <summary>
		/// 交互提示文字的UI变换方法，逐渐淡出
		/// </summary>
		/// <param name="delta">Delta.</param>
		private void UpdateTipText (float delta) {
			// Alpha falls by half of delta on each call, so a fully opaque tip fades out after
			// delta adds up to 2. The outline's alpha is kept at half the text's alpha.
			if (m_Text_JiaoHuTip.color.a > 0) {
				Color _color = m_Text_JiaoHuTip.color;
				_color.a -= delta * 0.5f;
				m_Text_JiaoHuTip.color = _color;
				Color _c = m_outLine_JiaoHuTip.effectColor;
				_c.a = _color.a / 2;
				m_outLine_JiaoHuTip.effectColor = _c;
			}
			if (m_Text_JiaoHuTip.color.a <= 0) {
				// Once the text is fully transparent its object is turned off.
				m_Text_JiaoHuTip.gameObject.SetActive (false);
			}
		}
	
		/// <summary>
		/// 打开配音
		/// </summary>
		/// <param name="able">If set to <c>true</c> 打开配音.</param>
		private void ToggleYinPin (bool able) {
			m_Toggle_YinPin.targetGraphic.color = able ? Color.clear : Color.white;
			GameManager._Instance.TogglePeiYin (able);
		}

		/// <summary>
		/// 切换相机开关
		/// </summary>
		/// <param name="able">If set to <c>true</c> 打开相机.</param>
		private void ToggleCamera (bool able) {
			// The background and the first child image always get opposite colors, so only one of
			// the two icons shows at a time. The gyro and lock switches do the same.
			m_Toggle_Camera.targetGraphic.color = !able ? Color.clear : Color.white;
			m_Toggle_Camera.transform.GetChild (0).GetComponent<Image> ().color = able ? Color.clear : Color.white;
			GameManager._Instance.ShowOrCloseCamera (able);
		}

		/// <summary>
		/// 切换陀螺仪开关
		/// </summary>
		/// <param name="able">If set to <c>true</c>.打开陀螺仪</param>
		private void ToggleGyro (bool able) {
			m_Toggle_Gyro.targetGraphic.color = !able ? Color.clear : Color.white;
			m_Toggle_Gyro.transform.GetChild (0).GetComponent<Image> ().color = able ? Color.clear : Color.white;
			// The state change runs as a coroutine on this component, so it stops if this object
			// is disabled.
			StartCoroutine (GameManager._Instance.ChangeGyroState (able));
		}

		/// <summary>
		///  切换竖直锁定开关
		/// </summary>
		/// <param name="able">If set to <c>true</c> 打开竖直锁定开关.</param>
		private void ToggleLock (bool able) {
			m_Toggle_Lock.targetGraphic.color = !able ? Color.clear : Color.white;
			m_Toggle_Lock.transform.GetChild (0).GetComponent<Image> ().color = able ? Color.clear : Color.white;
			GameGlobal.m_gamecontrol.isUpDownRotate = able;
			// Turning the vertical lock off also puts the model back in its starting position.
			if (!able) {
				GameManager._Instance.ModelReset ();
			}
		}

		/// <summary>
		/// 选择的模型切换到当前模型
		/// </summary>
		/// <param name="nmlData">当前模型数据.</param>
		/// <param name="toggleObj">模型选择项的对象.</param>
		private void SelectModel (LormeTecModel.Data.Data_Nml nmlData, GameObject toggleObj) {
			ResetModelToggle (toggleObj, true);
			// The controls are reset only when GameManager reports that the model was actually
			// replaced.
			bool changed = GameManager._Instance.ReloadModel (nmlData);
			// 模型切换状态下， 重置按钮状态
			if (changed) {
				m_Toggle_BiaoZhu.isOn = false;
				m_Toggle_BiaoZhu.targetGraphic.color = Color.white;
				m_Toggle_BiaoZhu.interactable = false;
				m_BiaoZhuIsOn = false;
				// Turning the text switch off while it is still active raises
				// ToggleWenBenKuang(false) so GameManager hides the text box.
				// ShowOrHideWenBenKuang then hides the switch; in the reverse order the early
				// return in ToggleWenBenKuang would skip that call.
				m_Toggle_WenBenKuang.isOn = false;
				m_Toggle_WenBenKuang.targetGraphic.color = Color.white;
				m_Toggle_WenBenKuang.interactable = false;
				m_Toggle_YinPin.isOn = true;
				m_Toggle_YinPin.targetGraphic.color = Color.white;
				m_Toggle_YinPin.interactable = false;
				ShowOrHideWenBenKuang (false);
				// Model toggles stay locked until ResetController unlocks them for the newly
				// loaded model.
				for (int i = 0; i < m_Panel_Models.childCount; i++) {
					m_Panel_Models.GetChild (i).GetComponent<Toggle> ().interactable = false;
				}
			}
		}		
	}
}
