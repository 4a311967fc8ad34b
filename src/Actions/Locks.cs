/*
 * Keeps a static registry, keyed by entity name, of which IUsing action and root action hold each
 * entity. Lock registers each found character, item or furniture name in one pass, as long as none
 * is held by another root. IsLocked asks whether a name is held by a different root, and Unlock
 * frees only the names that the same IUsing registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlavex.Entities;
using Renlavex.Extensions;

using UnityEngine;

namespace Renlavex.Actions
{
    public class Locks
    {
        /// <summary>
        /// Set while Lock walks its list, so a Lock call made during that walk returns false.
        /// </summary>
        static bool locking;
        static Dictionary<string, Owner> list = new Dictionary<string, Owner>();

        class Owner
        {
            public Renlavex.Subactions.IUsing usingAction { get; set; }
            public Action root { get; set; }
            public Owner(Renlavex.Subactions.IUsing usingAction, Action root)
            {
                this.usingAction = usingAction;
                this.root = root;
            }
        }

        /// <summary>
        /// With no root, any entry counts as locked. With a root, a name held by that same root
        /// reads as free, so actions under one root see it as unlocked.
        /// </summary>
        internal static bool IsLocked(string item, Action root = null)
        {
            return list.ContainsKey(item) && (root == null || !list[item].root.Equals(root));
        }

        internal static void Unlock(Renlavex.Subactions.IUsing usingAction, List<string> objects)
        {
            foreach (string name in objects)
            {
                if (name != null && list.ContainsKey(name) && list[name].usingAction.Equals(usingAction))
                    list.Remove(name);
            }
        }

        /// <summary>
        /// Returns null when a name is not found in the place, false when a lock is in progress or
        /// a name belongs to another root, and true otherwise. Names already held by the same root
        /// keep their first Owner.
        /// </summary>
        internal static bool? Lock(Renlavex.Subactions.IUsing usingAction, Action root, List<string> objectsToLock)
        {
            if (locking == false && objectsToLock.All(z => z == null || !list.ContainsKey(z) || list[z].root.Equals(root)))
            {
                locking = true;
                foreach (string name in objectsToLock)
                {
                    if(name != null)
                    {
                        GameObject go = Place.Find(name);

                        if (!go)
                        {
                            locking = false;
                            return null;
                        }

                        // Found objects that are not characters, items or furniture pass the
                        // existence check but are not registered. Characters also get their
                        // nav-mesh obstacle turned on.
                        if (go.Character() || go.Item() || go.Furniture())
                        {
                            if (!list.ContainsKey(name))
                                list.Add(name, new Owner(usingAction, root));
                            if (go.Character())
                                go.Character().controls.EnableNavMeshObstacle();
                        }
                        
                    }
                   
                }
                locking = false;
                return true;
            }
            return false;
        }
    }
}
