/*
 * Moves the camera to a named entity and waits for the move to end. OnStart records itself in the
 * static first field, subscribes Succeed to CameraControl.Subscribe and sets the camera target.
 * OnUpdate succeeds once no blend is active, or fails if a later SetCameraFocus has replaced
 * first.
 */
using System;
using System.Collections.Generic;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;

using UnityEngine;
using static Renlavex.Actions.ErrorMessages;

namespace Renlavex.Actions
{
    public class SetCameraFocus : Action
    {
        string name;
        GameObject target;
        static Action first;

        public override string Name
        {
            get
            {
                return "SetCameraFocus";
            }
        }
        public override int ArgumentCount 
        { 
            get { return 1; } 
        }

        [Arguments(typeof(Entity))]
        public SetCameraFocus(params string[] arguments) : base(arguments)
        {
            name = arguments[0];
            // The target is resolved when the action is constructed rather than when it starts, so
            // the field keeps whatever Find returned at that moment.
            target = Place.Find(arguments[0]);
        }

        protected override List<Type> ArgumentTypes
        {
            get
            {
                var types = new List<Type>();
                types.Add(typeof(Entity));
                return types;
            }
        }

        protected override void OnStart()
        {
            first = this;
            CameraControl.Subscribe += Succeed;
            CameraControl.Target = target.Entity();
        }

        protected override void OnUpdate()
        {
            if (Status == Status.Running)
            {
                if (first != this)
                    Fail(null);
                else
                {
                    if (CameraControl.ActiveBlend == null)
                        Succeed();
                }
            }
        }

        protected override void OnSucceed()
        {
            CameraControl.Subscribe -= Succeed;
            // Only success clears first. A failed or stopped instance leaves it unchanged.
            first = null;
        }

        protected override void OnFail()
        {
            CameraControl.Subscribe -= Succeed;
        }

        protected override void OnStop()
        {
            CameraControl.Subscribe -= Succeed;
            // Stopping also halts the camera transition, which success and failure do not do.
            CameraControl.StopTransition();
        }       
    }
}
