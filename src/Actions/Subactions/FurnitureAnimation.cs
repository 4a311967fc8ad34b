/*
 * Opens or closes a piece of furniture and succeeds when its animation reports back. The
 * constructor stores the requested Animation as text in the second argument. OnStart compares
 * against that text, and OnStop plays the opposite animation to undo it.
 */
using Renlavex.Entities;
using UnityEngine;

namespace Renlavex.Actions
{
    public class FurnitureAnimation : Subaction
    {
        public enum Animation
        {
            Open,
            Close
        }

        private Furniture furniture;

        public override string Name
        {
            get
            {
                return "FurnitureAnimation";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 1;
            }
        }

        [Arguments(typeof(Furniture))]
        public FurnitureAnimation(string name, Animation animationType = Animation.Open) : base(name,
            animationType.ToString())
        {
        }

        protected override void OnStart()
        {
            furniture = Place.Find(Arguments[0]).GetComponent<Furniture>();

            if (furniture.HasAnimation)
            {
                // Any value other than the text Open is treated as a close request.
                if (Arguments[1] == Animation.Open.ToString())
                {
                    // Succeed is passed as the completion callback, so the action stays running
                    // until the furniture calls it.
                    furniture.Open(Succeed);
                }
                else
                {
                    furniture.Close(Succeed);
                }
            }
            else
            {
                // Furniture without an animation succeeds at once.
                Succeed();
            }
        }

        protected override void OnStop()
        {
            // Reverses the requested animation: an Open run closes the furniture and a Close run
            // opens it.
            if (furniture)
            {
                if (Arguments[1] == Animation.Open.ToString())
                {
                    furniture.Close();
                }
                else
                {
                    furniture.Open();
                }
            }
        }
    }
}
