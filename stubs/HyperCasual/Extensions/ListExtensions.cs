// Stand-in for the HyperCasual framework's list extensions.
using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.Extensions
{
    public static class ListExtensions
    {
        public static T Pop<T>(this List<T> list, int index)
        {
            T item = list[index];
            list.RemoveAt(index);
            return item;
        }

        public static T PopFirst<T>(this List<T> list)
        {
            return list.Pop(0);
        }

        public static T PopLast<T>(this List<T> list)
        {
            return list.Pop(list.Count - 1);
        }

        public static T PopRandom<T>(this List<T> list)
        {
            return list.Pop(list.GetRandomIndex());
        }

        public static T GetLast<T>(this List<T> list)
        {
            return list[list.Count - 1];
        }

        public static List<T> InsertFirst<T>(this List<T> list, T item)
        {
            list.Insert(0, item);
            return list;
        }

        public static List<T> InsertLast<T>(this List<T> list, T item)
        {
            list.Add(item);
            return list;
        }

        public static bool IsEmpty<T>(this List<T> list)
        {
            return list.Count == 0;
        }

        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            return list == null || list.Count == 0;
        }

        /// <summary>
        /// An index from 0 to Count - 1, drawn with UnityEngine.Random.
        /// </summary>
        public static int GetRandomIndex<T>(this List<T> list)
        {
            return Random.Range(0, list.Count);
        }

        /// <summary>
        /// Shuffles the list in place (Fisher-Yates) and returns it.
        /// </summary>
        public static List<T> Shuffle<T>(this List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }

            return list;
        }

        public static List<T> GetShuffledClone<T>(this List<T> list)
        {
            return new List<T>(list).Shuffle();
        }
    }
}
