/*
 * Drives the classroom scene through KeTangScene. Build makes the scene for an orientation and a
 * book mode, Wait and Engine.Frame advance time, and Click, Tap and the FingerGestures calls act
 * for the user. Each test checks the result through named controls found with GameObject.Find and
 * through fields of the GameManager and KeTangController singletons. Most tests begin with Start,
 * and several depend on a fixed order of clicks, because each switch changes state that the next
 * step reads.
 */
using LormeTec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// 课堂场景的各项功能，在示例搭建的场景上
/// </summary>
public class KeTangTests {

	/// <summary>
	/// The static field is read on every access, so this follows whatever GameManager._Instance
	/// holds when used.
	/// </summary>
	static GameManager Manager { get { return GameManager._Instance; } }

	/// <summary>
	/// The tests use GameObject.Find both to reach controls and, through Assert.Null, to check that
	/// a control is not shown.
	/// </summary>
	static Toggle Switch (string name) {
		return GameObject.Find (name).GetComponent<Toggle> ();
	}

	/// <summary>
	/// 竖屏普通模式；模型列表建好、第一个模型载入、标注开关打开之后
	/// </summary>
	static void Start () {
		KeTangScene.Build (false, DreamBookModes.NormalBooksMode);
		KeTangScene.Wait (1.5f);
	}

	[Fact]
	public void Layout_FollowsOrientationAndMode () {
		// Passing true builds Layout_Heng and false builds Layout_Shu, and only one of them exists
		// at a time; CustomBooksMode drops Button_SaoMiao.
		KeTangScene.Build (true, DreamBookModes.NormalBooksMode);
		Assert.NotNull (GameObject.Find ("Layout_Heng"));
		Assert.Null (GameObject.Find ("Layout_Shu"));
		Assert.NotNull (GameObject.Find ("Button_SaoMiao"));

		KeTangScene.Build (false, DreamBookModes.CustomBooksMode);
		Assert.NotNull (GameObject.Find ("Layout_Shu"));
		Assert.Null (GameObject.Find ("Button_SaoMiao"));
		// Once the caption box is shown, the annotation and caption switches are both expected at
		// x = 140 in the Shu layout.
		KeTangController._Instance.ShowOrHideWenBenKuang (true);
		foreach (string name in new [] { "Toggle_BiaoZhu", "Toggle_WenBenKuang" }) {
			Assert.Equal (140, GameObject.Find (name).GetComponent<RectTransform> ().anchoredPosition.x);
		}
	}

	[Fact]
	public void Init_ListsTheModelsAndUnlocksTheControls () {
		KeTangScene.Build (false, DreamBookModes.NormalBooksMode);
		// Back stays locked until the model list is built. By 0.5 s the panel holds three entries
		// named Toggle_Model_ plus the model name, the first label white and the last gray, and
		// every main control is interactable.
		Assert.False (GameObject.Find ("Button_Back").GetComponent<Button> ().interactable);
		KeTangScene.Wait (0.5f);
		Transform panel = GameObject.Find ("Panel_Models").transform;
		Assert.Equal (3, panel.childCount);
		Assert.Equal ("Toggle_Model_Moon", panel.GetChild (1).gameObject.name);
		Assert.Equal ("Moon", panel.GetChild (1).GetComponentInChildren<Text> ().text);
		Assert.Equal (Color.white, panel.GetChild (0).GetComponentInChildren<Text> ().color);
		Assert.Equal (Color.gray, panel.GetChild (2).GetComponentInChildren<Text> ().color);
		foreach (string name in new [] { "Button_Back", "Button_Reset", "Toggle_YinPin", "Button_SaoMiao", "Button_SheZhi" }) {
			Assert.True (GameObject.Find (name).GetComponent<Selectable> ().interactable, name);
		}
	}

