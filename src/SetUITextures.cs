/*
 * Puts the pressed or the clicked texture on this object's renderer; the object needs a Renderer.
 */
using UnityEngine;

/// <summary>
/// 按钮的按下贴图和点击贴图
/// </summary>
public class SetUITextures : MonoBehaviour {

	public Texture pressTexture;				// 按下贴图
	public Texture clickTexture;				// 点击贴图

	public void SetPressTexture () {
		GetComponent<Renderer> ().material.mainTexture = pressTexture;
	}

	public void SetClickTexture () {
		GetComponent<Renderer> ().material.mainTexture = clickTexture;
	}
}
