/*
 * Instantiates a place prefab, shifts it along x so each new place gets its own slot, and prefixes
 * the names of its entities and positions with the place name. The constructor validates the name
 * and prefab. Create instantiates and moves the copy, then GenerateNames walks its entire child
 * hierarchy.
 */
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Actions
{
    public class CreatePlace : Action
    {
        private string name;
        private string prefab;
        private GameObject prefabObj;

        /// <summary>
        /// Spacing, in world units, between consecutively created places.
        /// </summary>
        private const int UNITS = 300;

        public override string Name { get => "CreatePlace"; }
        public override int ArgumentCount { get => 2; }

        public CreatePlace(params string[] args)
            : base(args)
        {
            name = args[0];
            prefab = args[1];

            if (Place.Find(args[0]))
            {
                throw new ActionArgumentException(this, "An entity with the same name already exists");
            }

            prefabObj = null;
            if (!(prefabObj = PrefabManager.Get(prefab)))
            {
                throw new ActionArgumentException(this, "Specified place type does not exist", args[1]);
            }
        }

        protected override void OnStart()
        {
            Create(prefabObj);
            Succeed();
        }
        private void Create(GameObject prefab)
        {
            GameObject newGameObject = Object.Instantiate(prefab) as GameObject;

            newGameObject.name = name;
            // ActionManager.locations is a shared counter and is pre-incremented. The first place
            // created here moves 300 units from where Instantiate put it, and the next moves 600.
            newGameObject.transform.Translate(UNITS * (++ActionManager.locations), 0, 0);

            GenerateNames(newGameObject, newGameObject.name);
        }

        /// <summary>
        /// Walks all descendants depth first. Each child is tested as an Entity, then a Position,
        /// then a SeatPosition, and only the first match is renamed. Recursion runs for every
        /// child, so nested entities are prefixed too.
        /// </summary>
        private void GenerateNames(GameObject newGameObject, string place)
        {
            for(int i = 0; i < newGameObject.transform.childCount; i++)
            {
                Transform child = newGameObject.transform.GetChild(i);
                if (child.Entity())
                {
                    UpdateName(child.Entity(), place);
                }
                else if(child.Position())
                {
                    child.Position().UpdateName(place);
                }
                else if(child.GetComponent<SeatPosition>())
                {
                    // Unlike the other branches, SeatPosition.UpdateName receives no place
                    // argument.
                    child.GetComponent<SeatPosition>().UpdateName();
                }
                // Check children recursively
                GenerateNames(child.gameObject, place);
            }
        }
        /// <summary>
        /// Joins the place and the existing name with a dot. For example, "Door" inside place
        /// "Home" becomes "Home.Door".
        /// </summary>
        internal void UpdateName(Entity entity, string place)
        {
            entity.name = string.Format("{0}.{1}", place, entity.name);
        }
    }
}
