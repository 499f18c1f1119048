// Stand-in for Unity's coroutine types (YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame) and Time.
// FrameRunner resumes them on simulated time.

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal FrameRunner.Routine routine;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        public static float deltaTime => FrameRunner.DeltaTime;
        public static float smoothDeltaTime => FrameRunner.DeltaTime;
        public static float fixedDeltaTime => FrameRunner.DeltaTime;
        public static float time => FrameRunner.Now;
        public static float realtimeSinceStartup => FrameRunner.Now;
    }
}
