/*
 * Builds a layout list by picking segments from data.Target.Segments at the given indices, in the
 * order given. A repeated index adds that segment again, and an empty index list gives an empty
 * layout.
 */
using System.Collections.Generic;
using HyperCasual.Extensions;
using UnityEngine;

using CoinRush.Data;

namespace CoinRush.Utilities.TestUtilities
{
    public static class GenerateTestLayout
    {
        public static List<GameObject> Perform(LevelSegmentListData data,
                                                List<int> selected_indices)
        {
            List<GameObject> layout_template = new List<GameObject>();
            foreach (int index in selected_indices)
            {
                layout_template.Add(data.Target.Segments[index]);
            }

            return layout_template;
        }
    }
}
