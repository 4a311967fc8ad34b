/*
 * Moves a character in a straight line to a named destination while playing the run animation and
 * keeping its colliders disabled. OnStart captures the target position and takes the speed from
 * the character's controls. OnUpdate advances the character each frame and succeeds once it is
 * close. Success, failure and stop all re-enable the colliders and stop the animation.
 */
using Renlavex.Entities;
using Renlavex.Extensions;
using System.Linq;
using UnityEngine;

namespace Renlavex.Actions
{
    public class WalkThrough : Subaction
    {
        Character character;
        Transform destination;
        float speed = 2;
        float fraction;
        Vector3 start;
        Vector3 dest;

        public override string Name => "WalkThrough";
        public override int ArgumentCount => 2;

        [Arguments(typeof(Character))]
        public WalkThrough(params string[] arguments) : base(arguments) { }

        protected override void OnStart()
        {
            character = Place.Find(Arguments[0]).Character();
            destination = Place.Find(Arguments[1]).transform;
            dest = destination.transform.position;
            start = character.transform.position;
            character.Animate(Character.Animations.Run);
            // The character turns to face the target once at the start. The path is straight, so
            // the facing holds for the whole walk.
            character.transform.LookAt(dest);
            character.GetComponentsInChildren<Collider>().ToList().ForEach(z => z.enabled = false);
            speed = character.controls.GetSpeed();
        }

        protected override void OnUpdate()
        {
            // The distance per frame is speed times frame time. For example, at speed 2 and a 0.02
            // s frame, the character moves 0.04 units.
            float step = Time.deltaTime * speed;
            character.transform.position = Vector3.MoveTowards(character.transform.position, dest, step);

            // A squared distance below 0.1 means the character is within about 0.32 units of the
            // target.
            if (Vector3.SqrMagnitude(dest - character.transform.position) < 0.1f)
            {
                Succeed();
            }
        }

        protected override void OnFail()
        {
            character.GetComponentsInChildren<Collider>().ToList().ForEach(z => z.enabled = true);
            character.animation.StopPlayingAnimation();
        }

        protected override void OnSucceed()
        {
            character.GetComponentsInChildren<Collider>().ToList().ForEach(z => z.enabled = true);
            character.animation.StopPlayingAnimation();
        }

        protected override void OnStop()
        {
            character.GetComponentsInChildren<Collider>().ToList().ForEach(z => z.enabled = true);
            character.animation.StopPlayingAnimation();
        }
    }
}
