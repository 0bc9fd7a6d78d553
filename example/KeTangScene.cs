// The host's part, which Unity does in the app: builds the KeTang scene in code (no scene files),
// runs frames, hands input on as a finger would and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LormeTec;
using LormeTecModel.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宿主：搭建课堂场景，运行帧，传递输入，打印屏幕
/// </summary>
public static class KeTangScene {

	/// <summary>
	/// Each host frame advances Time by this much: Wait(1) runs Math.Round(1 / 0.1) = 10 frames,
	/// and Tap reports the finger as held for one frame.
	/// </summary>
	public const float m_FrameTime = 0.1f;				// 一帧的时长（秒）

	// KeTangController 的序列化数组和对应控件的名称；竖屏布局 0、横屏布局 1 各一份
	static readonly string[] m_Controls = {
		"m_Button_Backs Button_Back", "m_Toggle_WenBenKuangs Toggle_WenBenKuang", "m_Button_SaoMiaos Button_SaoMiao",
		"m_Toggle_YinPins Toggle_YinPin", "m_Toggle_BiaoZhus Toggle_BiaoZhu", "m_Button_SheZhis Button_SheZhi",
		"m_Button_Resets Button_Reset", "m_Text_JiaoHuTips Text_JiaoHuTip", "m_Panel_Modelss Panel_Models",
		"m_Panel_Controllers Panel_Controller", "m_Panel_Sliders Panel_Slider", "m_Toggle_Cameras Toggle_Camera",
		"m_Toggle_Gyros Toggle_Gyro", "m_Toggle_Locks Toggle_Lock" };

