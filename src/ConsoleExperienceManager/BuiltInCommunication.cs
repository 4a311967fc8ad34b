/*
 * Simulates the story side of a line-based protocol for local testing: commands go to standard
 * output as lines beginning with "start ", and standard input is read for lines beginning with
 * "succeeded " or "input ". Constructing the class starts a thread that runs Main. Main first
 * sends place and character setup, then loops over input lines and maps each recognised line to a
 * fixed series of commands. Most location changes use the same handshake: disable input, exit,
 * enter, enable input, waiting for each matching success line before sending the next. Three
 * static helpers keep a shared list of named string arrays and expand $name[index] placeholders
 * inside an action before sending it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace ConsoleExperienceManager
{
    /// <summary>
    /// Builtin Communication class. This is for local testing.
    /// </summary>
    class BuiltInCommunication : Communication
    {
	    /// <summary>
	    /// Static, so every instance and thread shares it. Each entry pairs a variable name with
	    /// its values, and several entries may share one name. Both checkVar and removeVar scan
	    /// every entry rather than stopping at the first name match.
	    /// </summary>
	    static List<Pair<string, string[]>> varList = new List<Pair<string, string[]>>();
	    /// <summary>
	    /// Static, so each new instance replaces the reference held here with its own newly started
	    /// thread. Threads started by earlier instances keep running.
	    /// </summary>
	    private static Thread thread;

	    /// <summary>
	    /// The argument is never read; this only chains to the parameterless constructor, so both
	    /// forms start the same script thread.
	    /// </summary>
	    public BuiltInCommunication(string arg) : this()
        {

        }
        /// <summary>
        /// Passes null to the base Communication constructor, then starts NotMain on a new thread.
        /// A Thread created this way is a foreground thread, so it keeps the process alive until
        /// Main returns.
        /// </summary>
        public BuiltInCommunication() : base(null)
        {
            thread = new Thread(NotMain);
            // Start returns at once. The constructor does not wait for the script, which runs
            // alongside the caller and shares the console with it.
            thread.Start();

        }


	    /// <summary>
	    /// Returns true as soon as any entry named key holds value at position index, and false
	    /// when none does or the list is empty. With two entries named x, checkVar(x, 1, b)
	    /// succeeds if either has b in slot 1. An index past the end of a matching entry's array
	    /// throws IndexOutOfRangeException, and a null slot in a matching entry throws
	    /// NullReferenceException from Equals.
	    /// </summary>
	    static bool checkVar(string key, int index ,string value)
	    {
		    foreach (var elem in varList)
		    {
			    if (elem.First.Equals(key))
			    {
				    if (elem.Second[index].Equals(value))
				    {
					    return true;
				    }
			    }
		    }
		    return false;
	    }

	    /// <summary>
	    /// Deletes every entry named key whose leading values match the given array element by
	    /// element, so values acts as a prefix. With an entry x = [a, b, c], removeVar(x, [a, b])
	    /// removes it, and an empty array removes every entry named x. A values array longer than a
	    /// matching entry's array throws IndexOutOfRangeException.
	    /// </summary>
	    static void removeVar(string key, string[] values)
	    {
		    for (int i = 0; i < varList.Count; i++)
		    {
			    if (varList[i].First.Equals(key))
			    {
				    // Stays true only if no position differs. The inner loop keeps comparing after
				    // the first mismatch, which changes the result in no case.
				    bool equal = true;
				    for (int j = 0; j < values.Length; j++)
				    {
					    // The != operator on strings compares contents, not references, so
					    // separately built strings with the same text count as equal.
					    if (values[j] != varList[i].Second[j])
					    {
						    equal = false;
					    }
				    }

				    if (equal)
				    {
					    // Decrementing after RemoveAt makes the loop's i++ land on the element
					    // that shifted into slot i. This way two adjacent matching entries are
					    // both removed rather than the second being stepped over.
					    varList.RemoveAt(i--);
				    }
			    }
		    }
			
	    }

	    /// <summary>
	    /// Replaces placeholders of the form $name[k] in action with the k-th value of var when
	    /// name equals var.First, then writes the result as a start command. For var = (x, [Player,
	    /// City]) and action SetPosition($x[0], $x[1]), the parts $x[0] and $x[1] become Player and
	    /// City. The line sent is start SetPosition(Player, City). Placeholders naming another
	    /// variable are left as written.
	    /// </summary>
	    static void groundActionWithVariable(Pair<string,string[]> var, string action, string line)
	    {
		    // Splitting on space, parentheses and comma isolates each argument. For
		    // SetPosition($x[0], $x[1]) this yields SetPosition, $x[0], an empty string, $x[1] and
		    // another empty string. The empty parts hold no '[' and are passed over.
		    var parts = action.Split(' ', '(', ')', ',');
		    int k;

		    string joinLine = action;
		    foreach (string part in parts)
		    {
			    // The part must contain a '[' and the text before it, with every $ removed, must
			    // equal the variable name. The $ is therefore optional, so x[0] is grounded the
			    // same way as $x[0].
			    if (part.Contains("[") && part.Substring(0, part.IndexOf('[')).Replace("$", "").Equals(var.First))
			    {
				    // Reads the text between the first [ and the first ]; for $x[1] this is 1. A
				    // part without ] gives a negative length and Substring throws. Non-digit text
				    // makes Convert.ToInt32 throw FormatException, and a k past the end of
				    // var.Second throws IndexOutOfRangeException.
				    k = Convert.ToInt32(part.Substring(part.IndexOf('[') + 1, part.IndexOf(']') - part.IndexOf('[') - 1));

				    // Replace swaps every occurrence of the placeholder in the line being built,
				    // so a placeholder used twice is filled in both places on the first match.
				    joinLine = joinLine.Replace(part, var.Second[k]);
			    }
		    }

		    // An action containing "; wait" followed by started, succeeded or a number of seconds
		    // is sent and then blocks. Without that marker the command is sent at once and the
		    // method returns.
		    if (joinLine.Contains("; wait"))
		    {
			    // Only the text before the first ; is sent, so the wait suffix never becomes part
			    // of the command.
			    Console.WriteLine("start " + joinLine.Substring(0, joinLine.IndexOf(';')));

			    // Taken from the original action, not the grounded one, so the last word must be
			    // written literally and cannot be a placeholder. For Move($x[0]); wait succeeded
			    // it is succeeded.
			    string endPartAction = action.Split(' ').Last();
			    string endPartReaction;
			    if (endPartAction.Equals("started"))
			    {
				    // Reads and discards lines until the exact acknowledgement arrives: started
				    // followed by the sent command with apostrophes and semicolons stripped. Every
				    // other line read meanwhile, including input events, is lost.
				    do
				    {
					    endPartReaction = Console.ReadLine();
					    line = endPartReaction;
				    } while (endPartReaction != ("started " + joinLine.Substring(0, joinLine.IndexOf(';')).Replace("'", "").Replace(";", "")));
			    }
			    else if (endPartAction.Equals("succeeded"))
			    {
				    // Same as the started case, but waits for the succeeded acknowledgement.
				    // Apostrophes are stripped only from the expected reply, not from the command
				    // printed above, so start Say('Hi') waits for succeeded Say(Hi).
				    do
				    {
					    endPartReaction = Console.ReadLine();
					    line = endPartReaction;
				    } while (endPartReaction != ("succeeded " + joinLine.Substring(0, joinLine.IndexOf(';')).Replace("'", "").Replace(";", "")));

			    }
			    else
			    {
				    // Any other last word is read as whole seconds: wait 3 sleeps 3000 ms on this
				    // thread. A non-numeric word makes Int32.Parse throw FormatException. A value
				    // above 2147483 overflows the unchecked product and gives a wrapped delay.
				    Thread.Sleep(Int32.Parse(endPartAction) * 1000);
			    }
		    }
		    else
		    {
			    // Every "; " pair is deleted from the grounded line before it is sent, and nothing
			    // is awaited, so the call returns as soon as the command is written.
			    Console.WriteLine("start " + joinLine.Replace("; ", ""));
		    }
	    }

	    /// <summary>
	    /// Thread entry point with the parameterless signature ThreadStart needs. It passes null to
	    /// Main, which never reads its arguments.
	    /// </summary>
	    static void NotMain()
	    {
		    Main(null);
	    }
	    /// <summary>
	    /// Runs the whole test script on the constructor's thread. It sends the opening setup
	    /// commands without waiting, then reads standard input line by line and reacts to fixed
	    /// lines. Lines it does not recognise fall through every branch and are ignored, including
	    /// success acknowledgements that arrive outside a wait.
	    /// </summary>
	    static void Main(string[] args)
        {
	        bool chooseAvatar = false;
            Console.WriteLine("Renlavex v0.1");

            // These opening commands are written back to back with no acknowledgement awaited.
            // Only the character creation result is checked, in the loop below.
            Console.WriteLine("start CreatePlace(City, City);");
            Console.WriteLine("start ");
            Console.WriteLine("start CreatePlace(Blacksmith, Blacksmith);");
            Console.WriteLine("start CreatePlace(AlchemyShop, AlchemyShop);");
            
            // Its reply, succeeded CreateCharacter(Player, F), triggers the rest of the setup
            // inside the loop. This command and that branch must therefore name the character and
            // its arguments identically.
            Console.WriteLine("start CreateCharacter(Player, F);");

            string line;

            // The line is read before the test, so the loop ends on the first line starting with
            // dd before any branch sees it. At end of input ReadLine returns null and StartsWith
            // throws NullReferenceException. Every branch compares the whole line exactly,
            // including case and spacing.
            while (!(line = Console.ReadLine()).StartsWith("dd") && !chooseAvatar)
            {
                // A blank line goes straight back to the loop condition, which reads the next
                // line.
                if (line.Equals(""))
                    continue;

                if (line.Equals("succeeded CreateCharacter(Player, F)"))
                {
	                // Clothing and hair style are sent without waiting. SetPosition, the camera
	                // mode and the camera focus are each awaited before the next command.
	                Console.WriteLine("start SetClothing(Player, Noble)");
					Console.WriteLine("start SetHairStyle(Player, Ponytail)");
					Console.WriteLine("start SetPosition(Player, Blacksmith)");
					// This waiting pattern recurs throughout. It reads lines until one exactly
					// matches the expected acknowledgement and throws away everything else, so an
					// input event arriving during the wait is never handled.
					do
					{
						line = Console.ReadLine();
					} while (line != "succeeded SetPosition(Player, Blacksmith)");
	                Console.WriteLine("start SetCameraMode(follow)");
	                do
	                {
		                line = Console.ReadLine();
	                } while (line != "succeeded SetCameraMode(follow)");
		            // Focus is requested only after follow mode has been acknowledged, which keeps
		            // the two camera commands in that order.
		            Console.WriteLine("start SetCameraFocus(Player)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded SetCameraFocus(Player)");

		            // Each EnableIcon command is sent without waiting. The lines differ in the
		            // second argument and in the door or gate they name. Every door or gate named
		            // here also has an input Open branch further down.
		            Console.WriteLine("start EnableIcon(Open, hand, Library.Door, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, GreatHall.Gate, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, GreatHall.BasementDoor, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, GreatHall.LeftDoor, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, GreatHall.RightDoor, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, Farm.Door, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, open, DiningRoom.Door, Open,true)");
		            Console.WriteLine("start EnableIcon(Open, hand, Courtyard.Gate, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, Cottage.Door, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, City.GreenHouseDoor, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, City.BrownHouseDoor, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, City.BlueHouseDoor, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, City.RedHouseDoor, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, hand, CastleCrossroads.Gate, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, open, CastleBedroom.Door, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, open, Tavern.Door, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, open, Tavern.BackDoor, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, open, Dungeon.Door, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, open, Storage.Door, Open, true)");
		            Console.WriteLine("start EnableIcon(Open, open, Hallway.Door, Open, true)");
            		Console.WriteLine("start EnableIcon(Open, open, Hallway.BackDoor, Open, true)");
            		Console.WriteLine("start EnableIcon(Open, open, Blacksmith.Door, Open, true)");
            		Console.WriteLine("start EnableIcon(Open, open, AlchemyShop.Door, Open, true)");
            		Console.WriteLine("start EnableIcon(Open, open, Blacksmith.BackDoor, Open, true)");
            		Console.WriteLine("start EnableIcon(Open, open, AlchemyShop.BackDoor, Open, true)");
		            
                    Console.WriteLine("start ");
                    Console.WriteLine("start     CreateItem(Bottle, Bottle)");

                    // Written after every icon and item command, so it comes last in the setup
                    // output.
                    Console.WriteLine("start Game");


                }
                else if (line.Equals("input Selected Start"))
                {
                    // Both are sent without waiting for acknowledgement, unlike the location
                    // changes below.
                    Console.WriteLine("start FadeIn()");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Key Inventory"))
                {
                    // A key event only switches the camera mode and waits for nothing. Any
                    // succeeded line that follows reaches the loop and matches no branch.
                    Console.WriteLine("start SetCameraMode(track)");
                }
                else if (line.Equals("input Key Interact"))
                {
                    // Mirrors the inventory key, switching the camera back to follow mode with no
                    // wait.
                    Console.WriteLine("start SetCameraMode(follow)");
                }
                else if (line.Equals("input arrived Player position Camp.Exit"))
                {
                    // Arrival at Camp.Exit moves the player to Bridge.NorthEnd. Each step waits
                    // for its own reply, so the commands leave strictly in the order disable,
                    // exit, enter, enable. EnableInput is sent only after both Exit and Enter have
                    // succeeded.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    // Exit is sent only after DisableInput is acknowledged. Its reply must repeat
                    // the same arguments, including the trailing true, character for character, or
                    // this loop keeps reading.
                    Console.WriteLine("start Exit(Player, Camp.Exit, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Camp.Exit, true)");
                    // Enter names the destination point with the same flag. The branch that
                    // matches that destination is the return trip.
                    Console.WriteLine("start Enter(Player, Bridge.NorthEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Bridge.NorthEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position Bridge.NorthEnd"))
                {
                    // The reverse of the Camp.Exit branch: arriving at Bridge.NorthEnd leads back
                    // to Camp.Exit with the same four steps.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Bridge.NorthEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Bridge.NorthEnd, true)");
                    Console.WriteLine("start Enter(Player, Camp.Exit, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Camp.Exit, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position Bridge.SouthEnd"))
                {
                    // Arriving at Bridge.SouthEnd leads to SpookyPath.WestEnd, and the next branch
                    // is the reverse.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Bridge.SouthEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Bridge.SouthEnd, true)");
                    Console.WriteLine("start Enter(Player, SpookyPath.WestEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, SpookyPath.WestEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position SpookyPath.WestEnd"))
                {
                    // Reverse of the previous branch, returning the player from SpookyPath.WestEnd
                    // to Bridge.SouthEnd.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, SpookyPath.WestEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, SpookyPath.WestEnd, true)");
                    Console.WriteLine("start Enter(Player, Bridge.SouthEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Bridge.SouthEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position Bridge.WestEnd"))
                {
                    // Arriving at Bridge.WestEnd leads to ForestPath.EastEnd, paired with the
                    // branch below.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Bridge.WestEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Bridge.WestEnd, true)");
                    Console.WriteLine("start Enter(Player, ForestPath.EastEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, ForestPath.EastEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position ForestPath.EastEnd"))
                {
                    // Reverse of the Bridge.WestEnd branch, from ForestPath.EastEnd back to
                    // Bridge.WestEnd.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, ForestPath.EastEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, ForestPath.EastEnd, true)");
                    Console.WriteLine("start Enter(Player, Bridge.WestEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Bridge.WestEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position SpookyPath.EastEnd"))
                {
                    // Arriving at SpookyPath.EastEnd leads to Ruins.Exit; the Ruins.Exit branch
                    // below returns the player.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, SpookyPath.EastEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, SpookyPath.EastEnd, true)");
                    Console.WriteLine("start Enter(Player, Ruins.Exit, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Ruins.Exit, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position Ruins.Exit"))
                {
                    // Reverse of the SpookyPath.EastEnd branch, from Ruins.Exit back to
                    // SpookyPath.EastEnd.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Ruins.Exit, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Ruins.Exit, true)");
                    Console.WriteLine("start Enter(Player, SpookyPath.EastEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, SpookyPath.EastEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position ForestPath.WestEnd"))
                {
                    // Arriving at ForestPath.WestEnd leads to CastleCrossroads.EastEnd, paired
                    // with the next branch.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, ForestPath.WestEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, ForestPath.WestEnd, true)");
                    Console.WriteLine("start Enter(Player, CastleCrossroads.EastEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, CastleCrossroads.EastEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position CastleCrossroads.EastEnd"))
                {
                    // Reverse of the ForestPath.WestEnd branch, from CastleCrossroads.EastEnd back
                    // to ForestPath.WestEnd.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, CastleCrossroads.EastEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, CastleCrossroads.EastEnd, true)");
                    Console.WriteLine("start Enter(Player, ForestPath.WestEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, ForestPath.WestEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position CastleCrossroads.WestEnd"))
                {
                    // Arriving at CastleCrossroads.WestEnd leads to City.EastEnd, paired with the
                    // next branch.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, CastleCrossroads.WestEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, CastleCrossroads.WestEnd, true)");
                    Console.WriteLine("start Enter(Player, City.EastEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, City.EastEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position City.EastEnd"))
                {
                    // Reverse of the crossroads branch, from City.EastEnd back to
                    // CastleCrossroads.WestEnd.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, City.EastEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, City.EastEnd, true)");
                    Console.WriteLine("start Enter(Player, CastleCrossroads.WestEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, CastleCrossroads.WestEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position City.WestEnd"))
                {
                    // Arriving at City.WestEnd leads to Port.Exit; the Port.Exit branch below
                    // returns the player.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, City.WestEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, City.WestEnd, true)");
                    Console.WriteLine("start Enter(Player, Port.Exit, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Port.Exit, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position Port.Exit"))
                {
                    // Reverse of the City.WestEnd branch, from Port.Exit back to City.WestEnd.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Port.Exit, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Port.Exit, true)");
                    Console.WriteLine("start Enter(Player, City.WestEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, City.WestEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position City.NorthEnd"))
                {
                    // Arriving at City.NorthEnd leads to Farm.Exit, paired with the next branch.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, City.NorthEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, City.NorthEnd, true)");
                    Console.WriteLine("start Enter(Player, Farm.Exit, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Farm.Exit, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input arrived Player position Farm.Exit"))
                {
                    // Reverse of the City.NorthEnd branch, from Farm.Exit back to City.NorthEnd.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Farm.Exit, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Farm.Exit, true)");
                    Console.WriteLine("start Enter(Player, City.NorthEnd, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, City.NorthEnd, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open Farm.Door"))
                {
                    // From here on most triggers are input Open requests for a door rather than
                    // arrival events, but the steps are the same. Opening Farm.Door leads to
                    // Cottage.Door, and the next branch goes back.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Farm.Door, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Farm.Door, true)");
                    Console.WriteLine("start Enter(Player, Cottage.Door, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Cottage.Door, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open Cottage.Door"))
                {
                    // Reverse of the Farm.Door branch, from Cottage.Door back to Farm.Door.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Cottage.Door, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Cottage.Door, true)");
                    Console.WriteLine("start Enter(Player, Farm.Door, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Farm.Door, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open City.RedHouseDoor"))
                {
                    // Opening City.RedHouseDoor leads to Tavern.Door, paired with the next branch.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, City.RedHouseDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, City.RedHouseDoor, true)");
                    Console.WriteLine("start Enter(Player, Tavern.Door, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Tavern.Door, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open Tavern.Door"))
                {
                    // Reverse of the red house branch, from Tavern.Door back to City.RedHouseDoor.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Tavern.Door, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Tavern.Door, true)");
                    Console.WriteLine("start Enter(Player, City.RedHouseDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, City.RedHouseDoor, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open City.BrownHouseDoor"))
                {
                    // Opening City.BrownHouseDoor leads to Tavern.BackDoor, so the tavern is
                    // reachable from two city doors.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, City.BrownHouseDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, City.BrownHouseDoor, true)");
                    Console.WriteLine("start Enter(Player, Tavern.BackDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Tavern.BackDoor, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open Tavern.BackDoor"))
                {
                    // Reverse of the brown house branch, from Tavern.BackDoor back to
                    // City.BrownHouseDoor.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Tavern.BackDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Tavern.BackDoor, true)");
                    Console.WriteLine("start Enter(Player, City.BrownHouseDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, City.BrownHouseDoor, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open City.GreenHouseDoor"))
                {
                    // Opening City.GreenHouseDoor leads to Blacksmith.Door, paired with the next
                    // branch.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, City.GreenHouseDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, City.GreenHouseDoor, true)");
                    Console.WriteLine("start Enter(Player, Blacksmith.Door, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Blacksmith.Door, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open Blacksmith.Door"))
                {
                    // Reverse of the green house branch, from Blacksmith.Door back to
                    // City.GreenHouseDoor.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Blacksmith.Door, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Blacksmith.Door, true)");
                    Console.WriteLine("start Enter(Player, City.GreenHouseDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, City.GreenHouseDoor, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open Blacksmith.BackDoor"))
                {
                    // Same four awaited steps, triggered by an open request for
                    // Blacksmith.BackDoor.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, Blacksmith.BackDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, Blacksmith.BackDoor, true)");
                    Console.WriteLine("start Enter(Player, Blacksmith.BackDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, Blacksmith.BackDoor, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open City.BlueHouseDoor"))
                {
                    // Opening City.BlueHouseDoor leads to AlchemyShop.Door, paired with the next
                    // branch.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, City.BlueHouseDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, City.BlueHouseDoor, true)");
                    Console.WriteLine("start Enter(Player, AlchemyShop.Door, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, AlchemyShop.Door, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open AlchemyShop.Door"))
                {
                    // Reverse of the blue house branch, from AlchemyShop.Door back to
                    // City.BlueHouseDoor.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, AlchemyShop.Door, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, AlchemyShop.Door, true)");
                    Console.WriteLine("start Enter(Player, City.BlueHouseDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, City.BlueHouseDoor, true)");
                    Console.WriteLine("start EnableInput()");
                }
                else if (line.Equals("input Open AlchemyShop.BackDoor"))
                {
                    // Same four awaited steps, triggered by an open request for
                    // AlchemyShop.BackDoor.
                    Console.WriteLine("start DisableInput()");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded DisableInput()");
                    Console.WriteLine("start Exit(Player, AlchemyShop.BackDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Exit(Player, AlchemyShop.BackDoor, true)");
                    Console.WriteLine("start Enter(Player, AlchemyShop.BackDoor, true)");
                    do
                    {
                        line = Console.ReadLine();
                    } while (line != "succeeded Enter(Player, AlchemyShop.BackDoor, true)");
                    Console.WriteLine("start EnableInput()");
                }

                else if (line.Equals("input Open CastleCrossroads.Gate"))
                {
	                // Opening CastleCrossroads.Gate leads to Courtyard.Exit. The way back is
	                // triggered by arriving at Courtyard.Exit rather than by opening it, as the
	                // next branch shows.
	                Console.WriteLine("start DisableInput()");
	                do
	                {
		                line = Console.ReadLine();
	                } while (line != "succeeded DisableInput()");
	                Console.WriteLine("start Exit(Player, CastleCrossroads.Gate, true)");
	                do
	                {
		                line = Console.ReadLine();
	                } while (line != "succeeded Exit(Player, CastleCrossroads.Gate, true)");
	                Console.WriteLine("start Enter(Player, Courtyard.Exit, true)");
	                do
	                {
		                line = Console.ReadLine();
	                } while (line != "succeeded Enter(Player, Courtyard.Exit, true)");
	                Console.WriteLine("start EnableInput()");
                }
	            else if (line.Equals("input arrived Player position Courtyard.Exit"))
	            {
		            // Arriving at Courtyard.Exit returns the player through CastleCrossroads.Gate.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, Courtyard.Exit, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, Courtyard.Exit, true)");
		            Console.WriteLine("start Enter(Player, CastleCrossroads.Gate, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, CastleCrossroads.Gate, true)");
		            Console.WriteLine("start EnableInput()");
	            }else if (line.Equals("input Open Courtyard.Gate"))
	            {
		            // Opening Courtyard.Gate leads to GreatHall.Gate, paired with the next branch.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, Courtyard.Gate, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, Courtyard.Gate, true)");
		            Console.WriteLine("start Enter(Player, GreatHall.Gate, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, GreatHall.Gate, true)");
		            Console.WriteLine("start EnableInput()");
	            }else if (line.Equals("input Open GreatHall.Gate"))
	            {
		            // Reverse of the courtyard gate branch, from GreatHall.Gate back to
		            // Courtyard.Gate.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, GreatHall.Gate, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, GreatHall.Gate, true)");
		            Console.WriteLine("start Enter(Player, Courtyard.Gate, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, Courtyard.Gate, true)");
		            Console.WriteLine("start EnableInput()");
	            }
	            else if (line.Equals("input Open GreatHall.RightDoor"))
	            {
		            // Opening GreatHall.RightDoor leads to Hallway.Door, paired with the next
		            // branch.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, GreatHall.RightDoor, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, GreatHall.RightDoor, true)");
		            Console.WriteLine("start Enter(Player, Hallway.Door, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, Hallway.Door, true)");
		            Console.WriteLine("start EnableInput()");
	            }
	            else if (line.Equals("input Open Hallway.Door"))
	            {
		            // Reverse of the right door branch, from Hallway.Door back to
		            // GreatHall.RightDoor.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, Hallway.Door, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, Hallway.Door, true)");
		            Console.WriteLine("start Enter(Player, GreatHall.RightDoor, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, GreatHall.RightDoor, true)");
		            Console.WriteLine("start EnableInput()");
	            }else if (line.Equals("input arrived Player position Hallway.Stairs"))
	            {
		            // Arriving at Hallway.Stairs leads to Dungeon.Door. The return is triggered by
		            // opening Dungeon.Door, so the two directions use different kinds of trigger.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, Hallway.Stairs, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, Hallway.Stairs, true)");
		            
		            Console.WriteLine("start Enter(Player, Dungeon.Door, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, Dungeon.Door, true)");
		            Console.WriteLine("start EnableInput()");
	            }else if (line.Equals("input Open Dungeon.Door"))
	            {
		            // Opening Dungeon.Door returns the player to Hallway.Stairs.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, Dungeon.Door, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, Dungeon.Door, true)");
		            Console.WriteLine("start Enter(Player, Hallway.Stairs, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, Hallway.Stairs, true)");
					Console.WriteLine("start EnableInput()");
	            }else if (line.Equals("input Open Hallway.BackDoor"))
	            {
		            // Opening Hallway.BackDoor leads to Library.Door, paired with the next branch.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, Hallway.BackDoor, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, Hallway.BackDoor, true)");
		            Console.WriteLine("start Enter(Player, Library.Door, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, Library.Door, true)");
					Console.WriteLine("start EnableInput()");
	            }
	            else if (line.Equals("input Open Library.Door"))
	            {
		            // Reverse of the back door branch, from Library.Door back to Hallway.BackDoor.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, Library.Door, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, Library.Door, true)");
		            Console.WriteLine("start Enter(Player, Hallway.BackDoor, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, Hallway.BackDoor, true)");
		            Console.WriteLine("start EnableInput()");
	            }
	            else if (line.Equals("input Open DiningRoom.Door"))
	            {
		            // Opening DiningRoom.Door leads to GreatHall.BasementDoor, paired with the
		            // next branch.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, DiningRoom.Door, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, DiningRoom.Door, true)");
		            Console.WriteLine("start Enter(Player, GreatHall.BasementDoor, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, GreatHall.BasementDoor, true)");
		            Console.WriteLine("start EnableInput()");
	            }
	            else if (line.Equals("input Open GreatHall.BasementDoor"))
	            {
		            // Reverse of the dining room branch, from GreatHall.BasementDoor back to
		            // DiningRoom.Door.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, GreatHall.BasementDoor, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, GreatHall.BasementDoor, true)");
		            Console.WriteLine("start Enter(Player, DiningRoom.Door, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Enter(Player, DiningRoom.Door, true)");
		            Console.WriteLine("start EnableInput()");
	            }
	            else if (line.Equals("input Open DiningRoom.BackDoor"))
	            {
		            // Opening DiningRoom.BackDoor leads to Storage.Door. Here only DisableInput
		            // and Exit are awaited.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, DiningRoom.BackDoor, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, DiningRoom.BackDoor, true)");
		            // Enter is not awaited, so EnableInput follows at once. The later succeeded
		            // Enter line reaches the main loop, matches no branch and is dropped.
		            Console.WriteLine("start Enter(Player, Storage.Door, true)");
					Console.WriteLine("start EnableInput()");
	            }
	            else if (line.Equals("input Open Storage.Door"))
	            {
		            // Reverse of the dining room back door branch, from Storage.Door to
		            // DiningRoom.BackDoor, with the same unawaited Enter.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, Storage.Door, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, Storage.Door, true)");
		            // As above, EnableInput is written right after Enter without waiting for its
		            // reply.
		            Console.WriteLine("start Enter(Player, DiningRoom.BackDoor, true)");
					Console.WriteLine("start EnableInput()");
	            }
	            else if (line.Equals("input Open CastleBedroom.Door"))
	            {
		            // Opening CastleBedroom.Door leads to GreatHall.LeftDoor. As in the storage
		            // branches, only DisableInput and Exit are awaited.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, CastleBedroom.Door, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, CastleBedroom.Door, true)");
		            // Enter and EnableInput are written back to back, and the Enter reply later
		            // falls through the main loop unhandled.
		            Console.WriteLine("start Enter(Player, GreatHall.LeftDoor, true)");
					Console.WriteLine("start EnableInput()");
	            }
	            else if (line.Equals("input Open GreatHall.LeftDoor"))
	            {
		            // Reverse of the bedroom branch, from GreatHall.LeftDoor back to
		            // CastleBedroom.Door, again without waiting for Enter.
		            Console.WriteLine("start DisableInput()");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded DisableInput()");
		            Console.WriteLine("start Exit(Player, GreatHall.LeftDoor, true)");
		            do
		            {
			            line = Console.ReadLine();
		            } while (line != "succeeded Exit(Player, GreatHall.LeftDoor, true)");
		            // EnableInput goes out immediately after Enter, ending the last branch the
		            // loop recognises.
		            Console.WriteLine("start Enter(Player, CastleBedroom.Door, true)");
					Console.WriteLine("start EnableInput()");
	            }
            }
        }
    }
}
