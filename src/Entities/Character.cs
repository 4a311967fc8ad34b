/*
 * Drives a humanoid entity through its CharacterAnimation and CharacterControls components.
 * Movement requests first stand the character up when it isn't standing, and the move happens in
 * the Getup animation's finish callback. Held items are parented under a palm child of the hand
 * bones, replacing whatever Item was already there. Start caches the animation and controls
 * components and finds the hand bones by name, so Standing, Animate, the move helpers and the hand
 * methods all depend on Start having run. CharacterProfile holds plain descriptive data, and the
 * Animations enum names the clips passed to CharacterAnimation.Play.
 */
using Renlavex.Actions;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using Cinemachine;
using System;
using UnityEngine;
using UnityEngine.AI;
using Action = System.Action;

namespace Renlavex.Entities
{
    [Serializable]
    public class CharacterProfile
    {
        // Character age
        public int age;
        // Character skin color
        public string skinColor;
    }

    [RequireComponent(typeof(Interactable))]
    [RequireComponent(typeof(CharacterAnimation))]
    [RequireComponent(typeof(CharacterControls))]
    [RequireComponent(typeof(Position))]
    [RequireComponent(typeof(cakeslice.Outline))]
    public class Character : Entity, IPlaceable<Character>
    {
        #region Last added
        /// <summary>
        /// Values passed to CharacterAnimation.Play through Animate; StandUp uses Getup.
        /// </summary>
        [Serializable]
        public enum Animations
        {
            None,       //nothing
            Die,
            Take,
            Pocket,
            Unpocket,
            Draw,
            Sheathe,
            Drink,
            Attack,
            Hit,
            Open,
            Open2,
            Sit,
            Run,
            Put,
            Kneel,
            Pickup,
            MDance,
            FDance,
            Give,
            Walk,
            Cast,
            Idle,
            Dodge,
            CastSelf,
            PutDown,
            Getup,
            OpenChest,
            CloseChest,
            Standing,
            Lying,
            TurnLeft,
            TurnRight,
            Wave,
            Clap,
            Laugh,
            Put2
        }
        #endregion

        public CharacterProfile profile = new CharacterProfile();

        /// <summary>
        /// Bone names searched recursively in Start when the hand fields are not already assigned.
        /// </summary>
        private const string LEFTHAND = "hand_l", RIGHTHAND = "hand_r";

        /// <summary>
        /// Character's left hand
        /// </summary>
        internal Transform leftHand;
        /// <summary>
        /// Character's right hand
        /// </summary>
        internal Transform rightHand;
        /// <summary>
        /// Character's eyes
        /// </summary>
        [SerializeField]
        private Transform eyes;
        /// <summary>
        /// Returns the serialized eyes transform, which this class's code never assigns, so it
        /// comes from the inspector.
        /// </summary>
        public override Transform LookPosition => eyes;

        /// <summary>
        /// Applies the animator's root-motion delta: the position delta is added in world space,
        /// while the rotation delta is multiplied on the right, so it is applied relative to the
        /// current rotation.
        /// </summary>
        internal void OnAnimationMove(Animator animator)
        {
            transform.position += animator.deltaPosition;
            transform.rotation *= animator.deltaRotation;
        }

        private CharacterIK _IK;
        /// <summary>
        /// Gets the ik script attached to this character if there is one
        /// </summary>
        public CharacterIK IK
        {
            get
            {
                // Found lazily and cached; if no CharacterIK exists the getter returns null and
                // searches again on the next access.
                if (_IK == null) { _IK = GetComponentInChildren<CharacterIK>(); }
                return _IK;
            }
        }

        /// <summary>
        /// Checks if character is currently standing
        /// </summary>
        public bool Standing
        {
            // Both accessors forward to the animation component, which Start assigns.
            get => animation.IsStanding();
            set => animation.SetStanding(value);
        }

        /// <summary>
        /// When already standing, the move happens at once and after is never called; otherwise
        /// StandUp runs first and, once Getup finishes, after runs and then the move.
        /// </summary>
        internal void TryMove(float x, float y, Action after=null)
        {
            if (Standing)
                controls.Move(x, y);
            else StandUp(() =>
            {
                after?.Invoke();
                controls.Move(x, y);
            });
        }

        /// <summary>
        /// Unlike TryMove, after runs in both branches: following MoveTo when already standing, and
        /// before MoveTo when the character first has to stand up.
        /// </summary>
        internal void TryMoveTo(Vector3 point, Action after = null)
        {
            if (Standing)
            {
                controls.MoveTo(point);
                after?.Invoke();
            }
            else StandUp(() =>
            {
                after?.Invoke();
                controls.MoveTo(point);
            });
        }

