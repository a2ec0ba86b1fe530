/*
 * Property attribute holding a string list, taken from GamePrefsKeys.Types, from the given
 * strings, or from a named method's return value.
 */
using System.Reflection;
using UnityEngine;

public class StringInList : PropertyAttribute
{
    public string[] List { get; private set; }

    public StringInList ()
    {
        this.List = GamePrefsKeys.Types;
    }

    public StringInList(params string[] list) 
    {
        this.List = list;
    }

    public StringInList(System.Type type, string methodName)
    {
        // GetMethod finds only public methods, and Invoke with a null target needs a static,
        // parameterless one. List stays null when no method is found or the result is not a string
        // array.
        MethodInfo method = type.GetMethod(methodName);
        if (method != null)
        {
            this.List = method.Invoke(null, null) as string[];
        }
        else
        {
            Debug.LogError("NO SUCH METHOD " + methodName + " FOR " + type);
        }   
    }
}
