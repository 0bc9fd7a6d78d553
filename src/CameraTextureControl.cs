/*
 * Fades a CanvasGroup in when the component is enabled and out when HideImage is called, and puts
 * this camera's rendered image into a RawImage. When a fade-out finishes, the component disables
 * itself, and OnDisable then hides both the RawImage and the aim image.
 */
using UnityEngine;
using UnityEngine.UI;
public class CameraTextureControl : MonoBehaviour
{
    public RawImage m_Image;
    public CanvasGroup m_Group;
    public Image m_BaiKeAimUI;
    float targetAlpha;
    float m_Time;
    bool isChangeAlpha;
    void OnEnable()
    {
        m_Image.enabled = true;
        m_Group.alpha = 0;
        isChangeAlpha = true;
        targetAlpha = 1;
        m_Time = 0;
    }
    void OnDisable()
    {
        m_Image.enabled = false;
        m_BaiKeAimUI.enabled = false;
    }

    public void HideImage()
    {
        isChangeAlpha = true;
        m_Time = 0;
        targetAlpha = 0;
    }
    void Update()
    {
        if (isChangeAlpha)
        {
            // The factor m_Time × 0.5 grows from 0 to 0.5 over about one second. The fade ends
            // when m_Time reaches 1, whether or not alpha has reached the target exactly.
            m_Group.alpha = Mathf.Lerp(m_Group.alpha, targetAlpha, m_Time * 0.5f);
            m_Time += Time.deltaTime;
            if (m_Time >= 1)
            {
                isChangeAlpha = false;
                if (targetAlpha <= 0)
                {
                    enabled = false;
                }
            }
        }
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // Unity calls OnRenderImage only when this component is on a camera; the frame's source
        // texture is shown by the RawImage.
        m_Image.texture = src;
    }
}
