/*
 * Spawns a particle effect on a character and succeeds at once. Arguments[0] names the character
 * and Arguments[1] names the prefab fetched from PrefabManager.
 */
using UnityEngine;
using Renlavex.Entities;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
    public class Particle : Subaction
    {
        private string particleName;
        private GameObject target;

        public override string Name
        {
            get
            {
                return "Particle";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 1;
            }
        }

        [Arguments(typeof(Character))]
        public Particle(params string[] arguments) : base(arguments)
        {
        }

        protected override void OnStart()
        {
            particleName = Arguments[1];
            target = Place.Find(Arguments[0]);
            // The instance is parented to the character's EffectPosition so it follows the
            // character, and the 4 second delay on Destroy removes it with no further work from
            // this action.
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(PrefabManager.Get(particleName),
                target.Character().EffectPosition), 4);
            Succeed();
        }
    }
}
