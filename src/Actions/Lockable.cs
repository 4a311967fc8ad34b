using System.Collections.Generic;
using UnityEngine;

namespace Renlavex.Actions
{
    /// <summary>
    /// Lets actions take turns on a scene object (the fade screen, a dialogue speaker):
    /// the first to lock it goes at once, the others wait in line until it is unlocked.
    /// </summary>
    public static class Lockable
    {
        /// <summary>
        /// An object is locked while it has a key here; the queue holds callbacks still waiting, so
        /// an empty queue means held with no one waiting.
        /// </summary>
        static Dictionary<GameObject, Queue<System.Action>> locked = new Dictionary<GameObject, Queue<System.Action>>();

        /// <summary>
        /// Calls onUnlocked at once when the object is free, else when the ones before have unlocked it.
        /// </summary>
        internal static void Lock(GameObject obj, System.Action onUnlocked)
        {
            if (locked.ContainsKey(obj))
            {
                locked[obj].Enqueue(onUnlocked);
                return;
            }

            locked.Add(obj, new Queue<System.Action>());
            onUnlocked?.Invoke();
        }

        /// <summary>
        /// Hands the object on to the next one waiting for it, or frees it.
        /// </summary>
        internal static void Unlock(GameObject obj)
        {
            // Unlocking an object that is not locked does nothing.
            if (!locked.ContainsKey(obj))
                return;

            var waiting = locked[obj];
            if (waiting.Count == 0)
            {
                locked.Remove(obj);
                return;
            }

            // The lock passes straight to the next waiter and the key stays, so each waiter must
            // call Unlock in turn before the object is freed.
            waiting.Dequeue()?.Invoke();
        }
    }
}
