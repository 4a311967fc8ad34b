namespace Renlavex.Actions {

    /// <summary>
    /// Marks an argument type (see <see cref="ArgumentsAttribute"/>) as one that may be left out.
    /// </summary>
    interface IOptional {
    }

}
