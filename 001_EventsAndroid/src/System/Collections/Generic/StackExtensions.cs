/*
 * Adds TryPop to Stack<T>: pops the top item and returns true, or returns false with default(T)
 * when empty.
 */
namespace System.Collections.Generic
{
    public static class StackExtensions
    {
        public static bool TryPop<T>(this Stack<T> stack, out T value) 
        {
            if (stack.Count > 0)
            {
                value = stack.Pop();
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
