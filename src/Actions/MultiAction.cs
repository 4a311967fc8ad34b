using Renlavex.Entities;
using Renlavex.Extensions;
using System.Collections.Generic;
using UnityEngine;

namespace Renlavex.Actions
{
    /// <summary>
    /// Runs the steps from GetActions in order, one status check per update; a failed step stops
    /// the earlier ones in reverse and fails this action with its message.
    /// </summary>
    public abstract class MultiAction : Action
    {
        private List<Action> actions = null;
        private int currentActionIndex = 0;

        public MultiAction(params string[] arguments) : base(arguments)
        {
            
        }

        /// <summary>
        /// A name not found fails the action and returns only the objects gathered so far.
        /// </summary>
        public virtual List<GameObject> GetObjectsToLock()
        {
            List<GameObject> gameObjects = new List<GameObject>();
            foreach (string name in Arguments)
            {
                GameObject go = Place.Find(name);

                if (!go)
                {
                    Fail();
                    break;
                }

                if (go.Character() || go.Item() || go.Furniture())
                {
                    gameObjects.Add(go);
                } 
            }
            return gameObjects;
        }

        protected sealed override void OnStart()
        {

        }

        protected sealed override void OnUpdate()
        {
            // Steps are built on the first update, not in the constructor; argument errors are
            // re-thrown with this action as their source.
            if (this.actions == null)
            {
                try { this.actions = this.GetActions(); }
                catch (ActionArgumentException e) { throw new ActionArgumentException(this, e.Message); }
            }
            if (this.actions == null)
            {
                Fail();
                return;
            }
            if (this.Status == Status.Running)
            {
                RunActions();
            }
        }

        private void RunActions()
        {
            // An empty list succeeds at once.
            if (this.currentActionIndex >= this.actions.Count)
            {
                Succeed();
                return;
            }

            Action a = this.actions[this.currentActionIndex];

            switch (a.Status)
            {
                case Status.Ready:
                    Debug.Log("<color=blue>STARTED</color><color=purple>SUB</color> " + a);
                    // Sub-steps share this action's root for lock checks.
                    a.root = root;
                    a.Start();
                    break;
                case Status.Running:
                    a.Update();
                    break;
                case Status.Succeeded:
                    Debug.Log("<color=green>SUCCEEDED</color><color=purple>SUB</color> " + a);
                    // The next step starts on the following update.
                    this.currentActionIndex++;
                    break;
                case Status.Failed:
                   Debug.Log("<color=red>FAILED</color><color=purple>SUB</color> " + a);
                   for (int i = this.currentActionIndex - 1; i >= 0; --i)
                   {
                       this.actions[i].Stop();
                   }
                   Fail(a.StatusMessage);
                   break;
            }
        }

        protected override void OnStop()
        {
            if (this.actions != null && this.currentActionIndex < this.actions.Count && this.actions[this.currentActionIndex].Status == Status.Running)
                this.actions[this.currentActionIndex].Stop();
            for (int i = this.currentActionIndex - 1; i >= 0; --i)
            {
                this.actions[i].Stop();
            }
        }

        protected abstract List<Action> GetActions();
    }
}
