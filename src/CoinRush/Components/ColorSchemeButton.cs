/*
 * Stores a button's slot index and color scheme, and Initialize names the object and its child
 * Text label after the scheme, then returns the button for chaining.
 */
using CoinRush.Data;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class ColorSchemeButton : MonoBehaviour
    {
        public int Index;

        public ColorSchemeData Scheme;

        public ColorSchemeButton Initialize( int index , ColorSchemeData scheme )
        {
            name = scheme.name;
            Index = index;
            Scheme = scheme;
           
            GetComponentInChildren<Text>().text = scheme.name;

            
            return this;
        }
    }
}
