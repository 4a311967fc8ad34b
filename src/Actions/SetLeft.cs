/*
 * Places a character on the left side of the dialogue as the speaker, or hides the speaker when no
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
    public class SetLeft:Action
    {
        public override string Name => "SetLeft";
        public override int ArgumentCount => 0;

        GameObject left;

        DialogueScript dialog;

        [Arguments(typeof(Optional<Character>))]
        public SetLeft(params string[] arguments) : base(arguments) 
        { }

        protected override void OnStart()
        {
            dialog = UIManager.dialog;
            // The character argument is optional. An absent or unresolved name both lead to the
            // hide path.
            left = Arguments.Length > 0 ? Place.Find(Arguments[0]) : null;
            if (!left)
            {
                UIManager.dialog.ShowSpeaker(false);
                Succeed();
                return;
            }
            Lockable.Lock(left, OnUnlocked);
        }

        private void OnUnlocked()
        {
            dialog.SetLeft(left);
            UIManager.dialog.ShowSpeaker(true);
            Succeed();
        }

        protected override void OnSucceed()
        {
            // The lock is released before the base success handling. On the hide path left is
            // null, so this does nothing.
            Wrap();
            base.OnSucceed();
        }

        private void Wrap()
        {
            if (left)
            {
                Lockable.Unlock(left);
            }
        }
    }
}
