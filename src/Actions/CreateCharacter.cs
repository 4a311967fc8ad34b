/*
 * Spawns a new character GameObject from a body-type prefab under a chosen name. The constructor
 * rejects a name already in use and maps the optional second argument to a prefab key. OnStart
 * instantiates that prefab, renames the copy and succeeds in the same call.
 */
using Renlavex.Entities;
using System.Collections.Generic;
using UnityEngine;

namespace Renlavex.Actions
{
    public class CreateCharacter : Action
    {
        public string name;
        private string type;

        public override string Name { get => "CreateCharacter"; }
        public override int ArgumentCount { get => 1; }

        public CreateCharacter(params string[] args)
            : base(args)
        {
            name = args[0];

            // Letter codes A to H map to prefab names. Lookups use the argument upper-cased, so
            // "b" selects the same entry as "B".
            Dictionary<string, string> types = new Dictionary<string, string>();
            types.Add("A", "Female16");
            types.Add("B", "Male16");
            types.Add("C", "Female25");
            types.Add("D", "Male25");
            types.Add("E", "Female40");
            types.Add("F", "Male40");
            types.Add("G", "Female70");
            types.Add("H", "Male70");
            

            // The Place.Find result is tested as a bool. Any object already using this name
            // rejects the action at construction, before anything is instantiated.
            if (Place.Find(args[0]))
            {
                throw new ActionArgumentException(this, "An entity with the same name already exists");
            }

            // With no second argument, code "A" is the default body type.
            type = types["A"];
            if (args.Length > 1)
            {
                if (types.ContainsKey(args[1].ToUpper()))
                {
                    type = types[args[1].ToUpper()];
                }
                else
                {
                    throw new ActionArgumentException(this, "The specified body type does not exist");
                }
            }
        }

        protected override void OnStart()
        {
            // The copy takes the requested name, so later Place.Find calls by that name reach it.
            GameObject newGameObject = Object.Instantiate(PrefabManager.Get(type)) as GameObject;
            newGameObject.name = name;
            Succeed();
        }
    }
}
