// Stand-in for the cakeslice outline effect (namespace cakeslice: Outline): holds its state, draws nothing. Plain replacement, not the original's code.
using UnityEngine;

namespace cakeslice
{
    public class Outline : MonoBehaviour
    {
    }
}
