using UnityEngine;

namespace Renlavex.Entities
{
    /// <summary>
    /// A spot where a character stands to use an entity, facing the way the arrow points.
    /// </summary>
    public class Arrow : MonoBehaviour
    {
    }
}
