/*
 * Fades the screen from black to transparent over duration seconds, then hides the fade object. It
 * first locks the shared fade screen through Lockable and starts its timer only in the unlock
 * callback, so it waits while the screen is locked. Each frame, OnUpdate interpolates the child
 * image's colour until the finish time. Success, failure and stop all call Wrap, which releases
 * the lock only on its first call.
 */
using System;
using Renlavex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Renlavex.Actions
{
    [Serializable]
    public class FadeIn : Action
    {
        public override string Name => "FadeIn";
        public override int ArgumentCount => 0;

        public GameObject fade;
        public float duration = 1f;


        float startTime;
        float finishTime;
        /// <summary>
        /// Stays true until the lock callback fires, so OnUpdate does nothing while the fade screen
        /// is held elsewhere.
        /// </summary>
        bool locked = true;
        /// <summary>
        /// Guards Wrap so the fade lock is released once even when several ending hooks run.
        /// </summary>
        bool wrapped = false;
        protected override void OnStart()
        {
            fade = UIManager.fadeScreen;
            fade.transform.GetChild(0).GetComponent<Image>().color = Color.black;
            Lockable.Lock(fade, OnUnlocked);
        }

        protected override void OnStop()
        {
            // A stopped fade-in leaves the screen fully black rather than part-way through.
            fade.transform.GetChild(0).GetComponent<Image>().color = Color.black;
            Wrap();
            base.OnStop();
        }
        private void OnUnlocked()
        {
            // If the action ended while it was waiting for the lock, the timer is not started.
            if (Status == Status.Running)
            {
                locked = false;
                startTime = Time.time;
                finishTime = startTime + duration;
            }
        }

        protected override void OnSucceed()
        {
            fade.transform.GetChild(0).GetComponent<Image>().color = Color.clear;
            fade.SetActive(false);
            Wrap();
            base.OnSucceed();
        }

        protected override void OnFail()
        {
            Wrap();
            base.OnFail();
        }

        private void Wrap()
        {
            if (!wrapped)
            {
                wrapped = true;
                Lockable.Unlock(fade);
            }
        }

        protected override void OnUpdate()
        {
            if (!locked)
            {
                if (Time.time >= finishTime)
                {
                    Succeed();
                }
                else
                {
                    // Progress runs from 0 to 1, so with duration 1 and 0.25 s elapsed the alpha
                    // is 0.75, on its way from black to clear.
                    fade.transform.GetChild(0).GetComponent<Image>().color =
                    Color.Lerp(Color.black, Color.clear, (Time.time - startTime) / duration);
                }
            }
        }
    }
}
