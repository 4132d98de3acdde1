// Stand-in for the Unity engine: animator parameters, state machine behaviours and position constraints (nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length)
        {
            this.length = length;
        }

        public float length { get; }
    }

    // Holds parameter values only; there is no state machine, so triggers stay set.
    public class Animator : Behaviour
    {
        // There are no clips: every state lasts one second.
        private const float StateLength = 1f;

        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            _bools[name] = true;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(StateLength);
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
    // An engine value: Instantiate copies it whole.
    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }

        public float weight { get; set; }
    }

    // Moves its transform to the weighted average of its sources' positions each frame.
    public class PositionConstraint : Behaviour
    {
        [SerializeField] private List<ConstraintSource> _sources = new List<ConstraintSource>();

        public void AddSource(ConstraintSource source)
        {
            _sources.Add(source);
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
