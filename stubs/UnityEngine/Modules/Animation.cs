// Stand-in for the Unity engine: animator parameters, state machine behaviours and position constraints (nothing is animated).
using System;
using System.Collections.Generic;
using UnityEngine.Animations;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length)
        {
            this.length = length;
        }

        public float length { get; private set; }
    }

    // Holds parameter values only; there is no state machine, so triggers stay set.
    public class Animator : Behaviour
    {
        // Stand-in setting: the length of the current state, in seconds.
        public float CurrentStateLength = 1f;

        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return _bools.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            _bools[name] = true;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(CurrentStateLength);
        }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}

namespace UnityEngine.Animations
{
    [Serializable]
    public struct ConstraintSource
    {
        [SerializeField] private Transform _sourceTransform;
        [SerializeField] private float _weight;

        public Transform sourceTransform
        {
            get { return _sourceTransform; }
            set { _sourceTransform = value; }
        }

        public float weight
        {
            get { return _weight; }
            set { _weight = value; }
        }
    }

    // Moves its transform to the weighted average of its sources' positions each frame.
    public class PositionConstraint : Behaviour
    {
        [SerializeField] private List<ConstraintSource> _sources = new List<ConstraintSource>();

        public int AddSource(ConstraintSource source)
        {
            _sources.Add(source);
            return _sources.Count - 1;
        }

        internal override void EngineUpdate()
        {
            var sum = Vector3.zero;
            var totalWeight = 0f;
            foreach (var source in _sources)
            {
                if (source.sourceTransform != null && source.weight > 0f)
                {
                    sum += source.sourceTransform.position * source.weight;
                    totalWeight += source.weight;
                }
            }

            if (totalWeight > 0f)
            {
                transform.position = sum / totalWeight;
            }
        }
    }
}
