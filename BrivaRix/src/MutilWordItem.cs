/*
 * Word chip whose Init sets its text and sizes the text and background to fit it. Init stores the
 * background width in WordItemWidth, which LevelMultiAnswerCenterUI uses to pack and place chips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MutilWordItem : MonoBehaviour
{
    public float WordItemWidth = 0f;

    [SerializeField]
    int BaseLenght = 0;

    //背景
    public RectTransform bg;
    //字体
    public Text word;


    public void Init(string info)
    {
        if (word != null)
        {
            word.text = info;
            // A preferred width of 100 with BaseLenght 30 gives a text width of 140 and a
            // background width and WordItemWidth of 170.
            word.GetComponent<RectTransform>().sizeDelta = new Vector2(word.preferredWidth + 40, word.GetComponent<RectTransform>().sizeDelta.y);
            // Without bg, WordItemWidth keeps its earlier value.
            if (bg != null)
            {
                float newX = word.preferredWidth + 40;
                bg.sizeDelta = new Vector2(newX + BaseLenght, bg.sizeDelta.y);
                WordItemWidth = bg.sizeDelta.x;
            }
        }
    }

    public void Recycle()
    {
        GameObjectPoolManager.Recycle(gameObject);
    }

    private IEnumerator TextSize(string info)
    {
        yield return new WaitForSeconds(0.5f);
    }

    void OnDestroy()
    {
        GameObjectPoolManager.Recycle(gameObject);
    }
}
