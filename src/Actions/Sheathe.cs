/*
 * Plays a character's sheathe animation, banishing the item when the animation finishes and
 * succeeding when it fully exits. Stopping puts the item back in the right hand.
 */
using UnityEngine;
using UnityEngine.AI;
using Renlavex.Controls;
using Renlavex.Api;

namespace Renlavex.Actions
{
  using Entities;
  using Extensions;

  public class Sheathe : Action
  {
    override public string Name { get { return "Sheathe"; } }
    override public int ArgumentCount { get { return 2; } }
    private GameObject item;
    private Character character;

    [Arguments(typeof(Character), typeof(Item))]
    public Sheathe(params string[] args) : base(args)
    {
    }

    protected override void OnStart()
    {
      character = Entities.Place.Find(Arguments[0]).Character();
      item = Entities.Place.Find(Arguments[1]);
      character.Animate(Entities.Character.Animations.Sheathe, (exitEvent) =>
      {
        // Both checks require Running, so callbacks that arrive after a stop or failure neither
        // banish the item nor call Succeed, which would throw.
        if (Status == Actions.Status.Running && exitEvent == CharacterAnimation.AnimationExitEvent.OnFinished)
          item.Banish();
        if (Status == Actions.Status.Running && exitEvent == CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished)
          Succeed();
      }, true);
    }

    protected override void OnStop()
    {
      if (character != null && item != null)
      {
        character.HoldRight(item);
      }
    }
  }
}
