// Stand-ins for the maker's sign-in (Facebook) and consent (IP country) services, HiStudioGames.Social: a local
// player logs in and out at once; the country look-up calls no address and answers from the setting
// BRIVARIX_IP_IN_EU (an environment variable; "1" means in the EU, default not).
using System;
using UnityEngine;

namespace HiStudioGames.Social
{
    public static class FacebookService
    {
        public static bool IsBusy => false;

        public static void LogIn(Action<bool> onDone)
        {
            Debug.Log("Facebook: logged in as a local player");
            onDone?.Invoke(true);
        }

        public static void LogOut(Action onDone)
        {
            Debug.Log("Facebook: logged out");
            onDone?.Invoke();
        }
    }

    public static class GdprService
    {
        public static void RequestIPCountry(Action<bool> onDone) =>
            onDone?.Invoke(Environment.GetEnvironmentVariable("BRIVARIX_IP_IN_EU") == "1");
    }
}
