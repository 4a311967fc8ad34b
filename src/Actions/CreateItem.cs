/*
 * Instantiates an item prefab under a new name and banishes the copy. The constructor rejects
 * names already in use and resolves the prefab up front. OnStart then only copies, banishes and
 * renames it before succeeding.
 */
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Actions
{
    public class CreateItem : Action
    {
        private string name;
        private string prefab;
        private GameObject prefabObj;

        public override string Name { get => "CreateItem"; }
        public override int ArgumentCount { get => 2; }

        public CreateItem(params string[] args)
            : base(args)
        {
            name = args[0];
            prefab = args[1];

            if (Place.Find(args[0]))
            {
                throw new ActionArgumentException(this, "An entity with the same name already exists");
            }

            prefabObj = null;
            // Assigns and tests in one expression. A missing prefab makes the condition true, and
            // the action throws with the unknown type name.
            if (!(prefabObj = PrefabManager.Get(prefab)))
            {
                throw new ActionArgumentException(this, "Specified item type does not exist", args[1]);
            }
        }
        protected override void OnStart()
        {
            // prefabObj was resolved in the constructor, so no lookup happens at start time.
            Create(prefabObj);
            Succeed();
        }

        private void Create(GameObject prefabObj)
        {
            GameObject newGameObject = Object.Instantiate(prefabObj) as GameObject;
            newGameObject.Banish();
            newGameObject.name = name;
        }
    }
}
