using Renlavex.Controls;
using Renlavex.Extensions;
using Renlavex.UI;
using UnityEngine;

namespace Renlavex.Actions
{

  public class PlaySound : Action
  {
    public override string Name { get { return "PlaySound"; } }
    public override int ArgumentCount { get { return 1; } }

    private bool repeat;

    private GameObject entity;

    public PlaySound(params string[] args) : base(args)
    {
      if (!UIManager.uiManager.sfx.Contains(args[0]))
        throw new ActionArgumentException(this, "The specified sound effect does not exist", args[0]);

      // With three arguments the second is the target and the third the repeat flag; a literal
      // "null" leaves no target.
      if (args.Length > 2)
      {
        if (args[2].ToLower() == "true") repeat = true;
        // Check if argument is defined entity.
        if (args[1] != "null")
        {
          // Get the entity..
          entity = Entities.Place.Find(args[1]);

          // Check that the player did not refer to a non-existing target.
          if (!entity) throw new ActionArgumentException(this, "The specified target does not exist", args[1]);
        }
      }
      else if (args.Length > 1)
      {
        // With two arguments the second is either a repeat flag or a target name.
        if (args[1].ToLower() == "true") repeat = true;
        else if (args[1].ToLower() != "false" && args[1] != "null")
        {
          // Get the entity..
          entity = Entities.Place.Find(args[1]);

          // Check that the player did not refer to a non-existing target.
          if (!entity) throw new ActionArgumentException(this, "The specified target does not exist", args[1]);
        }
      }
    }

    /// <summary>
    /// Plays on the target's Sound component when it has one, otherwise on the camera's.
    /// </summary>
    protected override void OnStart()
    {

      var effect = UIManager.uiManager.sfx.Get(Arguments[0]);

      // Check if we are targeting an entity
      if (Arguments.Length > 1 && entity && entity.GetComponent<Entities.Sound>())
      {
        // Play the sound
        Entities.Place.Find(Arguments[1]).GetComponent<Entities.Sound>().Play(effect, repeat);
      }
      else
      {
        //play on the default sound compontnent.
        CameraControl.Sound.Play(effect, repeat);
      }
      Succeed();
    }

  }
}
