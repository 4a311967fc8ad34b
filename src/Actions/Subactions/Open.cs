using Renlavex.Entities;
using UnityEngine;

namespace Renlavex.Actions
{
    /// <summary>
    /// Subaction. <br></br>
    /// Performs the equivalent of opening a furniture item, specified in the action. <br></br>
    /// Will call the method open for the furniture class and by default, will succeed after calling that method. <br></br>
    /// Within a .story, please call like this: (subaction): open (object name)
    /// </summary>
    public class Open : Subaction
    {
        private Furniture furniture;
        private float timeOut;

        public override string Name
        {
            get
            {
                return "Open";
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
        public Open(params string[] arguments) : base(arguments)
        {
        }

        protected override void OnStart()
        {
            furniture = Place.Find(Arguments[0]).GetComponent<Furniture>();

            // Two things can complete an animated open: the callback passed to Open and the
            // duration check in OnUpdate.
            if (furniture.HasAnimation)
            {
                double duration = furniture.Open(Succeed);
                // Opening at Time.time 20 with a duration of 2 succeeds by 22 at the latest.
                timeOut = Time.time + (float)duration;
            }
            else
            {
                Succeed();
            }
        }

        protected override void OnUpdate()
        {
            // timeOut stays 0 for furniture without animation, so this check is skipped.
            if (Status == global::Renlavex.Actions.Status.Running && timeOut > 0 && timeOut < Time.time)
            {
                Succeed();
                return;
            }
        }

        protected override void OnStop()
        {
            // Stopping undoes the open by closing again, but only for animated furniture.
            if (furniture && furniture.HasAnimation)
            {
                furniture.Close();
            }
        }
    }
}
