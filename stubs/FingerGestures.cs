// Stand-in for the FingerGestures plug-in: only its finger down and up events, which the host raises.
using UnityEngine;

public class FingerGestures {

	public delegate void FingerDownEventHandler (int fingerIndex, Vector2 fingerPos);

	public delegate void FingerUpEventHandler (int fingerIndex, Vector2 fingerPos, float timeHeldDown);

	public static FingerDownEventHandler OnFingerDown;		// 手指按下
	public static FingerUpEventHandler OnFingerUp;			// 手指抬起
}
