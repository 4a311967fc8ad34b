/*
 * Drives a character's Animator from its movement and from explicit animation requests. Each frame
 * the agent velocity, turned into the character's local space, feeds the VelocityX and VelocityZ
 * parameters, except VelocityZ while Run has taken it over. Play turns an animation enum value
 * into an Animator bool or trigger of the same name and stores an optional completion callback
 * under that name's hash. The Character and Animator are looked up on first use and cached.
 */
using Renlavex.Entities;
using static Renlavex.Entities.Customization;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Renlavex.Controls
{
    [RequireComponent(typeof(Character))]
    public class CharacterAnimation : MonoBehaviour
    {
        public enum AnimationExitEvent
        {
            OnStart,
            OnNoTransitionOrFullyFinished,
            OnFinished,
            OnTwoPartAnimationFinished,
            OnAnyTransitionOrFullyFinished
        }

        private Character _character;
        Character character
        {
            get
            {
                if (_character == null)
                {
                    _character = GetComponent<Character>();
                }
                return _character;
            }
        }
        private Animator _animator;
        public Dictionary<int, Action<AnimationExitEvent>> OnAnimationFinished =
            new Dictionary<int, Action<AnimationExitEvent>>();

        Animator animator
        {
            get
            {
                if (_animator == null)
                {
                    _animator = GetComponentInChildren<Animator>();
                }
                return _animator;
            }
        }
        bool running;
        void Update()
        {
            // While running is set, the value passed to Run stays in VelocityZ instead of being
            // overwritten by the measured velocity.
            if (!running)
            {
                animator.SetFloat("VelocityX", GetVelocity().x);
                animator.SetFloat("VelocityZ", GetVelocity().z);
            }
        }

        public void Run(float value = 1f)
        {
            // Any value above zero marks running; Run(0) hands VelocityZ back to Update.
            running = value > 0f;
            animator.SetFloat("VelocityZ", value);
        }

        Vector3 GetVelocity()
        {
            var c = character.controls.GetVelocity();
            // Converts world velocity into the character's own axes, so VelocityZ is forward speed
            // and VelocityX sideways speed.
            return transform.InverseTransformDirection(c);
        }

        public void Play(Character.Animations animation,
            Action<AnimationExitEvent> OnDonePlaying = null, bool resetTriggers = true)
        {
            switch (animation)
            {
                case Character.Animations.Run:
                case Character.Animations.Walk:
                case Character.Animations.Standing:
                    // Locomotion states are bools that stay set until cleared, for example by
                    // StopPlayingAnimation.
                    animator.SetBool(animation.ToString(), true);
                    break;
                default:
                    if (resetTriggers)
                    {
                        // Clears pending triggers so an earlier request cannot fire after this
                        // one.
                        Reset();
                    }
                    animator.SetTrigger(animation.ToString());
                    break;

            }
            // One callback per animation name: a new Play of the same animation replaces the
            // earlier callback, null included.
            int parameter = Animator.StringToHash(animation.ToString());
            if (!OnAnimationFinished.ContainsKey(parameter))
            {
                OnAnimationFinished.Add(parameter, OnDonePlaying);
            }
            else
            {
                OnAnimationFinished[parameter] = OnDonePlaying;
            }
        }

        internal void SetExpression(Expressions expression)
        {
            animator.SetInteger("Expression", (int)expression);
        }

        void Reset()
        {
            // Resets the parameter for each enum name except Standing and None. Unity also calls a
            // method named Reset in the editor when the component is added or reset.
            foreach (var animation in Enum.GetNames(typeof(Character.Animations)))
            {
                if (animation != Character.Animations.Standing.ToString() &&
                    animation != Character.Animations.None.ToString())
                {
                    animator.ResetTrigger($"{animation}");
                }
            }
        }

        public void StopPlayingAnimation()
        {
            // Idle is fired as a trigger and both locomotion bools are cleared so the animator can
            // leave Run or Walk.
            animator.SetTrigger(Character.Animations.Idle.ToString());
            animator.SetBool(Character.Animations.Run.ToString(), false);
            animator.SetBool(Character.Animations.Walk.ToString(), false);
        }

        internal bool IsStanding()
        {
            return animator.GetBool("Standing");
        }

        internal void SetStanding(bool value)
        {
            animator.SetBool("Standing", value);
        }
    }
}
