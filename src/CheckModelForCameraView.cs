/*
 * Follows whether this object is seen by any camera through Unity's visibility callbacks and
 * stores it in one static flag. Because isRendering is static, all instances share it, and the
 * latest visibility change from any of them decides its value.
 */
using UnityEngine;

/// <summary>
///  用于当模型不再摄像头视图内就停止播放动画或者粒子特效等
/// 将该脚本挂在有mesh Renderer 的物体上 才起作用
/// </summary>
public class CheckModelForCameraView : MonoBehaviour {

    /// <summary>
    /// 是否渲染
    /// </summary>
    public static bool isRendering=true;
    

    void Awake()
    {
        // Unity sends OnBecameVisible and OnBecameInvisible only to objects with a renderer, so
        // one is added if none is present.
        if (!gameObject.GetComponent<MeshRenderer>())
        {
            gameObject.AddComponent<MeshRenderer>();
        }
    }
    void Update(){
    }

    void OnBecameVisible(){
        isRendering = true;
        MDLog.Log("----------isRendering true------------------");
    }

    void OnBecameInvisible(){
        isRendering = false;
        MDLog.Log("----------isRendering false------------------");
    }
}
