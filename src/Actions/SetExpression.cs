/*
 * Applies a named facial expression to a character's Customization and animation and succeeds at
 * once. Stopping resets the expression to NEUTRAL.
 */
using UnityEngine;

namespace Renlavex.Actions
{
  using Entities;
  using Extensions;

  public class SetExpression : Action
  {
    override public string Name { get { return "SetExpression"; } }
    protected int min { get { return 1; } }
    protected int max { get { return 10; } }
    protected int defaultValue { get { return max; } }
    public override int ArgumentCount { get { return 1; } }

    string expression;
    Customization customization;

    [Arguments(typeof(Character), typeof(Optional<string>))]
    public SetExpression(params string[] arguments) : base(arguments)
    {
      if (arguments.Length > 1)
      {
        // The name is uppercased before the enum check, so any letter case matches. With no second
        // argument, NEUTRAL is used.
        if (!System.Enum.IsDefined(typeof(Customization.Expressions), arguments[1].ToUpper()))
        {
          throw new ActionArgumentException(this, "Specified expression does not exist");
        }
        expression = arguments[1].ToUpper();
      }
      else
      {
        expression = Customization.Expressions.NEUTRAL.ToString();
      }
    }

    protected override void OnStart()
    {
      var target = Entities.Place.Find(Arguments[0]);
      customization = target.GetComponent<Customization>();

      customization.Set(expression);

      // A third argument of any value skips the animation and sets only the customization.
      if (Arguments.Length < 3)
      {
        target.Character().animation.SetExpression((Customization.Expressions)System.Enum.Parse(typeof(Customization.Expressions), expression));
      }

      Succeed();
    }

    protected override void OnStop()
    {
      // The reset happens only if OnStart resolved a Customization.
      if(customization) customization.Set(Customization.Expressions.NEUTRAL.ToString());
    }

  }

}
