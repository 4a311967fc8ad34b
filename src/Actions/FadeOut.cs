/*
 * Fades the screen from transparent to black over duration seconds and leaves it black on success.
 * Like FadeIn, it waits for the Lockable fade screen, then activates the fade object and starts
 * timing in the unlock callback. OnUpdate drives the image colour until the finish time. Success,
 * failure and stop all release the lock through Wrap.
 */
using System;
using Renlavex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Renlavex.Actions
{
    [Serializable]
    public class FadeOut : Action
    {
        public override string Name => "FadeOut";
        public override int ArgumentCount => 0;

        public GameObject fade;
        public float duration = 1f;


        float startTime;
        float finishTime;
        bool locked = true;
        /// <summary>
        /// Set by the first Wrap call so that later calls do not unlock again.
        /// </summary>
        bool wrapped = false;

        protected override void OnStart()
        {
            fade = UIManager.fadeScreen;
            Lockable.Lock(fade, OnUnlocked);
        }

        protected override void OnStop()
        {
            // Stopping undoes the fade: the image is cleared and the fade object deactivated.
            fade.transform.GetChild(0).GetComponent<Image>().color = Color.clear;
            fade.SetActive(false);
            Wrap();
            base.OnStop();
        }
        private void OnUnlocked()
        {
            if (Status == Status.Running)
            {
                locked = false;
                startTime = Time.time;
                finishTime = startTime + duration;
                // The object is activated here rather than in OnStart, so the screen does not
                // appear while the action still waits for the lock.
                fade.SetActive(true);
            }
        }

        private void Wrap()
        {
            if (!wrapped)
            {
                wrapped = true;
                Lockable.Unlock(fade);
            }
        }

        protected override void OnSucceed()
        {
            fade.transform.GetChild(0).GetComponent<Image>().color = Color.black;
            Wrap();
            base.OnSucceed();
        }

        protected override void OnFail()
        {
            Wrap();
            base.OnFail();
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
                    // Alpha rises with elapsed time over duration, so duration 2 with 0.5 s
                    // elapsed gives alpha 0.25.
                    fade.transform.GetChild(0).GetComponent<Image>().color =
                    Color.Lerp(Color.clear, Color.black, (Time.time - startTime) / duration);
                }
            }
        }
    }
}
