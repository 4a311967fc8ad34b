/*
 * Places a character on the right side of the dialogue as the hearer, or hides the hearer when no
 * name is given or nothing is found. The character is locked first. The dialogue update and
 * success happen only when Lockable invokes OnUnlocked, and OnSucceed releases the lock.
 */
using System;
using Renlavex.UI;
using Renlavex.Entities;
using UnityEngine;

namespace Renlavex.Actions
{
    [Serializable]
    public class SetRight : Action
    {
        public override string Name => "SetRight";
        public override int ArgumentCount => 0;

        GameObject right;
        DialogueScript dialog;

        [Arguments(typeof(Optional<Character>))]
        public SetRight(params string[] arguments) : base(arguments)
        { }

        protected override void OnStart()
        {
            dialog = UIManager.dialog;
            right = Arguments.Length > 0 ? Place.Find(Arguments[0]) : null;
            // A missing dialogue object fails the action before any lock is taken.
            if (!dialog)
            {
                Fail();
                return;
            }
            if (!right)
            {
                UIManager.dialog.ShowHearer(false);
                Succeed();
                return;
            }
            Lockable.Lock(right, OnUnlocked);
        }

        private void OnUnlocked()
        {
            dialog.SetRight(right);
            UIManager.dialog.ShowHearer(true);
            Succeed();
        }
        protected override void OnSucceed()
        {
            // The lock is released before the base success handling. On the hide path right is
            // null, so nothing is unlocked.
            Wrap();
            base.OnSucceed();
        }

        private void Wrap()
        {
            if (right)
            {
                Lockable.Unlock(right);
            }
        }
    }
}
