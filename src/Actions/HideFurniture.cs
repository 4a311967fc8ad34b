/*
 * Hides a furniture target and succeeds immediately. Stopping the action shows the furniture again
 * if it was resolved.
 */
using UnityEngine;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
  public class HideFurniture : Action
  {
    override public string Name { get { return "HideFurniture"; } }
    override public int ArgumentCount { get { return 1; } }

    [Arguments(typeof(Furniture))]
    public HideFurniture(params string[] args) : base(args) { }

    private Furniture furniture;

    override protected void OnStart()
    {
      // The target is looked up again at start, using the name stored in the arguments.
      furniture = Entities.Place.Find(Arguments[0]).Furniture();
      furniture.Hide();
      Succeed();
    }

    override protected void OnStop()
    {
      if (furniture) furniture.Show();
    }
  }
}
