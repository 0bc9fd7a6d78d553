/*
 * Starts the classroom scene from the command line. The argument heng picks landscape, and any
 * DreamBookModes name picks the mode, the last one winning. It then runs half a second of frames
 * and prints the screen. Commands are read one line at a time; each known command is followed by
 * one frame and a reprint. The loop stops at end of input, or once the scene quits or asks for
 * another scene.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 课堂场景的启动：参数 heng 为横屏，另可给书的模式；逐行读入 click、tap、gyro、wait，每行后打印屏幕
/// </summary>
public static class Program {

	public static void Main (string[] args) {
		DreamBookModes mode = DreamBookModes.NormalBooksMode;
		foreach (string arg in args) {
			if (Enum.TryParse (arg, out DreamBookModes named)) {
				mode = named;
			}
		}
		GameObject scene = KeTangScene.Build (Array.IndexOf (args, "heng") >= 0, mode);
		KeTangScene.Wait (0.5f);
		Console.WriteLine ("== start ==");
		KeTangScene.Print (scene);
		string line;
		while (!Engine.quit && Engine.loadedScene == null && (line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			}
			switch (words [0]) {
			case "click":
				KeTangScene.Click (words [1]);
				break;
			case "tap":
				KeTangScene.Tap (Number (words [1]), Number (words [2]));
				break;
			case "gyro":
				Input.gyro.rotationRate = new Vector3 (Number (words [1]), Number (words [2]), Number (words [3]));
				break;
			case "wait":
				// One frame is taken off because every command is followed by one more frame, so
				// wait 1 runs 9 + 1 = 10 frames.
				KeTangScene.Wait (Number (words [1]) - KeTangScene.m_FrameTime);
				break;
			default:
				Console.WriteLine ("unknown: " + line + " (click NAME, tap X Y, gyro X Y Z, wait SECONDS)");
				continue;
			}
			Engine.Frame (KeTangScene.m_FrameTime);
			Console.WriteLine ("== " + line + " ==");
			KeTangScene.Print (scene);
		}
		if (Engine.quit) {
			Console.WriteLine ("quit");
		}
		if (Engine.loadedScene != null) {
			Console.WriteLine ("load scene " + Engine.loadedScene);
		}
	}

	static float Number (string word) {
		return float.Parse (word, CultureInfo.InvariantCulture);
	}
}
