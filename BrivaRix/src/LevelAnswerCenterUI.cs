using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component with no behaviour of its own.
/// </summary>
public class LevelAnswerCenterUI : MonoBehaviour
{

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
