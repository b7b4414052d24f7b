// Stand-in for the Unity engine (UnityEngine): the Animator holds the parameters the game sets and
// the state each layer is in; no clip is played and nothing blends, so no layer is ever in a
// transition. StateMachineBehaviour is the base of the scripts on animator states; the legacy
// Animation component holds nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        readonly Dictionary<int, string> _states = new Dictionary<int, string>();

        T Get<T>(string name) => _parameters.TryGetValue(name, out var v) && v is T t ? t : default;

        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetInteger(string name, int value) => _parameters[name] = value;
        public void SetFloat(string name, float value) => _parameters[name] = value;

        /// <summary>Puts the layer into the named state (the start sets each layer's default state).</summary>
        public void Play(string stateName, int layer) => _states[layer] = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(_states.TryGetValue(layerIndex, out var s) ? s : "");

        public bool IsInTransition(int layerIndex) => false;
    }

    public struct AnimatorStateInfo
    {
        readonly string _name;
        internal AnimatorStateInfo(string name) { _name = name; }
        /// <summary>The state's name, or the layer's name and the state's joined by a dot.</summary>
        public bool IsName(string name) => name == _name || name.EndsWith("." + _name) && _name != "";
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animation : Behaviour
    {
    }
}