		private Transform _feet;
		/// <summary>
		/// Created on first access as an empty child named Feet, then reused on later calls.
		/// </summary>
		internal Transform feet
		{
			get
			{
				if (_feet == null)
				{
					var feetParent = new GameObject("Feet");
					feetParent.transform.SetParent(transform);
					_feet = feetParent.transform;
				}
				return _feet;
			}
		}

		/// <summary>
		/// Set by whatever seats or places the character; StandUp clears it.
		/// </summary>
		public OccupiedPosition<Character> occupiedPosition;

		public OccupiedPosition<Character> GetOccupiedPosition()
		{
			return occupiedPosition;
		}

		/// <summary>
		/// The occupied position is cleared at once, before the animation plays. Standing is set
		/// and onFinish called only for the OnNoTransitionOrFullyFinished exit event, so other exit
		/// events leave the character not standing.
		/// </summary>
		public void StandUp(Action onFinish=null)
		{
			occupiedPosition = null;
			Animate(Animations.Getup, a =>
			{
				if (a == CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished)
				{
					Standing = true;
					onFinish?.Invoke();
				}
			},true);
		}

		public Cinemachine.CinemachineStateDrivenCamera CameraRig;

		/// <summary>
		/// Runs in the editor when values change, refreshing the rig from children; it becomes null
		/// if no state-driven camera is among them.
		/// </summary>
		public void OnValidate()
		{
			CameraRig = GetComponentInChildren<CinemachineStateDrivenCamera>();
		}

		void Start()
		{
			animation = GetComponent<CharacterAnimation>();
			controls = GetComponent<CharacterControls>();
			// Both hand bones must exist under the character when not preassigned, because
			// .transform is read straight from the search result.
			if (!leftHand)
			{
				leftHand = gameObject.FindRecursive(LEFTHAND).transform;
			}
			if (!rightHand)
			{
				rightHand = gameObject.FindRecursive(RIGHTHAND).transform;
			}
		}

		/// <summary>
		/// Helper function to play an animation.
		/// </summary>
		/// <param name="clip">Animation to play</param>
		public void Animate(Animations clip, Action<CharacterAnimation.AnimationExitEvent> OnDonePlaying = null, bool reset=true)
		{
			// Passes reset and the exit callback straight through to CharacterAnimation.Play.
			animation.Play(clip, OnDonePlaying, reset);
		}

		/// <summary>
		/// Character animation attached
		/// </summary>
		public CharacterAnimation animation;

		/// <summary>
		/// Hold item in left hand
		/// </summary>
		/// <param name="item"></param>
		internal void HoldLeft(GameObject item)
		{
            Hold(item, leftHand);
        }

        /// <summary>
        /// Hold item in right hand
        /// </summary>
        /// <param name="item"></param>
        internal void HoldRight(GameObject item)
		{
            Hold(item, rightHand);
        }

		/// <summary>
		/// An Item already anywhere under the hand is banished first. The new item is then parented
		/// to the hand's palm child, and its scale, position and rotation are reset so it sits at
		/// the palm's origin. Finally the item's own hand offset is applied on top.
		/// </summary>
		private void Hold(GameObject target,Transform hand)
		{
			//check existing held item in the hand
			var existing = hand.GetComponentInChildren<Item>();
			if (existing)
				existing.gameObject.Banish();
            //move item under hand palm
            target.transform.SetParent(hand.Find("palm"));
			target.transform.localScale = Vector3.one;
			target.transform.localPosition = Vector3.zero;
			target.transform.localEulerAngles = Vector3.zero;
			//adjust offset
			target.Item().AdjustHandOffset();
		}

        /// <summary>
        /// Checks if character is holding an item.
        /// </summary>
        /// <param name="item">Name of held item</param>
        /// <returns>True for holding item</returns>
        public bool IsHolding(string item)
		{
            // True when either hand has a match for the name; Find here is an extension taking an
            // extra flag, and the result is tested with Unity's object-to-bool check.
            var itm = leftHand.Find(item, true);
            return itm || rightHand.Find(item, true);
        }

		internal bool IsHoldingItem(bool left)
		{
			// Looks for an Item component anywhere under the chosen hand bone, not only under the
			// palm.
			return left ? leftHand.GetComponentInChildren<Item>() : rightHand.GetComponentInChildren<Item>();
		}

		/// <summary>
		/// Character controls attached
		/// </summary>
		public CharacterControls controls;
	}
}
