namespace Renlavex.Entities
{
    /// <summary>
    /// Something a character can be sent to, face or walk to: a place, a position or an entity.
    /// </summary>
    public interface IPosition
    {
    }
}
