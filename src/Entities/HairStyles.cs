namespace Renlavex.Entities
{
    /// <summary>
    /// The hair styles a character can have (see <see cref="Customization"/>).
    /// </summary>
    public enum HairStyles
    {
        BALD,
        SHAVED,
        PARTED,
        SHOULDER,
        PONYTAIL
    }
}