	/// <summary>
	/// 搭建场景：先不激活，设好序列化字段，再激活
	/// </summary>
	public static GameObject Build (bool isHeng, DreamBookModes mode) {
		// Clears any earlier objects, coroutines, repeating calls, gyroscope and the quit and
		// scene-load flags, so a second Build starts from nothing.
		Engine.Reset ();
		GameObject scene = new GameObject ("KeTang");
		// Everything added under the inactive root is inactive in the hierarchy too, so no script
		// runs Awake or OnEnable until the root is activated at the end.
		scene.SetActive (false);
		GameControl gameControl = Add<GameControl> ("GameControl", scene);
		gameControl.isHeng = isHeng;
		gameControl.dreamBookMode = mode;

		Camera camera = Add<Camera> ("Camera", scene);
		camera.transform.localPosition = new Vector3 (0, 0, -10);
		camera.gameObject.AddComponent<ButtonClickControl> ().uiCamera = camera;
		CameraTextureControl cameraTexture = camera.gameObject.AddComponent<CameraTextureControl> ();
		// Stays disabled until GameManager.ShowOrCloseCamera(true) enables it; its image and aim
		// start disabled as well.
		cameraTexture.enabled = false;

		KeTangController keTang = Add<KeTangController> ("Canvas", scene);
		GameObject canvas = keTang.gameObject;
		cameraTexture.m_Image = Add<RawImage> ("Image_Camera", canvas);
		cameraTexture.m_Image.enabled = false;
		cameraTexture.m_Group = cameraTexture.m_Image.gameObject.AddComponent<CanvasGroup> ();
		cameraTexture.m_BaiKeAimUI = Add<Image> ("Image_BaiKeAim", canvas);
		cameraTexture.m_BaiKeAimUI.enabled = false;
		Text wenBenKuang = Add<Text> ("Text_WenBenKuang", canvas);
		wenBenKuang.gameObject.SetActive (false);
		// Both layouts are built whatever isHeng says, and every control array below gets one
		// element per layout in this order.
		GameObject[] layouts = { Add<Image> ("Layout_Shu", canvas).gameObject, Add<Image> ("Layout_Heng", canvas).gameObject };
		Set (keTang, "hengShuObj", layouts);
		foreach (string control in m_Controls) {
			string[] names = control.Split (' ');
			// The element type comes from the field itself, so the array matches its declared
			// type. A name with no such private field makes GetField return null, and Build
			// throws.
			Type type = typeof (KeTangController).GetField (names [0], BindingFlags.Instance | BindingFlags.NonPublic).FieldType.GetElementType ();
			Array array = Array.CreateInstance (type, layouts.Length);
			for (int i = 0; i < layouts.Length; i++) {
				GameObject go = new GameObject (names [1]);
				go.AddComponent<RectTransform> ().SetParent (layouts [i].transform);
				// For Transform element types the RectTransform just added is stored, since a
				// second Transform can't be added; other types get a new component.
				Component component = typeof (Transform).IsAssignableFrom (type) ? go.transform : go.AddComponent (type);
				if (component is Toggle toggle) {
					toggle.targetGraphic = go.AddComponent<Image> ();
					Add<Image> ("Icon", go);		// 相机、陀螺仪、锁定开关的第0个子物体
				}
				if (component is Text) {
					go.AddComponent<Outline> ();
				}
				if (names [1] == "Panel_Models") {
					go.AddComponent<ToggleGroup> ();
				}
				go.SetActive (names [1] != "Toggle_WenBenKuang");		// 文本框开关在点击标注后显示
				array.SetValue (component, i);
			}
			// Both elements share one object name, so GameObject.Find by that name returns
			// whichever active one was created first.
			Set (keTang, names [0], array);
		}

		GameObject prefabs = new GameObject ("Prefabs");
		prefabs.transform.SetParent (scene.transform);
		// Templates under this inactive holder never run Awake, Start or Update, and Find and
		// Print skip them. A clone keeps each object's own active flag.
		prefabs.SetActive (false);
		Toggle modelToggle = Add<Toggle> ("Toggle_Model", prefabs);
		modelToggle.targetGraphic = modelToggle.gameObject.AddComponent<Image> ();
		Add<Text> ("Label", modelToggle.gameObject);
		Set (keTang, "m_Prefab_ModelToggle", modelToggle.gameObject);
		GameObject wordTag = Add<BoxCollider> ("WordTag", prefabs).gameObject;
		wordTag.tag = "Click2DButton";
		wordTag.AddComponent<MeshRenderer> ();
		SetUITextures textures = wordTag.AddComponent<SetUITextures> ();
		// Print shows these names, as texture press or texture click, once SetUITextures puts one
		// on the renderer.
		textures.pressTexture = new Texture2D { name = "press" };
		textures.clickTexture = new Texture2D { name = "click" };
		wordTag.AddComponent<AudioSource> ();

		GameManager gameManager = Add<GameManager> ("GameManager", scene);
		// The model sits at this object's position, so word tag i is at world (2i, 3, 0). With the
		// camera at z -10 and boxes one unit wide, a tap at (2, 3) lines up with WordTag_1.
		gameManager.transform.localPosition = new Vector3 (0, 5, 0);
		gameManager.gameObject.AddComponent<CourseWareControl> ();
		gameManager.gameObject.AddComponent<NewCourseWareControl> ();
		// One second, ten frames of 0.1 s, after a model with word tags loads, its tag toggle is
		// opened.
		gameManager.animPlayTime = 1;
		// Start loads Earth first; Sun has no word tags, so its tag toggle is never opened on its
		// own.
		gameManager.m_ModelDatas = new List<Data_Nml> { Model ("Earth", "Equator", "North Pole", "South Pole"), Model ("Moon", "Crater", "Sea"), Model ("Sun") };
		gameManager.m_Prefab_WordTag = wordTag;
		gameManager.m_Text_WenBenKuang = wenBenKuang;
		gameManager.m_PeiYin = gameManager.gameObject.AddComponent<AudioSource> ();
		gameManager.m_CameraTexture = cameraTexture;
		// Activation runs Awake and OnEnable for the whole hierarchy, each object before its
		// children; Start waits for the first Engine.Frame.
		scene.SetActive (true);
		return scene;
	}

