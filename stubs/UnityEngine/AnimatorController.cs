// Stand-in for the Unity engine (UnityEngine): the animator's controller, which the inspector
// gives the Animator. Each layer's states have a clip length, the clip's animation events (sent as
// messages to the Animator's object when the clip passes their time), the StateMachineBehaviours
// on the state (OnStateEnter when it is entered), and transitions on a bool parameter or at the
// clip's end. The engine plays every active Animator in its animation step, after Update.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorState> states = new List<AnimatorState>();
    }

    public class AnimatorState
    {
        public string name;
        public int layer;
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        public AnimatorStateTransition[] transitions = new AnimatorStateTransition[0];
    }

    /// <summary>To the destination state when the bool parameter has the value, or, with no parameter, at the clip's end.</summary>
    public class AnimatorStateTransition
    {
        public string destination;
        public string parameter;
        public bool value = true;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public partial class Animator
    {
        readonly Dictionary<int, float> _stateTimes = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>The engine's animation step: every active Animator with a controller plays one frame.</summary>
        internal static void UpdateAll()
        {
            foreach (var animator in Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animator>()).ToArray())
            {
                if (animator.enabled && animator.runtimeAnimatorController != null) animator.Step(Time.deltaTime);
            }
        }

        void Step(float deltaTime)
        {
            foreach (int layer in _states.Keys.ToArray())
            {
                var state = runtimeAnimatorController.states.FirstOrDefault(s => s.layer == layer && s.name == _states[layer]);
                if (state == null) continue;
                var next = state.transitions.FirstOrDefault(t => t.parameter != null && GetBool(t.parameter) == t.value);
                if (next != null)
                {
                    Enter(layer, next.destination);
                    continue;
                }
                float before = _stateTimes.TryGetValue(layer, out var t0) ? t0 : 0f;
                float now = _stateTimes[layer] = before + deltaTime;
                foreach (var e in state.events.Where(e => e.time >= before && e.time < now)) gameObject.SendMessage(e.functionName);
                var exit = state.transitions.FirstOrDefault(t => t.parameter == null);
                if (exit != null && now >= state.length && _states[layer] == state.name) Enter(layer, exit.destination);
            }
        }

        void Enter(int layer, string stateName)
        {
            _states[layer] = stateName;
            _stateTimes[layer] = 0f;
            var state = runtimeAnimatorController.states.FirstOrDefault(s => s.layer == layer && s.name == stateName);
            foreach (var behaviour in state?.behaviours ?? new StateMachineBehaviour[0])
            {
                behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(layer), layer);
            }
        }
    }
}
