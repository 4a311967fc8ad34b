/*
 * Changes a character's outfit to a named Outfits value. The constructor resolves the character
 * and checks the optional outfit name against the character's Customization. OnStart parses the
 * stored name to the enum and applies it.
 */
using UnityEngine;
using Renlavex.Entities;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
    public class SetClothing : Renlavex.Actions.Action
    {
        public string name;
        /// <summary>
        /// Outfit used when only the character argument is given.
        /// </summary>
        public string outfit = Outfits.NAKED.ToString();
        private Character character;

        public override string Name { get => "SetClothing"; }
        public override int ArgumentCount { get => 1; }

        [Arguments(typeof(Character), typeof(Optional<string>))]
        public SetClothing(params string[] args)
            : base(args)
        {
            character = Place.Find(args[0]).Character();
            if (args.Length > 1)
            {
                if (!character.GetComponent<Customization>().OutfitExists(args[1].ToUpper()))
                {
                    throw new ActionArgumentException(this, "Specified outfit does not exist", args[1]);
                }
                // Stored upper-cased so that Enum.Parse in OnStart, which is case-sensitive by
                // default, can match the enum member names.
                outfit = args[1].ToUpper();
            }
        }

        protected override void OnStart()
        {
            character.GetComponent<Customization>().Set(
                    (Outfits)System.Enum.Parse(typeof(Outfits), outfit));
            Succeed();
        }
    }
}
