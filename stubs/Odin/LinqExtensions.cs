// Stand-in for Odin's Sirenix.Utilities: the ForEach extension the game calls on arrays and sequences.
using System;
using System.Collections.Generic;

namespace Sirenix.Utilities
{
    public static class LinqExtensions
    {
        /// <summary>Calls the action on each element at once, then returns the source.</summary>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source) action(item);
            return source;
        }
    }
}
