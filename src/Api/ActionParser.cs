using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Renlavex.Actions;
using Action = Renlavex.Actions.Action;

namespace Renlavex.Api
{
	/// <summary>
	/// An action parser - parses a string into an Action.
	/// </summary>
	class ActionParser
	{
		//Fields
		private Dictionary<string, Type> actionTypes = new Dictionary<string, Type>();


		/// <summary>
		/// Registers an Action by its type.
		/// </summary>
		/// <typeparam name="T">Action type</typeparam>
		internal void Register<T>() where T : Action
		{
			// Re-registering the same type is skipped; a different type whose Name is already
			// taken throws below.
			Register(typeof(T));
		}


		/// <summary>
		/// Registers an Action by its type.
		/// </summary>
		/// <param name="type">Action type</param>
		internal void Register(Type type)
		{
			//Prevent duplicate registration
			if (!actionTypes.ContainsValue(type))
			{
				//Checks to see if the same Action name exists.
				var action = FormatterServices.GetUninitializedObject(type) as Action;
				// The instance is made without running any constructor, so Name must not depend on
				// state a constructor sets.
				if (actionTypes.ContainsKey(action.Name))
				{
					throw new System.Exception("An action with the same name already exists: " + action.Name);
				}

				//Adds it to the list
				actionTypes.Add(action.Name, type);
			}
		}


		/// <summary>
		/// Parses text like Foo(a, "b, c", d). Everything before the first '(' is the method name.
		/// With no '(' the whole string becomes the method and there are no arguments.
		/// </summary>
		internal Action Parse(string actionString)
		{
			int i = 0;
			string method = "";

			List<string> arguments = new List<string>();

			try
			{
				//Get Method
				for (; i < actionString.Length; i++)
				{
					if (actionString[i] == '(')
					{
						break;
					}
					else
					{
						method += actionString[i];
					}
				}
				i++; //Skip the parenthese


				//Parse each argument
				for (; i < actionString.Length; i++)
				{
					// An unquoted argument stops one character short of ')', so the loop increment
					// lands on it here and ends the list.
					if (actionString[i].Equals(')')) break; //End of arguments

					// The slot is added before any characters are read, so an argument of only
					// whitespace still adds an entry. The filter further down drops it.
					arguments.Add(""); //Empty slot
					while (i < actionString.Length - 1 && char.IsWhiteSpace(actionString[i])) i++;

					if (actionString[i].Equals('"'))
					{	
						//Parse a string type
						i++;
						for (; i < actionString.Length; i++)
						{
							//Backslash
							if (actionString[i].Equals('\\') && i < actionString.Length - 1)
							{
								// The backslash and the character after it are both kept, so an
								// escaped quote does not end the string and escapes reach the
								// action unchanged.
								arguments[arguments.Count - 1] += actionString[i];
								i++;
							}
							//End of quote
							else if (actionString[i].Equals('"')) break;

							arguments[arguments.Count - 1] += actionString[i];
						}

						//Skip to the next comma
						while (i < actionString.Length && !actionString[i].Equals(','))
						{
							i++;
						}
					}
					else
					{
						//Parse any other type or white space chars
						while (i < actionString.Length)
						{
							//End of an argument
							if (actionString[i].Equals(',')) break;
							//End of argument list
							if (actionString[i].Equals(')')) { i--; break; }
	
							arguments[arguments.Count - 1] += actionString[i];
							i++;
						}
					}
				}
			}
			catch
			{
				// Any exception while scanning, a null string included, is reported as one parse
				// failure for the whole input.
				throw new Exception(ErrorMessages.FailedToParse(actionString));
			}


			//Trim and remove empty entries
			method = method.Trim();
			// Empty arguments are removed, not kept as blanks, so later positions shift. Foo(a, ,
			// b) and Foo("", a, b) both give [a, b].
			arguments = arguments
				.Select(z => z.Trim())
				.Where(z => z != null && z != "")
				.ToList();

			//Creates Action object
			if (actionTypes.ContainsKey(method))
			{
				// Only reached for a registered name. Lookup is exact and case-sensitive on the
				// trimmed method, and unknown names return null below.
				Action action = null;

				if (arguments.Count > 0)
				{
					// The array is wrapped so it binds as the single string[] constructor
					// parameter instead of being spread across parameters.
					action = Activator.CreateInstance(actionTypes[method], new object[] { arguments.ToArray() }) as Action;
				}
				else
				{
					// With no arguments a parameterless constructor is required. A type that only
					// takes string[] reports not enough arguments.
					if (actionTypes[method].GetConstructor(new Type[] { }) != null)
					{
						action = Activator.CreateInstance(actionTypes[method]) as Action;
					}
					else
					{
						throw new NotEnoughArgumentException(method);
					}
				}

				action.String = actionString;

				return action;
			}

			//Not an Action, but log anyway.
			return null;
		}

		// old parse function, replaced by above version;
		internal Action Parse_old(string actionString)
		{
			//Splits Method and Arguments
			string methodString = Regex.Match(actionString, @"[a-zA-Z]+(?=\()")?.Value ?? "";

			//Splits Arguments
			MatchCollection matchs = Regex.Matches(actionString, "(?<=\\()\"[^\"]+\"(?=\\))|(?<=\\()\"[^\"]+\"(?=,)|(?<=,)\\s*\"[^\"]+\"(?=,)|(?<=,)\\s*\"[^\"]+\"(?=\\))|(?<=\\()[^\"',]+(?=,)|(?<=,)[^\"',]+(?=,)|(?<=,)[^\"',]+(?=\\))|(?<=\\()[^\"',]+(?=\\))");
			string[] argumentList = new string[matchs.Count];
			for (int i = 0; i < matchs.Count; i++)
			{
				// Quotes are stripped, not parsed, so a quoted value here cannot contain a quote.
				// Unlike Parse, this does not set action.String.
				argumentList[i] = matchs[i].Value.Replace("\"", "").Trim();
			}

			//Creates Action object
			if (actionTypes.ContainsKey(methodString))
			{
				Action action = null;

				if (argumentList.Length > 0)
				{
					action = Activator.CreateInstance(actionTypes[methodString], new object[] { argumentList }) as Action;
				}
				else
				{
					if (actionTypes[methodString].GetConstructor(new Type[] { }) != null)
					{
						action = Activator.CreateInstance(actionTypes[methodString]) as Action;
					}
					else
					{
						throw new NotEnoughArgumentException(methodString);
					}
				}

				return action;
			}

			//Not an Action, but log anyway.
			return null;
		}
	}
}
