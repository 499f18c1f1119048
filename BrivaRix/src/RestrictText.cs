/*
 * Once, at Start, cuts the text to its first MaxCount characters plus "..." when it is longer;
 * later changes to the text are not cut.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestrictText : MonoBehaviour
{
    [SerializeField]
    private Text WordTxt;
    private string message;

    [SerializeField]
    private int MaxCount = 15;

    void Start()
    {
        message = WordTxt.text;
        SplitSTr();
    }

    void SplitSTr()
    {
        // A 20-character text with MaxCount 15 becomes its first 15 characters plus "...", 18
        // characters in all.
        if (message.Length <= MaxCount)
        {
            return;
        }

        //截取某个下标之前的字符串
        message = message.Substring(0, MaxCount) + "...";
        WordTxt.text = message;
    }
}
