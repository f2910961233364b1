/*
 * Provides small array helpers for the serializer: Contains tests whether a type appears in an
 * array of types, and Where returns the elements that match a condition as a new array in their
 * original order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelnoZo.BinarySerializer7
{
    class Helper
    {
        internal static bool Contains(Type[] array, Type t)
        {
            foreach (Type item in array)
            {
                if (item == t)
                    return true;
            }
            return false;
        }
        internal static T1[] Where<T1>(T1[] arrayToFilter, Func<T1,bool> condition)
        {
            List<T1> match = new List<T1>(arrayToFilter.Length);
            foreach (T1 item in arrayToFilter)
            {
                if (condition(item))
                {
                    match.Add(item);
                }
            }
            return match.ToArray();
        }
    }
}
