/*
 * Rescales a UI element every frame to fill screens taller than the CanvasScaler reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenAdaptObject : MonoBehaviour {

    CanvasScaler tempCanvasScaler;
    RectTransform bg;
    // Use this for initialization
    void Start() {
        bg = transform as RectTransform;
        tempCanvasScaler = transform.GetComponentInParent<CanvasScaler>();
        SetScale();
    }

    // Update is called once per frame
    void Update() {
        SetScale();
    }

    void SetScale() {
        // A 1920x1080 reference on a 1440x1080 screen gives 1.333, while relatively wider screens
        // fall below 1 and are held at 1.
        float scale = (float)Screen.height * tempCanvasScaler.referenceResolution.x / ((float)Screen.width * tempCanvasScaler.referenceResolution.y);
        if (scale < 1) {
            scale = 1;
        }
        bg.localScale = new Vector2(scale, scale);
    }
}
