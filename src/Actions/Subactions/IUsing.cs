namespace Renlavex.Subactions
{
    /// <summary>
    /// A subaction that locks the objects it uses while its sequence runs (see <see cref="Renlavex.Actions.Locks"/>):
    /// the locks it takes are known by it and only it unlocks them.
    /// </summary>
    public interface IUsing
    {
    }
}
