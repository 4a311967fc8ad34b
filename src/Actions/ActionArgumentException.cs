/*
 * Argument error for an action. The argument is appended as "message: argument", and the error is
 * recorded against the action's root.
 */
namespace Renlavex.Actions
{
  public class ActionArgumentException : System.Exception
  {
    public Action action;

    public ActionArgumentException(Action action, string msg, string arg = null)
      : base(arg == null ? msg : string.Format("{0}: {1}", msg, arg))
    {
      this.action = action.root;
    }
  }
}
