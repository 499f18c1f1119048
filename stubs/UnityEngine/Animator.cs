// Stand-in for UnityEngine.Animator and its controller: holds clip names and the state last played; no animation runs.
namespace UnityEngine
{
    public class Component : Object { }
    public class Behaviour : Component { public bool enabled { get; set; } = true; }

    public class AnimationClip : Object { }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }
}
