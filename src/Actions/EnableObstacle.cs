/*
 * Turns on a character's nav-mesh obstacle while the action lives and reverses it on stop. OnStart
 * enables it and succeeds at once, and OnStop disables it through the cached character.
 */
using System;
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;
using Renlavex.Subactions;

namespace Renlavex.Actions
{
    [Serializable]
    public class EnableObstacle : Action
    {
        Character character;

        public override string Name
        {
            get
            {
                return "EnableObstacle";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 1;
            }
        }

        [Arguments(typeof(Entity))]
        public EnableObstacle(params string[] arguments) : base(arguments)
        {
        }

        protected override void OnStart()
        {
            // A name that resolves to nothing, or to an object with no Character, leaves the field
            // null. The action still succeeds, and OnStop skips the call.
            character = Place.Find(Arguments[0])?.Character();
            if (character)
            {
                character.controls.EnableNavMeshObstacle();
            }
            Succeed();
        }

        protected override void OnStop()
        {
            if (character)
            {
                character.controls.DisableNavMeshObstacle();
            }
        }
    }
}
