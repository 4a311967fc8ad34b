/*
 * A trigger volume that reports characters arriving and leaving. When a character's SphereCollider
 * enters or exits, it builds a command line and uploads it through Messenger. It also writes that
 * line to ActionManager when the character is the camera target. The collided list allows one
 * arrival per character until that character exits. OnTriggerStay retries arrivals that
 * OnTriggerEnter missed.
 */
using Renlavex.Controls;
using Renlavex.Api;
using System.Collections.Generic;
using Renlavex.Actions;
using UnityEngine;
using System.Linq;

namespace Renlavex.Entities
{
    public class Position : MonoBehaviour, IPosition
    {
        [SerializeField]
        GameObject associatedObject;

        /// <summary>
        /// The arguments are reordered: {2} is the verb, {0} the character and {1} the position.
        /// For example, "Guard" arriving at "Hall.Door" gives "input arrived Guard position
        /// Hall.Door".
        /// </summary>
        const string format = "input {2} {0} position {1}";

        private List<string> collided = new List<string>();

        private void OnValidate()
        {

        }
        private void OnTriggerEnter(Collider other)
        {
            if (other is SphereCollider)
            {
                var character = other.GetComponentInParent<Character>();

                if (character && !collided.Contains(character.name))
                {
                    // A position whose name ends in "Default" reports the associated object's name
                    // instead of its own.
                    var line = string.Format(format, character.name, name.EndsWith("Default") ? associatedObject.name : name, "arrived");

                    collided.Add(character.name);

                    if (IsCameraTarget(character.gameObject))
                    {
                        ActionManager.WriteLine(line, false);
                    }

                    Messenger.Upload(line);
                }
            }
        }

        private void OnTriggerStay(Collider other)
        {
            // The SphereCollider check is left to OnTriggerEnter, so other collider types still
            // produce nothing here.
            var character = other.GetComponentInParent<Character>();

            if (character && !collided.Contains(character.name))
            {
                OnTriggerEnter(other);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other is SphereCollider)
            {
                var character = other.GetComponentInParent<Character>();

                if (character)
                {
                    var line = string.Format(format, character.name, name.EndsWith("Default") ? associatedObject.name : name, "exited");

                    // Entries are kept by name, so two characters with the same name share one
                    // arrival record.
                    collided.Remove(character.name);

                    if (IsCameraTarget(character.gameObject))
                    {
                        ActionManager.WriteLine(line, false);
                    }

                    Messenger.Upload(line);
                }
 
            }
        }

        /// <summary>
        /// Prefixes the name with the associated object's name, or otherwise with the place name:
        /// "Door" in "Kitchen" becomes "Kitchen.Door". Each call adds another prefix.
        /// </summary>
        internal void UpdateName(string place)
        {
            if (associatedObject)
            {
                name = string.Format("{0}.{1}", associatedObject.name, name);
            }
            else
            {
                name = string.Format("{0}.{1}", place, name);
            }
        }

        private bool IsCameraTarget(GameObject gameObject)
        {
            return CameraControl.Target != null && CameraControl.Target.Equals(gameObject.Character());
        }

        public Entity Entity()
        {
            return associatedObject?.Entity();
        }
    }
}
