/*
 * Holds two values of any types in public, writable fields.
 */
namespace ConsoleExperienceManager
{
    class Pair<T1, T2>
    {
        public T1 First;
        public T2 Second;
    }
}