	[Fact]
	public void ModelSwitch_LocksTheList_LoadsTheModel_ThenOpensAnnotationsOnlyWithWordTags () {
		Start ();
		// Clicking a model locks the other model switches until the next frame loads it. The
		// annotation switch then stays locked for about 1.2 s and unlocks only for a model with
		// word tags, which Moon has and Sun lacks.
		KeTangScene.Click ("Toggle_Model_Moon");
		Assert.False (Switch ("Toggle_Model_Sun").interactable);
		Engine.Frame (KeTangScene.m_FrameTime);
		Assert.Equal ("Moon", Manager.m_Actor.gameObject.name);
		Assert.True (Switch ("Toggle_Model_Sun").interactable);
		Assert.False (Switch ("Toggle_BiaoZhu").interactable);
		KeTangScene.Wait (1.2f);
		Assert.True (Switch ("Toggle_BiaoZhu").interactable);

		KeTangScene.Click ("Toggle_Model_Sun");
		KeTangScene.Wait (1.5f);
		Assert.Equal ("Sun", Manager.m_Actor.gameObject.name);
		Assert.False (Switch ("Toggle_BiaoZhu").interactable);
	}

	[Fact]
	public void BiaoZhu_ShowsTheWordTags_PauseAndUnPauseGiveTheSwitchBack () {
		Start ();
		// Pausing hides the tags and locks the switch without turning it off. Unpausing unlocks it
		// and shows the tags again with isOn still true, and a later click turns them off as
		// usual.
		KeTangScene.Click ("Toggle_BiaoZhu");
		Assert.NotNull (GameObject.Find ("WordTag_1"));
		KeTangController._Instance.PauseBiaoZhu ();
		Assert.Null (GameObject.Find ("WordTag_1"));
		Assert.False (Switch ("Toggle_BiaoZhu").interactable);
		KeTangController._Instance.UnPauseBiaoZhu ();
		Assert.True (Switch ("Toggle_BiaoZhu").interactable);
		Assert.True (Switch ("Toggle_BiaoZhu").isOn);
		Assert.NotNull (GameObject.Find ("WordTag_1"));
		KeTangScene.Click ("Toggle_BiaoZhu");
		Assert.Null (GameObject.Find ("WordTag_1"));
	}

	[Fact]
	public void TagTap_PressesTheTagAndShowsItsWord () {
		Start ();
		KeTangScene.Click ("Toggle_BiaoZhu");
		// A tap at (0, 0) hits no tag, so nothing is marked clicked and the caption switch stays
		// hidden. At (2, 3) lies WordTag_1: finger down shows its press texture and plays its
		// sound. Finger up shows the click texture, puts its word in the caption text and shows
		// the caption switch.
		KeTangScene.Tap (0, 0);
		Assert.False (Manager.m_WordTagClicked);
		Assert.Null (GameObject.Find ("Toggle_WenBenKuang"));

		GameObject wordTag = GameObject.Find ("WordTag_1");
		FingerGestures.OnFingerDown (0, new Vector2 (2, 3));
		Assert.Equal ("press", wordTag.GetComponent<Renderer> ().material.mainTexture.name);
		Assert.True (wordTag.GetComponent<AudioSource> ().isPlaying);
		FingerGestures.OnFingerUp (0, new Vector2 (2, 3), 0.1f);
		Assert.Equal ("click", wordTag.GetComponent<Renderer> ().material.mainTexture.name);
		Assert.Equal ("North Pole", Manager.m_Text_WenBenKuang.text);
		Assert.True (Manager.m_Text_WenBenKuang.gameObject.activeSelf);
		Assert.NotNull (GameObject.Find ("Toggle_WenBenKuang"));
	}

