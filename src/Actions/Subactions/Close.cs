using Renlavex.Entities;
using UnityEngine;

namespace Renlavex.Actions
{
    /// <summary>
    ///     Subaction<br></br>
    ///     Tells the game object, specified within the line input in a .story file call this function, to change it's
    ///     animation state to closed<br></br>
    ///     In the .story file, the line should be: (subaction): close (gameObject name)
    /// </summary>
    public class Close : Subaction
    {
        private float timeOut;
        private Furniture furniture;

        public override string Name
        {
            get
            {
                return "Close";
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
        public Close(params string[] args) : base(args)
        {
        }

        protected override void OnUpdate()
        {
            // timeOut stays 0 when the furniture has no animation, so the check only applies to
            // animated closes.
            if (Status == global::Renlavex.Actions.Status.Running && timeOut > 0 && timeOut < Time.time)
            {
                Succeed();
                return;
            }
        }

        protected override void OnStart()
        {
            furniture = Place.Find(Arguments[0]).GetComponent<Furniture>();
            if (furniture.HasAnimation)
            {
                double duration = furniture.Close();
                // Close returns the animation length. Closing at Time.time 10 with a duration of
                // 1.5 succeeds after 11.5.
                timeOut = Time.time + (float)duration;
            } else
            {
                Succeed();
            }
        }

        /// <summary>
        /// Stopping undoes the close by opening again, but only for animated furniture.
        /// </summary>
        protected override void OnStop()
        {
            if (furniture && furniture.HasAnimation)
            {
                furniture.Open();
            }
        }
    }
}
