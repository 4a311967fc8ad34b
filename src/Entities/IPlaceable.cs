namespace Renlavex.Entities
{
    /// <summary>
    /// An entity that can take a position that holds one entity at a time (an item on a surface, a character on a seat).
    /// </summary>
    public interface IPlaceable<T> where T : Entity, IPlaceable<T>
    {
    }
}
