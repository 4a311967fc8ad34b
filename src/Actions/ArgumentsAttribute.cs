/*
 * Declares an action constructor's argument types, which the Action base constructor reads to
 * resolve and type-check each argument.
 */
using System;

namespace Renlavex.Actions
{
  internal class ArgumentsAttribute : Attribute
  {
    private Type[] types;

    public ArgumentsAttribute(params Type[] types)
    {
      this.types = types;
    }

    public Type this[int index] { get { return types[index]; } }

    public Type[] Get()
    {
      return types;
    }
  }
}
