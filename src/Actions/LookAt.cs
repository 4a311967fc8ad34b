/*
 * Points a character's look IK at an optional target and succeeds at once. Without a target the IK
 * receives null, and failing or stopping also clears it.
 */
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Actions
{
  using Entities;

  public class LookAt : Action
  {
    override public string Name { get { return "LookAt"; } }
    override public int ArgumentCount { get { return 1; } }

    Character character;
    GameObject target;

    [Arguments(typeof(Character), typeof(Optional<IPosition>))]
    public LookAt(params string[] args) : base(args)
    {
      // If both arguments name the same object the action is rejected, so a character cannot look
      // at itself.
      if (args.Length > 1 && args[0] == args[1]) throw new ActionArgumentException(this, $"Target must not be the same entity");
    }

    protected override void OnStart()
    {
      character = Entities.Place.Find(Arguments[0]).Character();
      if (Arguments.Length > 1) target = Entities.Place.Find(Arguments[1]);
      character.IK.LookAt(Target(target));
      Succeed();
    }

    /// <summary>
    /// Chooses the look point in this order: a character's LookPosition, an entity's LookPosition,
    /// the matching position on a parent Surface, and otherwise the object's own transform. No
    /// object gives null.
    /// </summary>
    private Transform Target(GameObject target)
    {
      Entity entity = null;
      Character character = null;
      if (target)
      {
        if ((character = target.Character()))
          return character.LookPosition;
        if ((entity = target.Entity()))
          return entity.LookPosition;
        if (target.GetComponentInParent<Surface>())
          return target.GetComponentInParent<Surface>().GetPosition(target.transform).transform;
        return target.transform;
      }
      return null;
    }

    protected override void OnFail()
    {
      if(this.character != null)
      this.character.IK.LookAt(null);
    }

    protected override void OnStop()
    {
      if(this.character != null)
      this.character.IK.LookAt(null);
    }
  }
}
