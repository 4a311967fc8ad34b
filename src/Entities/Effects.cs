namespace Renlavex.Entities
{
	/// <summary>
	/// The effects CreateEffect and EnableEffect make, each the name of its prefab.
	/// </summary>
	public enum Effects
	{
		diamond,
		blood
	}
}
