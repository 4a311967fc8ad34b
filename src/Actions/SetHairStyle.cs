/*
 * Applies a named hairstyle to a character. The constructor resolves the character and checks the
 * style name against its Customization, storing it upper-cased. OnStart parses the name to
 * HairStyles and passes it to Customization.Set.
 */
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Actions
{
    public class SetHairStyle : Renlavex.Actions.Action
    {
        public override string Name { get => "SetHairStyle"; }
        public override int ArgumentCount { get => 1; }

        /// <summary>
        /// Style used when only the character argument is given.
        /// </summary>
        private string hairStyleName = HairStyles.BALD.ToString();
        private Character character;
        private string characterName;

        [Arguments(typeof(Character), typeof(Optional<string>))]
        public SetHairStyle(params string[] args)
            : base(args)
        {
            characterName = args[0];
            character = Place.Find(Arguments[0]).Character();
            if (args.Length > 1)
            {
                if (!character.GetComponent<Customization>().HairStyleExists(args[1].ToUpper()))
                {
                    throw new ActionArgumentException(this, "Specified hairstyle does not exist", args[1]);
                }
                hairStyleName = args[1].ToUpper();
            }
        }

        protected override void OnStart()
        {
            // The parse depends on the upper-cased name matching a HairStyles member exactly.
            Set(character, (HairStyles)System.Enum.Parse(typeof(HairStyles), hairStyleName));
            Succeed();
        }

        private void Set(Character character, HairStyles hairStyle)
        {
            character.GetComponent<Customization>().Set(hairStyle);
        }
    }
}
