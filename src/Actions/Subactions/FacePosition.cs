/*
 * Turns a standing character on the spot to face a target object, one small rotation per frame.
 * OnStart resolves both objects and succeeds immediately for a character who is not standing.
 * OnUpdate rotates toward the look direction and starts at most one turn clip. It ends with the
 * Idle state once the yaw stops changing or comes within a degree of the target, or after 50
 * updates.
 */
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Actions
{
    public class FacePosition : Subaction
    {
        private Character character;
        private Transform target;
        /// <summary>
        /// Ensures that only one TurnLeft or TurnRight clip is started per run.
        /// </summary>
        private bool animateOnce;
        private int maxUpdates = 50;
        private int stopCounter;

        public override string Name
        {
            get
            {
                return "FacePosition";
            }
        }

        public override int ArgumentCount
        {
            get
            {
                return 2;
            }
        }

        [Arguments(typeof(Character), typeof(IPosition))]
        public FacePosition(params string[] args) : base(args)
        {
        }

        protected override void OnStart()
        {
            character = Place.Find(Arguments[0]).Character();
            target = Place.Find(Arguments[1]).transform;

            if (!character.Standing)
            {
                Succeed();
            }
        }

        protected override void OnUpdate()
        {
            if (Status == global::Renlavex.Actions.Status.Running && character && character.Standing)
            {
                // At 50 counted updates the character is set to Idle and the action succeeds, even
                // if it is not yet facing the target.
                stopCounter++;

                if (stopCounter >= maxUpdates)
                {
                    // The second int argument of Animator.Play selects the layer, here layer 5.
                    character.GetComponent<Animator>().Play("Idle", 5);
                    Succeed();
                    return;
                }

                // The look rotation points from the character toward the target and can include a
                // height tilt; the step after the lerp keeps only its y and w components.
                Quaternion targetPoint = Quaternion.LookRotation(target.position - character.transform.position);

                float originY = character.transform.eulerAngles.y;
                // The lerp fraction is 6·deltaTime, capped at 1; at 60 fps the character closes
                // about a tenth of the remaining angle each frame.
                float lerpValue = Mathf.Min(6F * Time.deltaTime, 1F);
                character.transform.rotation = Quaternion.Lerp(character.transform.rotation, targetPoint, lerpValue);
                character.transform.rotation = new Quaternion(0F, character.transform.rotation.y, 0F, character.transform.rotation.w);

                // Done when the yaw did not change this frame or is within 1 degree of the target
                // yaw.
                if (character.transform.eulerAngles.y == originY || Mathf.Abs(targetPoint.eulerAngles.y - character.transform.eulerAngles.y) < 1F)
                {
                    character.GetComponent<Animator>().Play("Idle", 5);
                    Succeed();
                    return;
                }
                else if (stopCounter > 2
                    && Mathf.Abs(targetPoint.eulerAngles.y - character.transform.eulerAngles.y) > 3F)
                {
                    // After the first two updates, while more than 3 degrees remain, this frame's
                    // yaw change picks the clip: a decreasing yaw plays TurnLeft and an increasing
                    // one plays TurnRight.
                    if (character.transform.eulerAngles.y < originY)
                    {
                        if (!animateOnce)
                        {
                            animateOnce = true;
                            character.GetComponent<Animator>().Play("TurnLeft");
                        }
                    }
                    else if (character.transform.eulerAngles.y > originY && !animateOnce)
                    {
                        animateOnce = true;
                        character.GetComponent<Animator>().Play("TurnRight");
                    }
                }
            }
        }

        protected override void OnSucceed()
        {
        }
    }
}
