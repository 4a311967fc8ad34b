/*
 * Sets the camera blend duration from an optional first argument and succeeds at once. Stopping
 * restores the default of 0.75.
 */
using Renlavex.Controls;

namespace Renlavex.Actions
{
  using Extensions;
  using UnityEngine;

  public class SetCameraBlend : Action
  {
    override public string Name { get { return "SetCameraBlend"; } }
    override public int ArgumentCount { get { return 0; } }
    private float duration = 0.75f;

    public SetCameraBlend(params string[] args) : base(args)
    {
      // TryParse leaves 0 on failure, so the default has to be assigned again.
      if (args.Length > 0 && !float.TryParse(args[0], out duration))
        duration = 0.75f;
    }

    protected override void OnStart(){
      CameraControl.SetBlend(duration);
      Succeed();
    }

    protected override void OnStop(){
      CameraControl.SetBlend(0.75f);
    }

  }

}
