/*
 * Works like Using, holding locks on named objects while a sequence runs, but adds a check in
 * OnStart that every named character is in the same place. Names that do not resolve to a
 * character are ignored by that check. A mismatch fails the action before any lock is requested;
 * otherwise OnUpdate requests the locks, starts and drives the sequence, and the locks are
 * released on success, failure or stop.
 */
using System.Collections.Generic;
using System.Linq;
using Renlavex.Extensions;
using Renlavex.Entities;

namespace Renlavex.Actions
{
    public class UsingLocal : Subaction, Subactions.IUsing
    {
        private Action sequence;
        private List<string> objectsToLock;

        public override string Name
        {
            get
            {
                return "UsingLocal";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 1;
            }
        }

        public UsingLocal(Action sequence, params string[] objectsToLock) : base(sequence.ToString())
        {
            // Null names are removed, so both the place check and Locks see only real names.
            this.objectsToLock = objectsToLock.Where(z => z != null).ToList();
            this.sequence = sequence;
        }

        protected override void OnStart()
        {
            // Holds the place of the first character found; every later character must match it.
            Place where = null;

            foreach (var str in objectsToLock)
            {
                var _character = Place.Find(str)?.Character();

                if (_character != null)
                {
                    // Example: with A and B in the kitchen and C in the hall, where becomes the
                    // kitchen after A, and C fails the action.
                    if (where != null && where != _character.CurrentPlace)
                    {
                        Fail();
                        return;
                    }
                    where = _character.CurrentPlace;
                }
            }
        }

        protected override void OnUpdate()
        {
            if (Status == global::Renlavex.Actions.Status.Running)
            {
                switch (sequence.Status)
                {
                    case global::Renlavex.Actions.Status.Ready:
                        // Null from Lock fails the action, false keeps waiting and tries again on
                        // the next update, and true starts the sequence with the shared root.
                        var result = Locks.Lock(this, root, objectsToLock);

                        if (result is null)
                        {
                            Fail();
                            return;
                        }
                        else if ((bool)result)
                        {
                            sequence.root = root;
                            sequence.Start();
                        }

                        break;
                    case global::Renlavex.Actions.Status.Running:
                        sequence.Update();
                        break;
                    case global::Renlavex.Actions.Status.Succeeded:
                        Succeed();
                        break;
                    case global::Renlavex.Actions.Status.Failed:
                        Fail(sequence.StatusMessage);
                        break;
                }
            }
        }

        protected override void OnStop()
        {
            Locks.Unlock(this, objectsToLock);
            // Stops a sequence that is running or has already succeeded.
            if (sequence.Status == global::Renlavex.Actions.Status.Running || sequence.Status == global::Renlavex.Actions.Status.Succeeded)
                sequence.Stop();
        }

        protected override void OnFail()
        {
            // Failure releases the locks too, as success and stop do.
            Locks.Unlock(this, objectsToLock);
        }

        protected override void OnSucceed()
        {
            Locks.Unlock(this, objectsToLock);
        }
    }
}
