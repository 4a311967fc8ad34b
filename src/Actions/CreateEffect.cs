using UnityEngine;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
  public class CreateEffect : Action
  {
    override public string Name { get { return "CreateEffect"; } }
    override public int ArgumentCount { get { return 1; } }

    protected Entities.Entity entity;
    protected GameObject effectObject;
    private float duration = 2f;
    private Entities.Effects effect = Entities.Effects.diamond;

    /// <summary>
    /// The optional effect name is lower-cased before matching, so "Blood" selects blood. An
    /// unknown name throws. Without a name, diamond is used.
    /// </summary>
    [Arguments(typeof(Entities.Entity), typeof(Optional<string>))]
    public CreateEffect(params string[] args) : base(args)
    {
      if (Arguments.Length > 1)
      {
        if (!System.Enum.IsDefined(typeof(Entities.Effects), args[1].ToLower()))
        {
          throw new ActionArgumentException(this, "Specified effect does not exist", args[1]);
        }
        effect = (Entities.Effects)System.Enum.Parse(typeof(Entities.Effects), args[1].ToLower());
      }
    }

    protected override void OnStart()
    {
      Create(effect.ToString());
    }

    protected void Create(string effect)
    {
      // Fetch the effect
      GameObject prefab = PrefabManager.Get($"{effect}");
      // Get the target
      entity = Entities.Place.Find(Arguments[0]).Entity();
      // Get the location where the effect should be placed
      Transform effectSpawnLocation = entity.GetEffectPosition();
      // Instantiate the object
      //   This must be done first to ensuer that the correct prefab is being copied *before* messing with the
      //   values on it. Instantiatinig it at the same time uses the transform on the prefab, so it is immediately moved.
      effectObject = Object.Instantiate(prefab, effectSpawnLocation);
      // Make it easy to later identify the specific effect instantiate
      effectObject.name = $"{effect}";
      // Assume and/or force that the spawn location is just the same as the center
      //   of the entity the effect should be applied onto.
      effectObject.transform.localPosition = Vector3.zero;

      OnCreate(effectSpawnLocation);

      // A prefab without a ParticleSystem on its root throws here, which fails the action.
      var ps = effectObject.GetComponent<ParticleSystem>();
      ps.Play();

      // Succeed throws unless the action is Running, so the check lets Create be called outside
      // that state.
      if (Status == Status.Running)
      {
        Succeed();
      }
    }

    /// <summary>
    /// By default the effect is detached and stays where it spawned, then is destroyed after
    /// duration, which is 2 seconds.
    /// </summary>
    virtual protected void OnCreate(Transform effectPosition)
    {
      effectObject.transform.parent = null;
      Object.Destroy(effectObject, duration);
    }

    override protected void OnStop()
    {
      Object.Destroy(effectObject);
    }
  }
}
