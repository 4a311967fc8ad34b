/*
 * Removes effect objects from under an entity's effect position. It removes the one named by an
 * optional second argument, or all of them when no name is given, and succeeds or fails depending
 * on whether anything matched.
 */
using UnityEngine;
using Renlavex.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Renlavex.Actions
{
  public class DisableEffect : Action
  {
    override public string Name { get { return "DisableEffect"; } }
    override public int ArgumentCount { get { return 1; } }
    private string effect;
    private List<GameObject> effects = new List<GameObject>();
    private List<Entities.Entity> parents = new List<Entities.Entity>();

    [Arguments(typeof(Entities.Entity))]
    public DisableEffect(params string[] args) : base(args)
    {
      // Only the entity type is declared, so the effect name is not validated. It matches the
      // object name that CreateEffect gives each instance.
      if (Arguments.Length > 1)
      {
        effect = Arguments[1];
      }
    }

    protected override void OnStart()
    {
      var entity = Entities.Place.Find(Arguments[0]).Entity();
      var removed = Remove(entity, effect);

      if(removed)
        Succeed();
      else
        Fail("Specified effect is not enabled on the target");
    }

    private bool Remove(Entities.Entity entity, string effect)
    {
      var effectPosition = entity.GetEffectPosition();

      var children = effectPosition.Children().ToList();
      for (int i = 0; i < children.Count; i++)
      {
        // With no name, every child is destroyed and true is returned. With a name, only the first
        // match is destroyed.
        if (effect == null || children[i].name.Equals(effect))
        {
          effects.Add(children[i].gameObject);
          Object.Destroy(children[i].gameObject);

          if (effect != null) 
            return true;
        }
      }

      return (effect == null);
    }

    override protected void OnStop()
    {
    }
  }
}
