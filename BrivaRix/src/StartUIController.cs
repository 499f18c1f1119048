/*
 * Declares an empty class with no members or behavior.
 */
using BrivaRix.Common.Enum;
using BrivaRix.HiGame.View;
using BrivaRix.HiGame.View.Data;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartUIController
{
}
