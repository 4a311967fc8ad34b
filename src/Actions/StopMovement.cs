/*
 * Enables the nav mesh obstacle on a character named by the first argument. The action succeeds
 * whether or not a character was found.
 */
using UnityEngine;
using UnityEngine.AI;
using Renlavex.Api;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
  using Entities;
  using System;

  [System.Serializable]
  public class StopMovement : Action
  {
    public override string Name { get { return "StopMovement"; } }
    public override int ArgumentCount { get { return 1; } }

    private Character character;

    /// <summary>
    /// No Arguments attribute is declared, so the base constructor does not look the name up.
    /// </summary>
    public StopMovement(params string[] arguments) : base(arguments) { }

    protected override void OnStart()
    {
      character = Entities.Place.Find(Arguments[0])?.Character();
      if(character)
        character.controls.EnableNavMeshObstacle();
      Succeed();
    }
  }
}
