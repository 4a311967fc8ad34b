/*
 * Switches the camera among track, follow and focus modes and waits until the change settles. It
 * follows the same pattern as SetCameraFocus: the newest started instance owns the change, and
 * older running ones fail on their next update. Success comes from either the
 * CameraControl.Subscribe callback or the absence of an active blend. Each class has its own
 * static first, so a mode change does not displace a focus change.
 */
using System;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;

using UnityEngine;
using static Renlavex.Actions.ErrorMessages;

namespace Renlavex.Actions
{
    [Serializable]
    public class SetCameraMode : Action
    {
        string target;
        static Action first;

        public override string Name
        {
            get
            {
                return "SetCameraMode";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 1;
            }
        }

        public SetCameraMode(params string[] arguments) : base(arguments)
        {
            // Lowercasing makes the check case-insensitive. "Track" becomes "track" and is
            // accepted, while "orbit" throws cameraModeNotExisting at construction.
            target = arguments[0].ToLower();
            if (target != "track" && target != "follow" && target != "focus")
                throw new ActionArgumentException(this, ErrorMessages.cameraModeNotExisting);
        }

        protected override void OnStart()
        {
            // Succeed is subscribed before Mode is set, so a callback raised during the assignment
            // would still reach it.
            first = this;
            CameraControl.Subscribe += Succeed;
            if(target == "track")
            {
                CameraControl.Mode = CameraControl.CameraMode.Track;
                return;
            }
            if(target == "follow")
            {
                CameraControl.Mode = CameraControl.CameraMode.Follow;
                return;
            }
            if(target == "focus")
            {
                CameraControl.Mode = CameraControl.CameraMode.Focus;
            }
        }
        
        protected override void OnUpdate()
        {
            if (Status == Status.Running)
            {
                // A SetCameraMode started later has overwritten first, so this one gives up with a
                // null message.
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
            first = null;
        }

        protected override void OnFail()
        {
            CameraControl.Subscribe -= Succeed;
        }

        protected override void OnStop()
        {
            CameraControl.Subscribe -= Succeed;
            CameraControl.StopTransition();
        }      
    }
}
