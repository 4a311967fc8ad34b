using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using Cinemachine;
using UnityEngine;

namespace Renlavex.Entities
{
    public class Place : MonoBehaviour, IPosition
    {
        public const string LimboString = "Limbo";

        private static GameObject limbo;
        public static GameObject Limbo => limbo == null ? limbo = GameObject.Find(LimboString) : limbo;

        private Transform spawn;
        public Transform Spawn => spawn == null ? spawn = transform.Find("Spawn", true) : spawn;

        public CinemachineVirtualCameraBase Camera;

        private static Place current
        {
            get
            {
                return CameraControl.Target == null ? null : CameraControl.Target.CurrentPlace;
            }
        }

        public static GameObject Find(string name, Place place = null)
        {
            GameObject obj = null;

            if (place != null)
            {
                return place.gameObject.FindRecursive(name);
            }

            //if our current place is set
            if (current != null)
            {
                //check if the object is in our current place
                obj = current.gameObject.FindRecursive(name);
            }

            //if we still havent found the object
            if (!obj)
            {
                //check the limbo
                obj = GameObject.Find(LimboString)?.gameObject.FindRecursive(name);
            }

            //if we still havent found it
            if (!obj)
            {
                //then we can just look in the entire hierarchy
                obj = GameObject.Find(name);
            }

            return obj;
        }
    }
}
