/*
 * Flipbook animation over a sprite-sheet material: after waitToBegin seconds it steps through a
 * HorizontalNumber by VerticalNumber grid, one tile every delay seconds, by moving the main
 * texture offset.
 */
using UnityEngine;

public class UVMoveAnimation : MonoBehaviour {

    public int HorizontalNumber = 2;
    public int VerticalNumber = 2;
    public float delay = 1f;

    public int NeedFrame = -1;

    private int count = 1;

    public bool begin = false;
    public float waitToBegin = 0f;
    public Material TargetRenderer;
    private Vector2 tempSize = Vector2.one;
    private int nowNumber;
    private float nowTime;
    // Use this for initialization
    void Start() {
        Init();
    }

    void Init() {
        if(NeedFrame!= -1)
        {
            // With NeedFrame set, only its first NeedFrame tiles are played before wrapping.
            count = NeedFrame;
        }
        else
        {
            count = HorizontalNumber * VerticalNumber;
        }

        // The scale shrinks the UV range to one tile, so a 2x2 sheet gives 0.5 by 0.5.
        tempSize.x = 1f / HorizontalNumber;
        tempSize.y = 1f / VerticalNumber;

        TargetRenderer.SetTextureScale("_MainTex", tempSize);
        TargetRenderer.SetTextureOffset("_MainTex",
           new Vector2((nowNumber % HorizontalNumber) * tempSize.x, (1f - tempSize.y) - (nowNumber / VerticalNumber) * tempSize.y));
    }

    private void LateUpdate()
    {
        if (begin)
        {
            nowTime += Time.deltaTime;
            if (nowTime >= delay)
            {
                // Time past delay is dropped rather than carried over, so long frames slow the
                // cycle.
                nowTime = 0;
                nowNumber++;
                ChangeToNumber();
            }
        }
        else
        {
            nowTime += Time.deltaTime;
            if (nowTime >= waitToBegin)
            {
                nowTime = 0;
                begin = true;
            }
        }
    }

    void ChangeToNumber() {
        nowNumber = nowNumber % count;

        if (TargetRenderer != null) {
            // Tiles run left to right, then top to bottom: column is n mod HorizontalNumber and
            // row is n div HorizontalNumber from the top, so on a 2x2 sheet tile 3 gets offset
            // (0.5, 0).
            TargetRenderer.SetTextureOffset("_MainTex",
           new Vector2((nowNumber % HorizontalNumber) * tempSize.x, (1f - tempSize.y) - (nowNumber / HorizontalNumber) * tempSize.y));
        }
    }
}
