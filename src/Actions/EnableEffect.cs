/*
 * Creates a looping effect that stays parented under the entity's effect position until it is
 * removed. CreateEffect, by contrast, detaches its instance and destroys it after a delay.
 */
using UnityEngine;

namespace Renlavex.Actions
{
  using Entities;

  public class EnableEffect : CreateEffect
  {
    override public string Name { get { return "EnableEffect"; } }
    override public int ArgumentCount { get { return 1; } }

    [Arguments(typeof(Entities.Entity), typeof(Optional<string>))]
    public EnableEffect(params string[] args) : base(args)
    {

    }

    override protected void OnCreate(Transform effectPosition)
    {
      foreach (var ps in effectObject.GetComponentsInChildren<ParticleSystem>())
      {
        var main = ps.main;
        main.loop = true;
      }
    }
  }
}
