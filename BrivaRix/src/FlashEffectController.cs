/*
 * Drives a flash on an Image material by alternating an Interval-long pause with a Speed-long fade
 * of the material's _MoveValue from 1 down to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashEffectController : MonoBehaviour {
    public Image TargetRender;
    public float Interval = 0f;
    public float Speed = 0f;
    private float nowMakeTime = 0f;
    private bool wait = true;
    private float closeTime = 1.0f;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (wait) {
            nowMakeTime += Time.deltaTime;
            if (nowMakeTime >= Interval) {
                wait = false;
                nowMakeTime = 0;
            }
        } else {
            nowMakeTime += Time.deltaTime;
            // Lerp clamps its fraction, so the last fade frame writes exactly 0; with Speed 0.5,
            // at 0.25 s into the fade the value is 0.5.
            TrySetFlash(Mathf.Lerp(1f, 0f, nowMakeTime / Speed));
            if (nowMakeTime >= Speed) {
                wait = true;
                nowMakeTime = 0;
            }
        }
    }

    void TrySetFlash(float value) {
        if (TargetRender != null && TargetRender.material != null) {
            TargetRender.material.SetFloat("_MoveValue", value);
        }
    }
}
