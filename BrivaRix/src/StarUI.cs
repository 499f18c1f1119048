/*
 * Holds a star's Image and its integer id, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

/***
 * 介绍：标记星星是哪个
***/
public class StarUI : MonoBehaviour
{
    public Image StarImg;

    public int StartID;	// 星星号
}
