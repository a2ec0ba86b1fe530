using System.Collections.Generic;
using UnityEngine;
using HyperCasual.Extensions;
using System.Linq;
using HyperCasual;

namespace CoinRush.Data
{
    [CreateAssetMenu(fileName = "ColorSchemeMap.asset", menuName = "[Coin Rush]/Color Scheme Map")]
    public class ColorSchemeMap : ScriptableObject
    {
        //This is the list used as base for loading color schemes, the purpose of having 2 lists is to modify items from one list without altering the base list(with memory cleanup performed at LevelManager.UnloadLevel)
        public List<ColorSchemeData> AvailableSchemesTemplate;
        public List<ColorSchemeData> LevelForcedSchemes;
        //list of available schemes that are not to be used at the start of the game
        public List<ColorSchemeData> AdditionalSchemesTemplate;
        public List<int> schemeChangeLevel = new List<int> { 10,20,30,40,50};
        private List<int> _index_list;
        private List<int> _additional_color_schemes;
        public List<ColorSchemeData> AvailableSchemes;
        private List<ColorSchemeData> AdditionalSchemes;
        private int[] savedPositions;

        /// <summary>
        /// Has a side effect: the first call for a change level marks it played and returns true;
        /// every later call returns false.
        /// </summary>
        public bool ShouldAddNewColorScheme(int level)
        {
            // level is zero-based and the change list is one-based; level 9 checks entry 10.
            if (schemeChangeLevel.Contains(level +1))
            {
                if (GamePrefs.GetPlayedLevel(level + 1) == 0)
                {
                    GamePrefs.SetPlayedLevel(level + 1, 1);
                    return true;
                }
                else return false;
            }
            else return false;
        }

        /// <summary>
        /// Pure check: true when a change level has already been marked played.
        /// </summary>
        public bool LevelWithNewColorAlreadyPlayer(int level)
        {
            if (schemeChangeLevel.Contains(level + 1))
            {
                if (GamePrefs.GetPlayedLevel(level + 1) == 1)
                {
                    return true;
                }
                else return false;
            }
            else return false;
        }

        /// <summary>
        /// Order matters: a forced scheme first, then replays of change levels, then first plays
        /// that add a scheme, then a random pick.
        /// </summary>
        public ColorSchemeData GetScheme(int level)
        {
            //if the prefab has forced color scheme use that instead of a random one from available list
            if (LevelForcedSchemes.Count > level)
            {
                return LevelForcedSchemes[level];
            }
            //this attempted to solve the issue of index not found at replaying levels
            else if (LevelWithNewColorAlreadyPlayer(level))
            {
                // Schemes are added in the order their change levels are first played, after the
                // template ones; this level's is the one after those played up to it.
                return AvailableSchemes[AvailableSchemesTemplate.Count + schemeChangeLevel.Count(change => change <= level + 1 && GamePrefs.GetPlayedLevel(change) == 1) - 1];
            }
            //should add new color scheme returns true only if the player is playing the level for the first time
            else if (ShouldAddNewColorScheme(level))
            {
                return CheckForNewColorScheme(level);
            }
            //main part, if no scheme should be added do this, select a random sceme from the index list, if the list is empty populate the list with items from
            //the available list, this ensures a end less loop of color scheme use
            else
            {
                // Takes indexes from a shuffled queue, so every available scheme is used once
                // before any repeats.
                RefreshIndexList();
                return AvailableSchemes[_index_list.PopFirst()];
            }
        }

        private void RefreshIndexList()
        {
            // Never consumes indexes without checking the count, so an empty AvailableSchemes list
            // makes the pop fail.
            _index_list = _index_list ?? new List<int>();

            if (_index_list.Count <= 0)
            {
                var potentialIndexes = GeneratePotentialIndexes();

                while (!potentialIndexes.IsEmpty())
                {
                    _index_list.Add(potentialIndexes.PopRandom());
                }
            }
        }

        private ColorSchemeData CheckForNewColorScheme(int level)
        {
            //get a random index from the AdditionalColorScheme list and also removes it
            int rand = Random.Range(0, AdditionalSchemes.Count);

            ColorSchemeData newScheme = AdditionalSchemes.Pop(rand);

            //adding the scheme to Available schemes
            AvailableSchemes.Add(newScheme);

            //storing the scheme index so at reload these schemes will be available aswell
            PlayerPrefs.SetString("color_schemes_list", PlayerPrefs.GetString("color_schemes_list") != string.Empty ? PlayerPrefs.GetString("color_schemes_list") + "," + rand.ToString() : rand.ToString());

            return newScheme;
        }

        private List<int> GeneratePotentialIndexes()
        {
            var result = new List<int>();

            //Populate the list with all potential indexes to be selected
            for (int i = 0; i < AvailableSchemes.Count; i++)
            {
                result.Add(i);
            }

            return result;
        }

        //method to update the available schemes lists on replay, so that the changed to the schemes during the game are not saved
        public void UpdateLists()
        {
            List<ColorSchemeData> toratateAvailableSchemesTemplate = AvailableSchemesTemplate.ToList();
            AvailableSchemes = new List<ColorSchemeData>();

            while (!toratateAvailableSchemesTemplate.IsEmpty())
            {
                var item = toratateAvailableSchemesTemplate.PopFirst();
                AvailableSchemes.Add(item);
            }

            List<ColorSchemeData> toratateAdditionalSchemesTemplate = AdditionalSchemesTemplate.ToList();
            AdditionalSchemes = new List<ColorSchemeData>();

            while (!toratateAdditionalSchemesTemplate.IsEmpty())
            {
                var item = toratateAdditionalSchemesTemplate.PopFirst();
                AdditionalSchemes.Add(item);
            }

            //if a preference is found with "color_schemes_list" then update lists
            if (PlayerPrefs.GetString("color_schemes_list") != string.Empty)
            {
                string myList = HCPlayerPrefs.GetString("color_schemes_list", string.Empty);
                // Any entry that is not a number makes int.Parse throw here.
                savedPositions = System.Array.ConvertAll(myList.Split(','), int.Parse);

                foreach (int element in savedPositions)
                {
                    // Each pop must run in the order saved, or the stored positions no longer
                    // match.
                    ColorSchemeData newScheme = AdditionalSchemes.Pop(element);
                    AvailableSchemes.Add(newScheme);
                }
            }
        }
    }
}
