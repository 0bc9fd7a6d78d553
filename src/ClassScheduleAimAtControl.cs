/*
 * Drives two 3D UI objects. The first is an aim indicator whose texture is chosen by index and
 * which spins while index 1 is shown. The second is an audio indicator that can be hidden, shown
 * still, or cycled through frames on a timer. Awake stores the latest instance in a static field
 * for other scripts. Setting any aim index other than 2, including −1, first hides the audio
 * indicator.
 */
using UnityEngine;

public class ClassScheduleAimAtControl : MonoBehaviour
{
    public static ClassScheduleAimAtControl instance;

    /// <summary>
    /// Aims At 显示物体
    /// </summary>
    public GameObject aimAtUI;
    /// <summary>
    /// Aims At 显示物体材质
    /// </summary>
    public Texture2D[] aimAtUITexs;

    /// <summary>
    /// Audio Play 显示物体
    /// </summary>
    public GameObject AudioPlayUI;
    public Collider AudioPlayCollider;
    /// <summary>
    /// Audio Play 显示物体材质
    /// </summary>
    public Texture2D[] animationTextures;
    /// <summary>
    /// animationFrame is the frame count and animationFrameIndex is the frame currently shown.
    /// </summary>
    int animationFrame;
    int animationFrameIndex;
    public Texture2D resetTexture;
    /// <summary>
    /// 设置Audio Play 显示物体动画，每张图片的播放时间
    /// </summary>
    public float animationOnceTime = 0.5f;
    /// <summary>
    /// 设置AimsAt UI 的旋转状态
    /// </summary>
    bool enableRotate=false;
    public bool setEnableRotate
    {
        set
        {
            enableRotate = value;
        }
    }
    void Awake()
    {
        instance = this; 
    }
    // Use this for initialization
    void Start()
    {
        // The frame count is read once here, so PlayUIAnimation depends on Start having run.
        animationFrame = animationTextures.Length;
    }

    // Update is called once per frame
    void Update()
    {
        if (enableRotate)
        {
            // Spins around −Z at 200 degrees per second.
            aimAtUI.transform.Rotate(-Vector3.forward * Time.deltaTime * 200);
        }
    }

    public void SetAimAtUITex(int index)
    {
        if (index!=2)
        {
            HideUIAnimationNormal();
        }
        // Any negative index hides the aim object and puts back the first texture. A non-negative
        // index must be below aimAtUITexs.Length, or the lookup throws.
        if (index >-1)
        {

            aimAtUI.GetComponent<Renderer>().material.mainTexture = aimAtUITexs[index];
            if (index==1)
            {
                enableRotate = true;
            }
            else{
                enableRotate = false;
                // States that do not spin set the rotation to 180° about Y, undoing any spin.
                aimAtUI.transform.localEulerAngles=new Vector3(0,180,0);
            }
            aimAtUI.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            aimAtUI.GetComponent<Renderer>().enabled = false;
            aimAtUI.GetComponent<Renderer>().material.mainTexture = aimAtUITexs[0];
        }
    }

    public void PlayAudioAnimation(int index)
    {
        //-1：隐藏  0：静止  1：动画
        if (index == -1)
        {
            HideUIAnimationNormal();
        }else if(index==0)
        {
            StopUIAnimationNormal();
        }else if(index==1)
        {
            PlayUIAnimationNormal();
        }
    }

    void PlayUIAnimation()
    {
        // The index is advanced before it is shown. With 4 frames, the ticks show 1, 2, 3, 0, 1
        // and so on. With no frames, the lookup below throws.
        if (animationFrameIndex < animationFrame)
        {
            animationFrameIndex++;
            if (animationFrameIndex == animationFrame)
            {
                animationFrameIndex = 0;
            }
        }
        AudioPlayUI.GetComponent<Renderer>().material.mainTexture =animationTextures[animationFrameIndex];
    }

    public void PlayUIAnimationNormal()
    {
        AudioPlayCollider.enabled = true;
        // A scale of (100, 100) shows the audio indicator, and the (0, 0) scale in
        // HideUIAnimationNormal hides it.
        AudioPlayUI.transform.localScale = new Vector3(100, 100, 1);
        // Repeats every animationOnceTime seconds; a repeat already running is cancelled first.
        CancelInvoke("PlayUIAnimation");
        InvokeRepeating("PlayUIAnimation", 0, animationOnceTime);
    }
    public void StopUIAnimationNormal()
    {
        AudioPlayCollider.enabled = true;
        AudioPlayUI.transform.localScale = new Vector3(100, 100, 1);
        CancelInvoke("PlayUIAnimation");
        // Stopping goes back to frame 0 and shows resetTexture instead of an animation frame.
        animationFrameIndex = 0;
        AudioPlayUI.GetComponent<Renderer>().material.mainTexture =resetTexture;
    }
    public void HideUIAnimationNormal()
    {
        AudioPlayCollider.enabled = false;
        CancelInvoke("PlayUIAnimation");
        animationFrameIndex = 0;
        AudioPlayUI.GetComponent<Renderer>().material.mainTexture = resetTexture;
        AudioPlayUI.transform.localScale = new Vector3(0, 0, 1);
    }
}
