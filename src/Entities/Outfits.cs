namespace Renlavex.Entities
{
    /// <summary>
    /// The clothes a character can wear (see <see cref="Customization"/>).
    /// </summary>
    public enum Outfits
    {
        NAKED,
        PEASANT,
        PEASANTMALE,
        NOBLE,
        PRIEST,
        WARLOCK,
        BANDIT,
        HEAVYARMOUR
    }
}
