// Stand-in for Unity's Animator, AnimatorStateInfo and StateMachineBehaviour. The Animator plays a
// controller given as data (StandIn.AnimatorController): states with a name, tag and length,
// animation events at times, children it shows or hides, attached StateMachineBehaviours; transitions on a trigger or a bool,
// from any state or one state, and exit transitions when a state ends.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal string stateTag;

        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => stateName != null && stateName == name;
        public bool IsTag(string tag) => stateTag != null && stateTag == tag;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour, IStepped
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        readonly HashSet<string> _triggers = new HashSet<string>();
        AnimatorController _controller;
        AnimatorState _state;
        float _time;
        bool _entered;

        public float speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => _controller;
            set
            {
                _controller = value as AnimatorController;
                Rebind();
            }
        }

        internal override void OnAttached() => Engine.stepped.Add(this);

        /// <summary>An object activated again starts its controller from the default state.</summary>
        internal override void OnActivated() => Rebind();

        void Rebind()
        {
            _floats.Clear();
            _bools.Clear();
            _triggers.Clear();
            Enter(_controller?.states.Count > 0 ? _controller.states[0] : null, 0f);
        }

        public void SetTrigger(string name) => _triggers.Add(name);
        public void ResetTrigger(string name) => _triggers.Remove(name);
        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out float v) ? v : 0f;

        /// <summary>Switches layer 0 to the state at once; the engine has one layer.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            if (layer > 0 || _controller == null) return;
            AnimatorState state = _controller.states.Find(s => s.name == stateName);
            if (state != null) Enter(state, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (_state == null || layerIndex > 0) return default;
            return new AnimatorStateInfo { stateName = _state.name, stateTag = _state.tag, normalizedTime = _time };
        }

        void Enter(AnimatorState state, float normalizedTime)
        {
            _state = state;
            _time = normalizedTime;
            _entered = false;
        }

        void IStepped.Step()
        {
            if (_controller == null) return;
            if (_state == null) Rebind();
            if (!_entered)
            {
                _entered = true;
                foreach (KeyValuePair<string, bool> shown in _state.activates)
                    transform.Find(shown.Key)?.gameObject.SetActive(shown.Value);
                AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
                foreach (StateMachineBehaviour behaviour in _state.behaviours) behaviour.OnStateEnter(this, info, 0);
                FireEvents(-1f, _time);
            }
            foreach (AnimatorTransition t in _controller.transitions)
            {
                if (t.from != null && t.from != _state.name || t.to == _state.name && t.trigger == null) continue;
                bool go = t.trigger != null ? _triggers.Remove(t.trigger) : GetBool(t.condition) == t.value;
                if (!go) continue;
                Play(t.to, 0);
                return;
            }
            float before = _time;
            _time += Time.deltaTime * speed / (_state.length > 0f ? _state.length : 1f);
            FireEvents(before, _time);
            if (_state == null) return;
            foreach (StateMachineBehaviour behaviour in _state.behaviours) behaviour.OnStateMove(this, GetCurrentAnimatorStateInfo(0), 0);
            if (_time >= 1f)
            {
                if (_state.next != null) Play(_state.next, 0);
                else if (_state.loop) _time -= 1f;
            }
        }

        /// <summary>Sends the events whose time falls in (from, to], by name, to the object's scripts.</summary>
        void FireEvents(float from, float to)
        {
            AnimatorState state = _state;
            foreach (AnimationEvent e in state.events)
            {
                float at = state.length > 0f ? e.time / state.length : 0f;
                if (at > from && at <= to && _state == state && !destroyed)
                    gameObject.SendMessage(e.functionName, e.argument);
            }
        }
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>An animation event: a method called by name at a time of its state, in seconds.</summary>
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public object argument;
    }

    public sealed class AnimatorState
    {
        public string name;
        public string tag;
        /// <summary>Seconds of one play of the state.</summary>
        public float length = 1f;
        public bool loop;
        /// <summary>The state that follows when this one ends (an exit transition).</summary>
        public string next;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        /// <summary>Children (by path) that the state's clip shows or hides.</summary>
        public readonly Dictionary<string, bool> activates = new Dictionary<string, bool>();
    }

    /// <summary>From a state (or any state when from is null) to another, on a trigger or a bool.</summary>
    public sealed class AnimatorTransition
    {
        public string from;
        public string to;
        public string trigger;
        public string condition;
        public bool value;
    }

    /// <summary>A controller as data; its first state is the default one.</summary>
    public sealed class AnimatorController : RuntimeAnimatorController
    {
        public readonly List<AnimatorState> states = new List<AnimatorState>();
        public readonly List<AnimatorTransition> transitions = new List<AnimatorTransition>();
    }
}
