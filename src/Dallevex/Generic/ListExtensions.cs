/*
 * Adds a GetRandom extension to List<T> that returns one element picked with Unity's random
 * generator.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using System;

namespace Dallevex.Generic
{
    public static class ListExtensions
    {
        public static T GetRandom<T>(this List<T> input)
        {
            try
            {
                // The int overload of Random.Range excludes its maximum, so the index runs from 0
                // to Count-1; an empty list gives index 0, which throws.
                return input[Random.Range(0, input.Count)];
            }
            catch
            {
                throw new UnityException("Could not get the random element from the collection");
            }
        }
    }
}
