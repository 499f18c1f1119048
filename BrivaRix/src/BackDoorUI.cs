/*
 * A hidden debug panel. The login panel shows first, and the command panel replaces it only after
 * the typed password matches the stored "bdcode" app parameter. A command is a name plus a
 * parameter. A few names act here directly: adding gold, jumping to a level, and showing or hiding
 * a banner. Each accepted command is then also passed to BackdoorService.Call and
 * Backdoor.HandleCommand. The close button destroys the panel's whole GameObject.
 */
using HiStudioGames.Ads;
using HiStudioGames.App;
using HiStudioGames.Backdoor;
using HiStudioGames.Utils;
using UnityEngine;
using UnityEngine.UI;
using BrivaRix.HiGame.View;
using UnityEngine.Events;
using System;

/// <summary>
/// 游戏后门
/// </summary>
public class BackDoorUI : MonoBehaviour
{
    //登录面板
    [SerializeField]
    private GameObject LoginObj;
    //GM面板
    [SerializeField]
    private GameObject GMObj;
    //关闭按钮
    [SerializeField]
    private Button CloseBtn;
    //登录面板的登入按钮
    [SerializeField]
    private Button LoginBtn;
    //GM面板的执行按钮
    [SerializeField]
    private Button ExecuteBtn;
    //密码输入框
    [SerializeField]
    private InputField PasswordInfd;
    //执行方法的名称需要通过要输入
    [SerializeField]
    private InputField CommandInfd;
    //执行方法所需要的参数输入
    [SerializeField]
    private InputField ParamInfd;


    void Start()
    {
        LoginObj.SetActive(true);
        GMObj.SetActive(false);
        CloseBtn.onClick.AddListener(delegate ()
         {
             Destroy(gameObject);
         });
        LoginBtn.onClick.AddListener(delegate ()
         {
             // The typed text is lower-cased and trimmed, while the stored value is only
             // lower-cased, so case and surrounding spaces in the input don't affect the match.
             if (PasswordInfd.text.ToLower().Trim().Equals(DataStorage.GetString(AppService.CATEG_APPPARAMS, "bdcode", string.Empty).ToLower()))
             {
                 LoginObj.SetActive(false);
                 GMObj.SetActive(true);
             }
         });
        ExecuteBtn.onClick.AddListener(delegate ()
         {
             // TrimEnd makes an all-whitespace field count as empty; both fields must hold text or
             // nothing runs.
             if (!string.IsNullOrEmpty(CommandInfd.text.TrimEnd()) && !string.IsNullOrEmpty(ParamInfd.text.TrimEnd()))
             {
                 BackdoorCommand _Command = new BackdoorCommand();
                 _Command.Command = CommandInfd.text.TrimEnd().ToLower();
                 _Command.InputValue = ParamInfd.text.TrimEnd().ToLower();
                 switch (_Command.Command)
                 {
                     case "addcoin":
                         int _CoinValue = 0;
                         // A parameter that isn't a valid integer leaves 0, e.g. "addcoin" with
                         // "ten" adds 0 gold, and "gotolevel" with "ten" asks for level 0.
                         int.TryParse(_Command.InputValue, out _CoinValue);
                         GameViewController.Instance.BD_AddItem(BrivaRix.Common.Enum.ItemIDType.Gold, _CoinValue);
                         break;
                     case "gotolevel":
                         int _LevelValue = 0;
                         int.TryParse(_Command.InputValue, out _LevelValue);
                         GameViewController.Instance.GotoLevel(_LevelValue);
                         break;
                     case "showbannert":
                         AdsService.ShowBanner(BannerPosition.Top);
                         break;
                     case "showbannerb":
                         AdsService.ShowBanner(BannerPosition.Bottom);
                         break;
                     case "hidebanner":
                         AdsService.HideBanner();
                         break;
                 }
                 // Names handled by the switch are forwarded as well. HandleCommand gets the
                 // command text trimmed at both ends but in its original case, unlike the
                 // lower-cased copy in _Command.
                 BackdoorService.Call(_Command);
                 HiStudioGames.Backdoor.Backdoor.HandleCommand(CommandInfd.text.Trim());
             }
         });
    }
}
