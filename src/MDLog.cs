using UnityEngine;

/// <summary>
/// 日志输出
/// </summary>
public static class MDLog {

	public static void Log (object message) {
		Debug.Log (message);
	}
}
