/*
 * Turns first-finger touches from FingerGestures into presses and clicks on colliders tagged
 * Click2DButton. Handlers are attached only while the component is enabled. On touch down, a
 * raycast through uiCamera finds the object, shows its press texture and restarts its sound. On
 * touch up, a second raycast runs; if it hits a tagged object, every tagged button gets its click
 * texture and the number parsed from the object's name goes to GameGlobal.m_courseWareControl.
 * Because down and up are raycast separately, releasing over a different tagged button still
 * clicks that one.
 */
using UnityEngine;

public class ButtonClickControl : MonoBehaviour
{
    public Camera uiCamera;
    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops the static events from calling
        // into a disabled or destroyed component.
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
    }

    public GameObject PickObject(Vector2 screenPos)
    {
        // Only 3D physics colliders are tested; the method returns the first hit's object, or
        // null.
        Ray ray = uiCamera.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
            return hit.collider.gameObject;
        return null;
    }

    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        // Only finger index 0 is handled; other fingers are ignored.
        if (fingerIndex == 0)
        {
            TouchDownEvent(fingerPos);
        }
    }

    void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        if (fingerIndex == 0)
        {
            TouchUpEvent(fingerPos);
        }
    }

    void TouchDownEvent(Vector2 fingerPos)
    {
        GameObject go = PickObject(fingerPos);
        if (go != null && go.tag == "Click2DButton")
        {
            ChangeButtonTex(go, 0);
        }
    }

    void TouchUpEvent(Vector2 fingerPos)
    {
        GameObject go = PickObject(fingerPos);
        if (go != null && go.tag == "Click2DButton")
        {
            ChangeButtonTex(go, 1);
            ClickEvent(go.name);
        }
    }

    void ClickEvent(string buttonName)
    {
        // The name must be eight prefix characters followed by an integer; for example, a name
        // whose text after the eighth character is "12" gives 12. Shorter names throw
        // ArgumentOutOfRangeException, and a non-numeric tail throws FormatException.
        int index = int.Parse(buttonName.Substring(8, buttonName.Length - 8));
        GameGlobal.m_courseWareControl.ModelTagClickEvent(index);
    }

    void ChangeButtonTex(GameObject model, int index)
    {
        if (index == 0)
        {
            SetUITextures _SetUITextures = model.GetComponent<SetUITextures>();
            if (_SetUITextures != null)
            {
                _SetUITextures.SetPressTexture();
            }
            AudioSource audiosource = model.GetComponent<AudioSource>();
            if (audiosource != null)
            {
                audiosource.Stop();
                audiosource.Play();
            }
        }
        else if (index == 1)
        {
            // On release, every tagged button gets the click texture, not only the one hit, which
            // clears a press texture left on any other button.
            GameObject[] ClickButtons = GameObject.FindGameObjectsWithTag("Click2DButton");
            foreach (GameObject ClickButton in ClickButtons)
            {
                SetUITextures _SetUITextures = ClickButton.GetComponent<SetUITextures>();
                if (_SetUITextures != null)
                {
                    _SetUITextures.SetClickTexture();
                }
            }
        }
    }
}
