/*
 * Once enabled, waits half a second, asks GameViewController to restore, and reports the outcome
 * through the caller-set actions: Success goes to SuccessAction, and every other result, Nothing
 * included, goes to FailAction.
 */
using System.Collections;
using BrivaRix.HiGame.View;
using HiStudioGames.IAP;

using UnityEngine;
using System;

public class Loading : MonoBehaviour
{
    /// <summary>
    /// These must be set before the restore result arrives, because invoking an unset action throws
    /// NullReferenceException.
    /// </summary>
    public Action SuccessAction;
    public Action FailAction;
    public Action NothingAction;

    /// <summary>
    /// Each enable starts a fresh wait and restore request.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(CloseUI());
    }
    IEnumerator CloseUI()
    {
        yield return new WaitForSeconds(0.5f);
        MonoSingleton<GameViewController>.Instance.Restore(delegate(RestoreResult restoreResult, RestoreData restoreData)
        {
            switch (restoreResult)
            {
                case RestoreResult.Success:
                    SuccessAction();
                    break;
                case RestoreResult.Failed:
                    FailAction();
                    break;
                case RestoreResult.Nothing:
                    FailAction();
                    break;
                default:
                    FailAction();
                    break;
            }
        });
    }
}