	static T Add<T> (string name, GameObject parent) where T : Component {
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent.transform);
		return go.AddComponent<T> ();
	}

	static void Set (object target, string field, object value) {
		// Only private fields declared on the target's own class are found by this lookup; a
		// missing one throws NullReferenceException.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (target, value);
	}

	/// <summary>
	/// Each model gets exactly one state holding its word tags; GameManager and CourseWareControl
	/// read only state 0.
	/// </summary>
	static Data_Nml Model (string modelName, params string[] wordTags) {
		Data_ModelState state = new Data_ModelState { wordTags = new List<string> (wordTags) };
		return new Data_Nml { modelName = modelName, modelStateDatas = new List<Data_ModelState> { state } };
	}

	/// <summary>
	/// 像手指一样点按钮或开关；不可交互时无反应
	/// </summary>
	public static void Click (string name) {
		// Only active objects are searched and the first exact name wins, so a hidden control does
		// nothing.
		GameObject go = GameObject.Find (name);
		Selectable selectable = go == null ? null : go.GetComponent<Selectable> ();
		if (selectable == null || !selectable.interactable) {
			return;
		}
		if (selectable is Toggle toggle) {
			toggle.isOn = !toggle.isOn;
		} else {
			((Button)selectable).onClick.Invoke ();
		}
	}

	/// <summary>
	/// 在屏幕一点按下再抬起
	/// </summary>
	public static void Tap (float x, float y) {
		// Finger 0 goes down and up at one point within a single call; with no handler subscribed
		// nothing happens.
		FingerGestures.OnFingerDown?.Invoke (0, new Vector2 (x, y));
		FingerGestures.OnFingerUp?.Invoke (0, new Vector2 (x, y), m_FrameTime);
	}

	public static void Wait (float seconds) {
		// The count is rounded: 0.5 s gives 5 frames, while 0.04 s or a negative time gives none.
		for (int i = 0; i < Math.Round (seconds / m_FrameTime); i++) {
			Engine.Frame (m_FrameTime);
		}
	}

	/// <summary>
	/// 打印激活的物体和它们的状态
	/// </summary>
	public static void Print (GameObject go, string indent = "") {
		if (!go.activeInHierarchy) {
			return;
		}
		List<string> states = new List<string> ();
		Selectable selectable = go.GetComponent<Selectable> ();
		if (selectable != null) {
			// A toggle reads on or off and a button reads button, with locked added when not
			// interactable, as in off locked.
			states.Add ((selectable is Toggle toggle ? (toggle.isOn ? "on" : "off") : "button") + (selectable.interactable ? "" : " locked"));
		}
		Text text = go.GetComponent<Text> ();
		if (text != null) {
			states.Add ("\"" + text.text + "\"");
		}
		CanvasGroup group = go.GetComponent<CanvasGroup> ();
		RawImage image = go.GetComponent<RawImage> ();
		if (image != null) {
			// Assumes a CanvasGroup on the same object, as Build gives Image_Camera; alpha prints
			// with two decimals, as 0.50.
			states.Add (image.enabled ? "image " + image.texture?.name + ", alpha " + group.alpha.ToString ("0.00", CultureInfo.InvariantCulture) : "image hidden");
		}
		Renderer renderer = go.GetComponent<Renderer> ();
		if (renderer != null) {
			states.Add ("texture " + (renderer.material.mainTexture?.name ?? "none"));
		}
		AudioSource audio = go.GetComponent<AudioSource> ();
		if (audio != null) {
			states.Add (audio.mute ? "muted" : "sound on");
		}
		if (go.GetComponent<Actor> () != null) {
			states.Add ("model, rotation " + go.transform.localEulerAngles);
		}
		// An object with neither state nor children is left out; one with children but no state
		// prints its name alone as a heading.
		if (states.Count > 0 || go.transform.childCount > 0) {
			Console.WriteLine (indent + go.name + (states.Count > 0 ? ": " : "") + string.Join (", ", states));
		}
		foreach (Transform child in go.transform) {
			Print (child.gameObject, indent + "  ");
		}
	}
}
