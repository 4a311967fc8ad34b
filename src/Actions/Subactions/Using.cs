/*
 * Runs a sequence only while holding locks on a set of named objects, and mirrors the sequence's
 * result. On each update while the sequence is still ready, OnUpdate asks Locks for all the names.
 * Once the locks are granted it starts the sequence with the shared root and then forwards updates
 * and results. Locks are released on success, failure and stop, and stopping also stops the
 * sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renlavex.Actions
{
    public class Using : Subaction, Subactions.IUsing
    {
        private Action sequence;
        private List<string> objectsToLock;

        public override string Name
        {
            get
            {
                return "Using";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 1;
            }
        }

        public Using(Action sequence, params string[] objectsToLock) : base(sequence.ToString())
        {
            // Null names are dropped here, so Locks never receives them; an empty list is passed
            // on as is.
            this.objectsToLock = objectsToLock.Where(z => z != null).ToList();
            this.sequence = sequence;
        }

        protected override void OnUpdate()
        {
            if (Status == global::Renlavex.Actions.Status.Running)
            {
                switch (sequence.Status)
                {
                    case global::Renlavex.Actions.Status.Ready:
                        // Lock returns a nullable bool: null fails the action, false leaves the
                        // sequence in Ready so the request is tried again next update, and true
                        // starts the sequence.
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
            // A sequence that has already succeeded is stopped as well, not only a running one.
            if (sequence.Status == global::Renlavex.Actions.Status.Running || sequence.Status == global::Renlavex.Actions.Status.Succeeded)
                sequence.Stop();
        }

        protected override void OnFail()
        {
            Locks.Unlock(this, objectsToLock);
        }

        protected override void OnSucceed()
        {
            Locks.Unlock(this, objectsToLock);
        }
    }
}
