/*
 * Stops sound in one of three ways: all sound on the camera, a named Sound entity, or a named
 * effect on the camera or on an entity. Each constructor checks its arguments up front and stores
 * the chosen work as a closure in action. OnStart runs the closure and either succeeds or fails
 * with a not-playing message, depending on the bool it returns.
 */
using System;
using UnityEngine;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.UI;

namespace Renlavex.Actions
{
    public class StopSound : Action
    {
        private bool repeat;
        private string sound;
        private Func<bool> action;

        public override string Name => "StopSound";
        public override int ArgumentCount => 0;

        /// <summary>
        /// The parameterless form stops all camera sound, and its closure always returns true.
        /// </summary>
        public StopSound()
            : base()
        {
            action = () =>
            {
                CameraControl.Sound.Stop();
                return true;
            };
        }

        public StopSound(params string[] args)
            : base(args)
        {
            sound = args[0];
            // With one argument, a Sound entity of that name takes priority, and an effect name in
            // the UI's sfx collection is tried second. With two arguments, the first names the
            // effect and the second names the entity.
            if (Arguments.Length == 1)
            {
                GameObject entity = Place.Find(Arguments[0]);

                if (entity && entity.GetComponent<Renlavex.Entities.Sound>())
                {
                    action = () =>
                    {
                        entity.GetComponent<Renlavex.Entities.Sound>().Stop();
                        return true;
                    };
                }
                else if (UIManager.uiManager.sfx.Contains(args[0]))
                {
                    // The bool returned by the camera's Stop becomes the action's result in
                    // OnStart.
                    action = () => CameraControl.Sound.Stop(args[0]);
                }
                else
                {
                    throw new ActionArgumentException(this, "The specified sound effect does not exist", args[0]);
                }
            }
            else
            {
                // The target entity is checked before the effect name, so a missing target is
                // reported first.
                GameObject entity = Place.Find(Arguments[1]);

                if (entity && entity.GetComponent<Renlavex.Entities.Sound>())
                {
                    if (UIManager.uiManager.sfx.Contains(args[0]))
                    {
                        action = () => entity.GetComponent<Renlavex.Entities.Sound>().Stop(args[0]);
                    }
                    else
                    {
                        throw new ActionArgumentException(this, "The specified sound effect does not exist", args[0]);
                    }
                }
                else
                {
                    throw new ActionArgumentException(this, "The specified target does not exist", args[1]);
                }
            }
        }
        
        protected override void OnStart()
        {
            if (action())
            {
                Succeed();
            }
            else
            {
                // Reached only when the closure returns false. sound holds the first constructor
                // argument.
                Fail(ErrorMessages.soundNotPlaying(sound));
            }
        }
    }
}
