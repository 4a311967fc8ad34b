/*
 * Base for scripted actions that are built from string arguments and driven through a status
 * lifecycle. The constructor checks the argument count. It then reads the Arguments attribute on
 * the subclass constructor and resolves each typed argument by name with Place.Find, throwing
 * ActionArgumentException when a target is missing or has the wrong type. A caller calls Start
 * once, Update each frame while running, and may call Stop. Subclasses end a run with Succeed or
 * Fail and react through the On* hooks, each of which runs only after the new Status is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
  using Entities;

  public abstract class Action
  {
    /// <summary>
    /// Raw arguments as given. ToString uses them, and subclasses use them to look their targets up
    /// again when they start.
    /// </summary>
    protected readonly string[] Arguments;
    /// <summary>
    /// Set to this by default. ActionArgumentException and the lock checks in subclasses use this
    /// root rather than the action itself.
    /// </summary>
    public Action root;
    public abstract string Name { get; }
    public abstract int ArgumentCount { get; }

    public string StatusMessage { get; private set; }
    public Status Status { get; private set; }
    public string String { get; set; }
    protected virtual List<Type> ArgumentTypes { get; }

    public Action(params string[] arguments)
    {
      root = this;
      Arguments = arguments;
      // Extra arguments are allowed. Only too few throw, since ArgumentCount counts just the
      // required ones.
      if (ArgumentCount > arguments.Length)
        throw new ActionArgumentException(this, $"{this} must have {ArgumentCount} arguments.");

      // Reflection on the runtime subclass reads only its first constructor's first attribute, so
      // a subclass with no Arguments attribute skips this validation.
      var constructor = GetType().GetConstructors().FirstOrDefault();
      var attribute = (ArgumentsAttribute)constructor?.GetCustomAttributes(true).FirstOrDefault();
      var types = attribute?.Get();
      if (types != null)
      {
        for (int i = 0; i < types.Length; i++)
        {
          // Required types are always checked. An optional type is checked only when its argument
          // was supplied.
          if (!typeof(IOptional).IsAssignableFrom(types[i]) || arguments.Length > i)
          {
            GameObject obj = CheckNull(arguments[i], types[i]);
            // CheckNull returns no object for strings and absent optionals, so type checks run
            // only on a found object.
            if (obj) CheckType(arguments[i], types[i], obj);
          }
        }
      }
    }

    private void CheckType(string arg, Type type, GameObject obj)
    {
      // Optional<T> is checked as its inner T.
      if (typeof(IOptional).IsAssignableFrom(type))
        type = type.GetGenericArguments()[0];

      if (type.Equals(typeof(IPosition)) && obj.GetComponent<IPosition>() == null)
        throw new ActionArgumentException(this, "The specified target is not a valid position", arg);
      if (type.Equals(typeof(Entity)) && !obj.Entity())
        throw new ActionArgumentException(this, "Specified argument must be an entity", arg);
      if (type.Equals(typeof(Character)) && !obj.Character())
        throw new ActionArgumentException(this, "Specified argument must be a character", arg);
      if (type.Equals(typeof(Furniture)) && !obj.Furniture())
        throw new ActionArgumentException(this, "Specified argument must be of type furniture", arg);
      if (type.Equals(typeof(Item)) && !obj.Item())
        throw new ActionArgumentException(this, "Specified argument must be an item", arg);
      if (type.Equals(typeof(Portal)) && !obj.GetComponent<Portal>())
        throw new ActionArgumentException(this, "Specified target must be an exit", arg);
    }

    private GameObject CheckNull(string arg, Type type)
    {
      if (typeof(IOptional).IsAssignableFrom(type))
      {
        // An optional argument given as the text null, left null, or wrapping a string is accepted
        // without any lookup.
        if (arg == "null" || arg == null || type.GetGenericArguments()[0] == typeof(string))
          return null;
      }

      if (type.Equals(typeof(string)))
      {
        if (arg == null)
          throw new ActionArgumentException(this, "Specified string must not be null");
        return null;
      }

      GameObject obj = Place.Find(arg);
      if (!obj)
      {
        // Example: a missing Optional<IPosition> is reported with the name iposition.
        string typeName = typeof(IOptional).IsAssignableFrom(type) ? type.GetGenericArguments()[0].Name : type.Name;
        throw new ActionArgumentException(this, ErrorMessages.ArgumentNull(typeName.ToLower()), arg);
      }
      return obj;
    }

    virtual protected void OnCheck()
    {
    }

    protected void Error(string msg)
    {
    }

    public override string ToString()
    {
      // An assigned String replaces the generated text.
      if (String != null) return String;

      string result = Name + "(";
      if (Arguments != null)
      {
        for (int i = 0; i < Arguments.Length; i++)
        {
          if (i != 0) result += ", ";
          // Example: Name LookAt with arguments Bob and red chair gives LookAt(Bob, "red chair").
          if (Arguments[i] != null && Arguments[i].Contains(" "))
            result += string.Format("\"{0}\"", Arguments[i]);
          else
            result += Arguments[i];
        }
      }
      return result + ")";
    }

    internal void Start()
    {
      // Start is valid only once, from the default status. Because the status is already Running,
      // Succeed may be called inside OnStart.
      if (Status == default(Status))
      {
        Status = Status.Running;
        OnStart();
        return;
      }
      throw new StatusException($"The status for action \"{ToString()}\" has already been set to {Status} and cannot be changed to {Status.Running}.");
    }

    internal void Stop()
    {
      // Stop also applies to a succeeded action and turns it Failed, so OnStop can undo what the
      // action did.
      if (Status == Status.Running || Status == Status.Succeeded)
      {
        StatusMessage = "Action was stopped";
        Status = Status.Failed;
        OnStop();
        return;
      }
      throw new StatusException($"The status for action \"{ToString()}\" has already been set to {Status} and cannot be changed to {Status.Failed}.");
    }

    /// <summary>
    /// Succeed and Fail are accepted only while Running. Any second ending throws StatusException.
    /// </summary>
    protected void Succeed()
    {
      if (Status == Status.Running)
      {
        Status = Status.Succeeded;
        OnSucceed();
        return;
      }
      throw new StatusException($"The status for action \"{ToString()}\" has already been set to {Status} and cannot be changed to {Status.Succeeded}.");
    }

    protected void Fail(string msg = null)
    {
      if (Status == Status.Running)
      {
        StatusMessage = msg;
        Status = Status.Failed;
        OnFail();
        return;
      }
      throw new StatusException($"The status for action \"{ToString()}\" has already been set to {Status} and cannot be changed to {Status.Failed}.");
    }

    internal void Update()
    {
      // Once the run has ended, OnUpdate is no longer called.
      if (Status == Status.Running)
        OnUpdate();
    }

    virtual protected void OnStart() { }
    virtual protected void OnSucceed() { }
    virtual protected void OnFail() { }
    virtual protected void OnStop() { }
    virtual protected void OnUpdate() { }
  }
}
