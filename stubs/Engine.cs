// Stand-in for the Unity engine (UnityEngine): objects, components, the lifecycle and the frame loop.
// Unity can't be had here; this is a plain replacement written from the scripts' calls, and the host
// runs its frames through Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// 引擎替身：逐帧运行生命周期、协程、延时调用和销毁队列
	/// </summary>
	public static class Engine {

		internal static List<GameObject> m_Objects = new List<GameObject> ();			// 场景中的全部物体
		internal static List<Coroutine> m_Coroutines = new List<Coroutine> ();			// 运行中的协程
		internal static List<Invocation> m_Invokes = new List<Invocation> ();			// 重复调用
		internal static List<GameObject> m_DestroyQueue = new List<GameObject> ();		// 帧末销毁的物体
		internal static int m_FrameCount;

		public static bool quit;							// Application.Quit 已调用
		public static string loadedScene;					// SceneManager.LoadScene 载入的场景

		/// <summary>
		/// 运行一帧：Start、Update、协程、LateUpdate、重复调用、渲染、可见性，最后销毁
		/// </summary>
		public static void Frame (float deltaTime) {
			m_FrameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<Behaviour> behaviours = new List<Behaviour> ();
			foreach (GameObject go in m_Objects.ToArray ()) {
				foreach (Component component in go.m_Components) {
					if (component is Behaviour behaviour) {
						behaviours.Add (behaviour);
					}
				}
			}
			foreach (Behaviour behaviour in behaviours) {
				if (behaviour.m_Live && !behaviour.m_Started) {
					behaviour.m_Started = true;
					Call (behaviour, "Start");
				}
			}
			Each (behaviours, "Update");
			foreach (Coroutine routine in m_Coroutines.ToArray ()) {
				if (!routine.m_Owner.gameObject.activeInHierarchy) {
					m_Coroutines.Remove (routine);
				} else if (routine.m_Frame < m_FrameCount && Time.time >= routine.m_ResumeTime) {
					routine.Step ();
				}
			}
			Each (behaviours, "LateUpdate");
			foreach (Invocation invoke in m_Invokes.ToArray ()) {
				if (invoke.m_Owner.gameObject.activeInHierarchy && Time.time >= invoke.m_Time) {
					invoke.m_Time += invoke.m_Rate;
					Call (invoke.m_Owner, invoke.m_Method);
				}
			}
			foreach (Behaviour behaviour in behaviours) {
				Camera camera = behaviour.GetComponent<Camera> ();
				if (behaviour.m_Live && camera != null && camera.m_Live) {
					Call (behaviour, "OnRenderImage", camera.m_Frame, null);
				}
				// Visibility in this stub follows only whether the renderer is active and enabled;
				// Unity raises OnBecameVisible and OnBecameInvisible by whether any camera sees
				// it.
				if (behaviour is Renderer renderer && renderer.m_Visible != renderer.m_Live) {
					renderer.m_Visible = renderer.m_Live;
					foreach (Component component in renderer.gameObject.m_Components.ToArray ()) {
						Call (component, renderer.m_Visible ? "OnBecameVisible" : "OnBecameInvisible");
					}
				}
			}
			while (m_DestroyQueue.Count > 0) {
				GameObject go = m_DestroyQueue [0];
				m_DestroyQueue.RemoveAt (0);
				go.DestroyNow ();
			}
		}

		/// <summary>
		/// 清空场景（宿主载入新场景、测试开始前）
		/// </summary>
		public static void Reset () {
			foreach (GameObject go in m_Objects.ToArray ()) {
				go.DestroyNow ();
			}
			m_DestroyQueue.Clear ();
			m_Coroutines.Clear ();
			m_Invokes.Clear ();
			Input.gyro = new Gyroscope ();
			quit = false;
			loadedScene = null;
		}

		static void Each (List<Behaviour> behaviours, string method) {
			foreach (Behaviour behaviour in behaviours) {
				if (behaviour.m_Live) {
					Call (behaviour, method);
				}
			}
		}

		/// <summary>
		/// 按名称调用脚本的消息方法（如 Awake、Update），没有则跳过
		/// </summary>
		internal static void Call (object target, string method, params object[] args) {
			MethodInfo info = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null) {
				// An exception from a script message propagates and stops the rest of the frame in
				// this stub, whereas Unity logs it and goes on with the other scripts.
				info.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
	}

	public class Object {

		public string name;
		internal bool m_Destroyed;

		public static implicit operator bool (Object exists) {
			return exists != null && !exists.m_Destroyed;
		}

		public static void Destroy (Object obj) {
			// Only GameObjects can be destroyed in this stub: a component passed in throws
			// InvalidCastException, while Unity's Destroy also removes a single component.
			Engine.m_DestroyQueue.Add ((GameObject)obj);
		}

		/// <summary>
		/// 克隆整个层级：新组件，复制序列化字段，指向层级内部的引用改指克隆，事件重新创建
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object {
			Dictionary<Object, Object> clones = new Dictionary<Object, Object> ();
			// The clone keeps the original's exact name in this stub, while Unity appends (Clone);
			// only a GameObject can be cloned here.
			GameObject root = Copy ((GameObject)(Object)original, clones);
			foreach (KeyValuePair<Object, Object> pair in clones) {
				if (pair.Key is GameObject go) {
					((GameObject)pair.Value).m_ActiveSelf = go.m_ActiveSelf;
				} else {
					CopyFields (pair.Key, pair.Value, clones);
				}
			}
			root.Refresh ();
			return (T)(Object)root;
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			T clone = Instantiate (original);
			Transform transform = ((GameObject)(Object)clone).transform;
			transform.position = position;
			transform.localEulerAngles = rotation.m_Euler;
			return clone;
		}

		static GameObject Copy (GameObject original, Dictionary<Object, Object> clones) {
			GameObject copy = new GameObject (original.name);
			copy.m_ActiveSelf = false;	// 字段复制完再激活
			copy.tag = original.tag;
			clones [original] = copy;
			foreach (Component component in original.m_Components) {
				clones [component] = component.GetType () == typeof (Transform) ? copy.transform : copy.AddComponent (component.GetType ());
			}
			foreach (Transform child in original.transform.m_Children) {
				Copy (child.gameObject, clones).transform.SetParent (copy.transform);
			}
			return copy;
		}

		static void CopyFields (Object original, Object copy, Dictionary<Object, Object> clones) {
			for (Type type = original.GetType (); type != typeof (Object); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (field.IsDefined (typeof (NonSerializedAttribute)) || !field.IsPublic && !field.IsDefined (typeof (SerializeField))) {
						continue;
					}
					object value = field.GetValue (original);
					if (value is Events.UnityEventBase) {
						value = Activator.CreateInstance (field.FieldType);
					} else if (value is Object reference && clones.ContainsKey (reference)) {
						value = clones [reference];
					}
					field.SetValue (copy, value);
				}
			}
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";
		internal bool m_ActiveSelf = true;
		internal List<Component> m_Components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			Engine.m_Objects.Add (this);
			AddComponent<Transform> ();
		}

		public Transform transform { get { return (Transform)m_Components [0]; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy {
			get { return m_ActiveSelf && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			m_ActiveSelf = value;
			Refresh ();
		}

		/// <summary>
		/// 激活状态变化后，层级内各脚本 Awake、OnEnable 或 OnDisable
		/// </summary>
		internal void Refresh () {
			foreach (Component component in m_Components.ToArray ()) {
				(component as Behaviour)?.SetLive ();
			}
			foreach (Transform child in transform.m_Children.ToArray ()) {
				child.gameObject.Refresh ();
			}
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type componentType) {
			Component component = (Component)Activator.CreateInstance (componentType);
			component.m_GameObject = this;
			if (component is Transform && m_Components.Count > 0) {
				m_Components [0] = component;	// RectTransform 取代 Transform
			} else {
				m_Components.Add (component);
			}
			(component as Behaviour)?.SetLive ();
			return component;
		}

		public T GetComponent<T> () {
			foreach (Component component in m_Components) {
				if (component is T found) {
					return found;
				}
			}
			return default (T);
		}

		public static GameObject Find (string name) {
			// Only an exact name matches in this stub; Unity's GameObject.Find also takes a path
			// with slashes.
			return ActiveObjects ().Find (go => go.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
			return ActiveObjects ().FindAll (go => go.tag == tag).ToArray ();
		}

		static List<GameObject> ActiveObjects () {
			return Engine.m_Objects.FindAll (go => go.activeInHierarchy);
		}

		internal void DestroyNow () {
			if (m_Destroyed) {
				return;
			}
			SetActive (false);
			transform.SetParent (null);
			// OnDestroy is never called in this stub, unlike Unity; scripts get at most the
			// OnDisable from SetActive above.
			MarkDestroyed ();
		}

		void MarkDestroyed () {
			m_Destroyed = true;
			Engine.m_Objects.Remove (this);
			foreach (Component component in m_Components) {
				component.m_Destroyed = true;
			}
			foreach (Transform child in transform.m_Children) {
				child.gameObject.MarkDestroyed ();
			}
		}
	}

	public class Component : Object {

		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return m_GameObject.transform; } }

		public T GetComponent<T> () {
			return m_GameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () {
			// Inactive children are searched too in this stub, while Unity's
			// GetComponentInChildren without includeInactive skips components on inactive objects.
			T found = GetComponent<T> ();
			foreach (Transform child in transform.m_Children) {
				if (found == null) {
					found = child.GetComponentInChildren<T> ();
				}
			}
			return found;
		}
	}

	/// <summary>
	/// 位置和角度；父物体的旋转和缩放不作用于子物体
	/// </summary>
	public class Transform : Component, IEnumerable {

		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform> ();

		public Vector3 position {
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Vector3 eulerAngles { get { return localEulerAngles; } }

		public int childCount { get { return m_Children.Count; } }

		public void SetParent (Transform parent) {
			m_Parent?.m_Children.Remove (this);
			m_Parent = parent;
			m_Parent?.m_Children.Add (this);
			gameObject.Refresh ();
		}

		public Transform GetChild (int index) {
			return m_Children [index];
		}

		public void SetSiblingIndex (int index) {
			m_Parent.m_Children.Remove (this);
			m_Parent.m_Children.Insert (Math.Min (index, m_Parent.m_Children.Count), this);
		}

		public IEnumerator GetEnumerator () {
			return m_Children.ToArray ().GetEnumerator ();
		}

		public void LookAt (Transform target) {
			Vector3 direction = target.position - position;
			float yaw = (float)Math.Atan2 (direction.x, direction.z) * Mathf.Rad2Deg;
			float pitch = -(float)Math.Atan2 (direction.y, Math.Sqrt (direction.x * direction.x + direction.z * direction.z)) * Mathf.Rad2Deg;
			localEulerAngles = new Vector3 (pitch, yaw, 0);
		}

		public void Rotate (Vector3 eulers) {
			// Angles are added per axis in this stub; Unity composes the turn as a rotation in
			// local space, so results differ once more than one axis turns.
			localEulerAngles = localEulerAngles + eulers;
		}
	}

	public class RectTransform : Transform {

		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}

	public class Behaviour : Component {

		[SerializeField]
		internal bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_Live;		// 激活且启用
		internal bool m_Started;

		public bool enabled {
			get { return m_Enabled; }
			set {
				m_Enabled = value;
				SetLive ();
			}
		}

		internal void SetLive () {
			bool active = gameObject.activeInHierarchy;
			if (active && !m_Awoken) {
				m_Awoken = true;
				Engine.Call (this, "Awake");
			}
			bool live = active && m_Enabled;
			if (live != m_Live) {
				m_Live = live;
				Engine.Call (this, live ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {

		/// <summary>
		/// 立即运行到第一个 yield；之后每次 yield 等一帧，WaitForSeconds 等相应秒数
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine coroutine = new Coroutine { m_Owner = this, m_Routine = routine };
			Engine.m_Coroutines.Add (coroutine);
			coroutine.Step ();
			return coroutine;
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.m_Invokes.Add (new Invocation { m_Owner = this, m_Method = methodName, m_Time = Time.time + time, m_Rate = repeatRate });
		}

		public void CancelInvoke (string methodName) {
			Engine.m_Invokes.RemoveAll (invoke => invoke.m_Owner == this && invoke.m_Method == methodName);
		}
	}

	public class Coroutine {

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal int m_Frame;				// 暂停时的帧
		internal float m_ResumeTime;		// 继续运行的时间

		internal void Step () {
			if (!m_Routine.MoveNext ()) {
				Engine.m_Coroutines.Remove (this);
				return;
			}
			m_Frame = Engine.m_FrameCount;
			WaitForSeconds wait = m_Routine.Current as WaitForSeconds;
			m_ResumeTime = Time.time + (wait == null ? 0 : wait.m_Seconds);
		}
	}

	public class WaitForSeconds {

		internal float m_Seconds;

		public WaitForSeconds (float seconds) {
			m_Seconds = seconds;
		}
	}

	class Invocation {

		internal MonoBehaviour m_Owner;
		internal string m_Method;
		internal float m_Time;
		internal float m_Rate;
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}
}
