/*
 * Shows a furniture target and succeeds immediately. Stopping hides it again, mirroring
 * HideFurniture.
 */
using UnityEngine;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
  using Entities;
  using System;
  using System.Collections.Generic;

  public class ShowFurniture : Action
  {
    override public string Name { get { return "ShowFurniture"; } }
    override public int ArgumentCount { get { return 1; } }

    [Arguments(typeof(Furniture))]
    public ShowFurniture(params string[] args) : base(args) { }

    private Furniture furniture;
    /// <summary>
    /// Lists Furniture, the same single type the Arguments attribute declares for the base
    /// constructor's check.
    /// </summary>
    protected override List<Type> ArgumentTypes { get { var list = new List<Type>(); list.Add(typeof(Furniture)); return list; } }

    protected override void OnStart()
    {
      furniture = Entities.Place.Find(Arguments[0]).Furniture();
      furniture.Show();
      Succeed();
    }

    protected override void OnStop()
    {
      if (furniture) furniture.Hide();
    }
  }
}
