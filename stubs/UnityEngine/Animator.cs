// A stand-in for Unity's Animator: named states set up by the scene, bools, state behaviours and one
// animation event a state. A state that ends gives the rest of its frame to the next one.
using System.Collections.Generic;

namespace UnityEngine
{
    public class StateMachineBehaviour
    {
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        public AnimatorStateInfo(string name)
        {
            _name = name;
        }

        public bool IsName(string name) => name == _name;
    }

    /// <summary>A length of 0 loops; a state that ends goes to next. eventName is called eventTime into it.</summary>
    public class AnimatorState
    {
        public float length;
        public string next;
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        public string eventName;
        public float eventTime;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();
        public string state;
        private float _time;
        private Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public bool GetBool(string name) => _bools.TryGetValue(name, out var value) && value;
        public void SetBool(string name, bool value) => _bools[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        public void Play(string stateName)
        {
            foreach (var behaviour in states[state].behaviours)
            {
                behaviour.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            }
            state = stateName;
            _time = 0;
        }

        /// <summary>Only a start at normalizedTime 0 is played, as Play(stateName) does.</summary>
        public void Play(string stateName, int layer, float normalizedTime) => Play(stateName);

        internal void Tick()
        {
            var current = states[state];
            if (current.eventName != null && _time <= current.eventTime && current.eventTime < _time + Time.deltaTime)
            {
                gameObject.SendMessage(current.eventName);
            }
            _time += Time.deltaTime;
            if (current.length > 0 && _time >= current.length)
            {
                Play(current.next);
            }
            foreach (var behaviour in states[state].behaviours)
            {
                behaviour.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy._bools = new Dictionary<string, bool>(_bools);
            return copy;
        }
    }
}
