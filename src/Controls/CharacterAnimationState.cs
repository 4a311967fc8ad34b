using UnityEngine;
using AnimationExitEvent = Renlavex.Controls.CharacterAnimation.AnimationExitEvent;

namespace Renlavex.Controls
{
    /// <summary>
    /// Carried by a character's animator: tells <see cref="CharacterAnimation"/> when an animation it plays
    /// starts and ends, through the callback that <see cref="CharacterAnimation.Play"/> left for that state.
    /// </summary>
    public class CharacterAnimationState : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Null when Play gave no callback for this state or no CharacterAnimation sits above
            // the animator.
            var onDone = Callback(animator, stateInfo);

            onDone?.Invoke(AnimationExitEvent.OnStart);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // the callback of the animation that ends, even if one of the events starts it again
            var onDone = Callback(animator, stateInfo);

            onDone?.Invoke(AnimationExitEvent.OnFinished);
            onDone?.Invoke(AnimationExitEvent.OnNoTransitionOrFullyFinished);
            onDone?.Invoke(AnimationExitEvent.OnTwoPartAnimationFinished);
        }

        /// <summary>
        /// Matches by the state's short name hash, so only states named exactly as a
        /// Character.Animations value find a callback.
        /// </summary>
        static System.Action<AnimationExitEvent> Callback(Animator animator, AnimatorStateInfo stateInfo)
        {
            var animation = animator.GetComponentInParent<CharacterAnimation>();

            if (animation && animation.OnAnimationFinished.TryGetValue(stateInfo.shortNameHash, out var onDone))
            {
                return onDone;
            }

            return null;
        }
    }
}
