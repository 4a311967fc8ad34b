using System;



namespace Renlavex.Actions {

    /// <summary>
    /// Marks an argument type (see <see cref="ArgumentsAttribute"/>) as one that may be left out;
    /// <see cref="Get"/> gives the type the argument has when it is there.
    /// </summary>
    interface IOptional {

        Type Get();

    }

}
