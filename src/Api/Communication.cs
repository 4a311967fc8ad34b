/// <summary>
/// The base of the in-process experience managers (BuiltInCommunication, Test, Replay).
/// They talk to the game through ConsoleExperienceManager.Console.
/// </summary>
abstract class Communication
{
	/// <summary>
	/// The argument is not stored here; each subclass keeps what it needs.
	/// </summary>
	protected Communication(string argument)
	{
	}
}
