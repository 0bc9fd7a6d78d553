// Stand-in for the Unity engine's UI and events (UnityEngine.UI, UnityEngine.Events): only the
// members the scripts call; the host presses buttons and switches.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {

	public delegate void UnityAction ();

	public delegate void UnityAction<T0> (T0 arg0);

	public abstract class UnityEventBase {

		protected List<Delegate> m_Calls = new List<Delegate> ();

		public void RemoveAllListeners () {
			m_Calls.Clear ();
		}
	}

	public class UnityEvent : UnityEventBase {

		public void AddListener (UnityAction call) {
			m_Calls.Add (call);
		}

		public void Invoke () {
			foreach (UnityAction call in m_Calls.ToArray ()) {
				call ();
			}
		}
	}

	public class UnityEvent<T0> : UnityEventBase {

		public void AddListener (UnityAction<T0> call) {
			m_Calls.Add (call);
		}

		public void Invoke (T0 arg0) {
			foreach (UnityAction<T0> call in m_Calls.ToArray ()) {
				call (arg0);
			}
		}
	}
}

namespace UnityEngine.UI {

	public class Graphic : Behaviour {

		public Color color = Color.white;
	}

	public class Image : Graphic {
	}

	public class RawImage : Graphic {

		public Texture texture;
	}

	public class Text : Graphic {

		public string text;
	}

	public class Outline : Behaviour {

		public Color effectColor = new Color (0, 0, 0, 0.5f);
	}

	public class Selectable : Behaviour {

		public bool interactable = true;
		public Graphic targetGraphic;
	}

	public class Button : Selectable {

		public UnityEvent onClick = new UnityEvent ();
	}

	/// <summary>
	/// 开关：isOn 改变时发出 onValueChanged；打开一个会关闭同组的其他开关
	/// </summary>
	public class Toggle : Selectable {

		public UnityEvent<bool> onValueChanged = new UnityEvent<bool> ();
		[SerializeField]
		bool m_IsOn;
		ToggleGroup m_Group;

		public ToggleGroup group {
			get { return m_Group; }
			set {
				m_Group?.m_Toggles.Remove (this);
				m_Group = value;
				m_Group?.m_Toggles.Add (this);
			}
		}

		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) {
					return;
				}
				m_IsOn = value;
				// Unlike Unity, which keeps a toggle on when it is the only one on in a group
				// whose allowSwitchOff is false, this stub lets any grouped toggle switch off;
				// switching one on still turns the others off, each firing its own event.
				if (value && m_Group != null) {
					foreach (Toggle other in m_Group.m_Toggles.ToArray ()) {
						if (other != this) {
							other.isOn = false;
						}
					}
				}
				onValueChanged.Invoke (value);
			}
		}
	}

	public class ToggleGroup : Behaviour {

		internal List<Toggle> m_Toggles = new List<Toggle> ();
	}
}