	[Fact]
	public void Switches_CaptionAudioAndCamera () {
		Start ();
		// Each Toggle_WenBenKuang click flips the caption's active state, just as each
		// Toggle_YinPin click flips the mute on m_PeiYin.
		KeTangController._Instance.ShowOrHideWenBenKuang (true);
		KeTangScene.Click ("Toggle_WenBenKuang");
		Assert.False (Manager.m_Text_WenBenKuang.gameObject.activeSelf);
		KeTangScene.Click ("Toggle_WenBenKuang");
		Assert.True (Manager.m_Text_WenBenKuang.gameObject.activeSelf);
		KeTangScene.Click ("Toggle_YinPin");
		Assert.True (Manager.m_PeiYin.mute);
		KeTangScene.Click ("Toggle_YinPin");
		Assert.False (Manager.m_PeiYin.mute);

		// The camera switch drives the same fade as CameraTextureControl: half a second after
		// switching on, alpha is partway up, and 1.2 s after switching off the image is disabled.
		KeTangScene.Click ("Toggle_Camera");
		KeTangScene.Wait (0.5f);
		Assert.True (Manager.m_CameraTexture.m_Image.enabled);
		Assert.InRange (Manager.m_CameraTexture.m_Group.alpha, 0.2f, 0.9f);
		KeTangScene.Click ("Toggle_Camera");
		KeTangScene.Wait (1.2f);
		Assert.False (Manager.m_CameraTexture.m_Image.enabled);
	}

	[Fact]
	public void Gyro_TurnsTheModel_TiltOnlyWithTheLock_ResetAndLockOffPutItBack () {
		Start ();
		Transform model = Manager.m_Actor.transform;
		KeTangScene.Click ("Toggle_Gyro");
		// With rotationRate (1, 1, 0), only the yaw changes until Toggle_Lock is on; after that
		// the x rate tilts the model too. Reset zeroes the angles while the gyro is on.
		Input.gyro.rotationRate = new Vector3 (1, 1, 0);
		Engine.Frame (KeTangScene.m_FrameTime);
		Assert.Equal (0, model.localEulerAngles.x);
		Assert.True (model.localEulerAngles.y > 0);
		KeTangScene.Click ("Toggle_Lock");
		Engine.Frame (KeTangScene.m_FrameTime);
		Assert.True (model.localEulerAngles.x > 0);
		KeTangScene.Click ("Button_Reset");
		Assert.Equal (Vector3.zero, model.localEulerAngles);

		// One more frame turns the model again. With the gyro then off, Reset is expected to leave
		// the angles alone, and switching the lock off is what zeroes them.
		Engine.Frame (KeTangScene.m_FrameTime);
		KeTangScene.Click ("Toggle_Gyro");
		KeTangScene.Click ("Button_Reset");
		Assert.NotEqual (Vector3.zero, model.localEulerAngles);
		KeTangScene.Click ("Toggle_Lock");
		Assert.Equal (Vector3.zero, model.localEulerAngles);
	}

	[Fact]
	public void Back_ClosesTheWord_ThenResetsTheRedButton_ThenQuits () {
		Start ();
		KeTangScene.Click ("Toggle_BiaoZhu");
		// Back undoes one thing per press. The first closes the shown word and clears
		// m_WordTagClicked. The second, with the red button set, zeroes the model's rotation and
		// clears that flag without quitting. Only the third press sets Engine.quit.
		KeTangScene.Tap (2, 3);
		KeTangScene.Click ("Button_Back");
		Assert.False (Manager.m_WordTagClicked);
		Assert.False (Manager.m_Text_WenBenKuang.gameObject.activeSelf);

		Manager.m_Actor.transform.localEulerAngles = new Vector3 (0, 30, 0);
		Manager.m_Actor.SetOnClickRedButton (true);
		KeTangScene.Click ("Button_Back");
		Assert.Equal (Vector3.zero, Manager.m_Actor.transform.localEulerAngles);
		Assert.False (Manager.m_Actor.m_RedButtonClick);
		Assert.False (Engine.quit);
		KeTangScene.Click ("Button_Back");
		Assert.True (Engine.quit);

		// Button_SaoMiao is expected to load the scene named SaoMiao.
		KeTangScene.Click ("Button_SaoMiao");
		Assert.Equal ("SaoMiao", Engine.loadedScene);
	}
}
