// Stand-in for the maker's billing SDK (HiStudioGames.IAP). Every purchase answers "not paid", on a later frame as a
// store does, and a restore "nothing", unless a test's own call sets the next answer (SetNextPurchasePaid,
// SetNextRestore). The product list itself is the game's settings data.
using System;
using System.Threading;
using UnityEngine;

namespace HiStudioGames.IAP
{
    public enum RestoreResult
    {
        None,
        Success,
        Failed,
        Nothing,
    }

    public class RestoreData
    {
    }

    /// <summary>A store product as the game lists it.</summary>
    public class IAPItem
    {
        public string iap_key;
        public string localized_price;
        public bool is_removeads;
        public string var_name;
    }

    public static class IAPService
    {
        static IAPService()
        {
            FrameRunner.Resetting += () => { nextPaid = false; nextRestore = RestoreResult.Nothing; };
        }

        private static bool nextPaid;
        private static RestoreResult nextRestore = RestoreResult.Nothing;

        /// <summary>For a test only: the next purchase succeeds.</summary>
        public static void SetNextPurchasePaid() => nextPaid = true;

        /// <summary>For a test only: what the next restore answers.</summary>
        public static void SetNextRestore(RestoreResult result) => nextRestore = result;

        public static void Purchase(string iapKey, Action<bool, string> onDone)
        {
            bool paid = nextPaid;
            nextPaid = false;
            // The frame runner's context runs it on the next frame.
            SynchronizationContext.Current.Post(_ =>
            {
                Debug.Log("IAP: purchase " + iapKey + (paid ? " paid" : " not paid"));
                onDone?.Invoke(paid, iapKey);
            }, null);
        }

        public static void Restore(Action<RestoreResult> onResult, Action<RestoreData> onData)
        {
            RestoreResult result = nextRestore;
            nextRestore = RestoreResult.Nothing;
            Debug.Log("IAP: restore " + result);
            onData?.Invoke(new RestoreData());
            onResult?.Invoke(result);
        }
    }
}
