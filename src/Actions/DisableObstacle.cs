/*
 * Turns off a character's nav-mesh obstacle while the action is alive. OnStart disables it and
 * succeeds at once, and OnStop enables it again through the character cached in the field.
 */
using System;
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;
using Renlavex.Subactions;

namespace Renlavex.Actions
{
    [Serializable]
    public class DisableObstacle : Action
    {

        Character character;

        public override string Name
        {
            get
            {
                return "DisableObstacle";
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
        public DisableObstacle(params string[] arguments) : base(arguments)
        {
        }

        protected override void OnStart()
        {
            // The null-conditional lets a missing name, or an object with no Character, leave the
            // field null. The action then still succeeds, and OnStop does nothing.
            character = Place.Find(Arguments[0])?.Character();
            if (character)
            {
                character.controls.DisableNavMeshObstacle();
            }
            Succeed();
        }

        protected override void OnStop()
        {
            if (character)
            {
                character.controls.EnableNavMeshObstacle();
            }
        }
    }
}
