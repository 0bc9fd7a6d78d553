/*
 * Runs components from outside the classroom scene one at a time. The constructor resets the
 * engine, Make builds each component as a scene load would, and Frames advances time in steps of
 * 0.1 s. Fades, easing and frame animations are then checked after a known number of frames. Each
 * test asserts through the components' public fields and the objects they drive, such as
 * renderers, transforms and canvas groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 引擎替身的状态是静态的，测试依次运行
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// 课堂场景之外的组件，各在引擎替身的帧上运行
/// </summary>
public class ComponentTests {

	/// <summary>
	/// xUnit builds a new instance of this class for each test, so every test starts from
	/// Engine.Reset.
	/// </summary>
	public ComponentTests () {
		Engine.Reset ();
	}

	/// <summary>
	/// 如场景载入：物体先不激活，挂上组件、设好字段，再激活
	/// </summary>
	static T Make<T> (string name, Action<T> setup = null) where T : Component {
		GameObject go = new GameObject (name);
		go.SetActive (false);
		T component = go.AddComponent<T> ();
		setup?.Invoke (component);
		go.SetActive (true);
		return component;
	}

	/// <summary>
	/// Each call advances count frames of 0.1 s, so Frames (5) is half a second of game time; the
	/// thresholds below are counted in these steps.
	/// </summary>
	static void Frames (int count) {
		for (int i = 0; i < count; i++) {
			Engine.Frame (0.1f);
		}
	}

	[Fact]
	public void Book_ReadsPagesAndModes_KeepsTheBookOnTextThatIsNoObject () {
		Book book = Book.instance ();
		// The mark table must be empty before any JSON is read. Page keys arrive as strings but
		// are looked up below as the integers 1 and 3, with the values kept as strings, and
		// continuous_scan "1" is expected to switch on GameGlobal.isSpecialMode.
		Assert.Empty (book.getMarkHashTable ());
		book.initWithJsonString ("{\"book_id\": \"5\", \"continuous_scan\": \"1\", \"page\": {\"1\": \"1\", \"3\": \"7\"}}");
		Hashtable table = book.getMarkHashTable ();
		Assert.Equal ("5", book.book_id);
		Assert.Equal (2, table.Count);
		Assert.Equal ("1", table [1]);
		Assert.Equal ("7", table [3]);
		Assert.True (GameGlobal.isSpecialMode);
		// Text that is not JSON must leave the book as it was: the same id and the same two marks.
		book.initWithJsonString ("not json");
		Assert.Equal ("5", book.book_id);
		Assert.Equal (2, book.getMarkHashTable ().Count);
	}

	[Fact]
	public void CameraSmoothFollow_EasesBehindTheTargetAndLooksAtIt () {
		Transform target = new GameObject ("Target").transform;
		target.localPosition = new Vector3 (1, 2, 3);
		target.localEulerAngles = new Vector3 (0, 90, 0);
		CameraSmoothFollow follow = Make<CameraSmoothFollow> ("Camera", camera => camera.target = target);
		// After one 0.1 s frame the height is 1.4, a fifth of the 7 it settles at, so the camera
		// eases rather than jumps.
		Frames (1);
		Assert.Equal (1.4f, follow.transform.position.y, 3);		// 高度逐渐靠近
		// Worked case: the target at (1, 2, 3) faces +x because of its yaw of 90. Settling 10
		// behind it gives x = 1 − 10 = −9, z stays 3, and y = 2 + 5 = 7. Looking down at the
		// target from 5 up and 10 away gives a pitch of atan(5/10) ≈ 26.57 degrees, with the same
		// yaw of 90.
		Frames (100);
		Assert.Equal (-9, follow.transform.position.x, 2);			// 目标朝向（+x）后方 distance 处
		Assert.Equal (3, follow.transform.position.z, 2);
		Assert.Equal (7, follow.transform.position.y, 2);
		Assert.Equal (90, follow.transform.eulerAngles.y, 2);		// 看向目标
		Assert.Equal (26.57f, follow.transform.eulerAngles.x, 2);
	}

	[Fact]
	public void CameraTextureControl_FadesInAndOutAndShowsTheFrame () {
		GameObject canvas = new GameObject ("Canvas");
		RawImage image = canvas.AddComponent<RawImage> ();
		CanvasGroup group = canvas.AddComponent<CanvasGroup> ();
		Image aim = canvas.AddComponent<Image> ();
		// The component is set up disabled, so enabling it on the next line is what starts the
		// fade in, and alpha must still be 0 at that moment.
		CameraTextureControl control = Make<CameraTextureControl> ("Camera", texture => {
			texture.gameObject.AddComponent<Camera> ();
			texture.m_Image = image;
			texture.m_Group = group;
			texture.m_BaiKeAimUI = aim;
			texture.enabled = false;
		});
		control.enabled = true;
		Assert.Equal (0, group.alpha);
		// Half a second in, alpha lies between 0.2 and 0.9 and the image holds a texture.
		// HideImage then fades alpha back down while the component stays enabled for at least five
		// frames. By eleven frames it has disabled itself, the image and the aim graphic.
		Frames (5);
		Assert.InRange (group.alpha, 0.2f, 0.9f);
		Assert.NotNull (image.texture);
		Frames (5);
		float shown = group.alpha;
		control.HideImage ();
		Frames (5);
		Assert.True (control.enabled);
		Assert.InRange (group.alpha, 0.1f, shown - 0.1f);
		Frames (6);
		Assert.False (control.enabled);
		Assert.False (image.enabled);
		Assert.False (aim.enabled);
	}

	[Fact]
	public void CanBaoBaoControl_BuildsTheDaysFillsDotsToIndexAndClearsWhenDisabled () {
		Transform strip = new GameObject ("Strip").transform;
		CanBaoBaoControl control = Make<CanBaoBaoControl> ("CanBaoBao", canBaoBao => {
			canBaoBao.leftPrefab = Piece<Text> ("Left");
			canBaoBao.rightPrefab = Piece<Text> ("Right");
			canBaoBao.linePrefab = Piece<Text> ("Line");
			canBaoBao.dianPrefab = Piece<Image> ("Dian");
			canBaoBao.canBaoBao = strip;
			canBaoBao.m_line = new GameObject ("ProgressLine").AddComponent<RectTransform> ();
		});
		// Init (5, 2) builds five day labels with four dots between them and fills dots 0 through
		// 2, so the index counts inclusively: three true, one false. Items are told apart by
		// whether a Text sits among their children; dots carry only an Image.
		control.Init (5, 2);
		List<string> days = new List<string> ();
		List<bool> filled = new List<bool> ();
		foreach (Transform item in strip) {
			Text label = item.GetComponentInChildren<Text> ();
			if (label != null) {
				days.Add (label.text);
			} else {
				filled.Add (item.GetChild (0).GetComponent<Image> ().enabled);
			}
		}
		Assert.Equal (new [] { "DAY1", "DAY2", "DAY3", "DAY4", "DAY5" }, days);
		Assert.Equal (new [] { true, true, true, false }, filled);
		// A single day, and an index equal to the day count, are both expected to leave the strip
		// empty: the first after a frame, the second at once.
		control.Init (1, 0);
		Frames (1);
		Assert.Equal (0, strip.childCount);
		control.Init (3, 3);
		Assert.Equal (0, strip.childCount);

		control.Init (5, 2);
		// Disabling the component clears the strip and sets its own scale to zero by the next
		// frame.
		control.enabled = false;
		Frames (1);
		Assert.Equal (0, strip.childCount);
		Assert.Equal (Vector3.zero, control.transform.localScale);
	}

	/// <summary>
	/// 进度条的一段：第0个子物体带文字（标签）或图片（圆点，默认不填充）
	/// </summary>
	static GameObject Piece<T> (string name) where T : Graphic {
		GameObject piece = new GameObject (name);
		piece.AddComponent<RectTransform> ();
		GameObject child = new GameObject (name + "_Child");
		child.transform.SetParent (piece.transform);
		// Text children start enabled so labels are read; an Image child's enabled flag is what
		// the test reads back as a filled dot.
		child.AddComponent<T> ().enabled = typeof (T) == typeof (Text);
		return piece;
	}

	[Fact]
	public void CheckModelForCameraView_FollowsItsRenderer () {
		// Make adds only CheckModelForCameraView, yet a MeshRenderer is expected on the object
		// afterwards. The static isRendering is expected to follow that renderer's enabled flag
		// one frame after it changes.
		MeshRenderer renderer = Make<CheckModelForCameraView> ("Model").GetComponent<MeshRenderer> ();
		Frames (1);
		renderer.enabled = false;
		Frames (1);
		Assert.False (CheckModelForCameraView.isRendering);
		renderer.enabled = true;
		Frames (1);
		Assert.True (CheckModelForCameraView.isRendering);
	}

	[Fact]
	public void ClassScheduleAimAtControl_SpinsTheReticleAndStepsTheAudioIcon () {
		Texture2D[] aimTextures = { new Texture2D (), new Texture2D () };
		Texture2D[] frames = { new Texture2D (), new Texture2D (), new Texture2D () };
		Texture2D resetTexture = new Texture2D ();
		Renderer aim = new GameObject ("AimAt").AddComponent<MeshRenderer> ();
		Renderer audio = new GameObject ("AudioPlay").AddComponent<MeshRenderer> ();
		ClassScheduleAimAtControl control = Make<ClassScheduleAimAtControl> ("AimAtControl", aimAt => {
			aimAt.aimAtUI = aim.gameObject;
			aimAt.aimAtUITexs = aimTextures;
			aimAt.AudioPlayUI = audio.gameObject;
			aimAt.AudioPlayCollider = audio.gameObject.AddComponent<BoxCollider> ();
			aimAt.animationTextures = frames;
			aimAt.resetTexture = resetTexture;
		});
		// Index 1 shows the second reticle texture and spins it about z each frame. Index 0 stops
		// it at (0, 180, 0), and a negative index hides the renderer at once, without a frame.
		control.SetAimAtUITex (1);
		Frames (1);
		Assert.Same (aimTextures [1], aim.material.mainTexture);
		Assert.NotEqual (0, aim.transform.localEulerAngles.z);
		control.SetAimAtUITex (0);
		Frames (1);
		Assert.Equal (new Vector3 (0, 180, 0), aim.transform.localEulerAngles);
		control.SetAimAtUITex (-1);
		Assert.False (aim.enabled);

		// The icon steps every five frames (0.5 s): frame 1 shows frames[1], frame 6 frames[2],
		// and frame 11 wraps to frames[0]. PlayAudioAnimation (0) stops it and puts resetTexture
		// back within five frames. A negative index collapses the icon's x and y scale and
		// disables its collider, and 0 afterwards restores the scale to (100, 100, 1).
		control.PlayAudioAnimation (1);
		Frames (1);
		Assert.Same (frames [1], audio.material.mainTexture);
		Frames (5);
		Assert.Same (frames [2], audio.material.mainTexture);
		Frames (5);
		Assert.Same (frames [0], audio.material.mainTexture);
		control.PlayAudioAnimation (0);
		Frames (5);
		Assert.Same (resetTexture, audio.material.mainTexture);
		control.PlayAudioAnimation (-1);
		Assert.Equal (new Vector3 (0, 0, 1), audio.transform.localScale);
		Assert.False (audio.GetComponent<BoxCollider> ().enabled);
		control.PlayAudioAnimation (0);
		Assert.Equal (new Vector3 (100, 100, 1), audio.transform.localScale);
	}
}
