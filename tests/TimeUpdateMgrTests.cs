/*
 * Checks, through FrameRunner, that a timed wait fires once after its delay and that a minute
 * update repeats.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TimeUpdateMgrTests
{
    [Fact]
    public void WaitsCallBackOnceTheirTimeHasPassedAndMinuteCallsRepeat()
    {
        FrameRunner.Reset();
        List<string> calls = new List<string>();
        TimeUpdateMgr.Instance.AddWaitSecondToPlay(0.5f, () => calls.Add("wait"));
        TimeUpdateMgr.Instance.AddUpdateToArray(() => calls.Add("minute"), UpdateFunType.minute);

        FrameRunner.Run(0.4f);
        Assert.Empty(calls);
        FrameRunner.Run(0.2f);
        Assert.Equal(new[] { "wait" }, calls);
        // 120 seconds spans two minutes, so minute runs twice and the one-shot wait never runs
        // again.
        FrameRunner.Run(120f);
        Assert.Equal(new[] { "wait", "minute", "minute" }, calls);
    }
}
