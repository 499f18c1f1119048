/*
 * Settings window values: Facebook link and login state, the music, sound and notification
 * toggles, and version text.
 */
using System;

namespace BrivaRix.HiGame.View.Data
{
    public class SettingsUIData : IUIData
    {
        public string FaceBookUrl;
        public bool IsFacebookLoggedIn;
        public bool IsMusicEnable;
        public bool IsSoundEnable;
        public bool IsNotificationEnable;
        public string Version;
    }
}
