/*
 * Parses a JSON config once into nested string-keyed dictionaries and reads values from it by key
 * path. The typed getters call Get, which walks down one key per level. They return the caller's
 * default, or null for arrays, when the path is missing or the value is not exactly the requested
 * type. If the JSON can't be parsed, every lookup comes back empty.
 */
using System.Collections.Generic;
using UnityEngine;
using CoinRush.Serialization;
using TabTale;
using TabTale.Plugins.PSDK;
 
public class PsdkLocalConfig
{
	private Dictionary<string, object> _psdkConfig;
    public PsdkLocalConfig(string configJson)
    {
    	_psdkConfig = Json.Deserialize(configJson) as Dictionary<string, object>;
    	if (_psdkConfig == null) 
    	{
    		Debug.LogError("failed to parse local config json.");
    	}
    }

    public string GetString(string[] path, string def)
    {
    	object obj = Get(path);
    	if (obj != null && obj.GetType() == typeof(string)) 
    	{
    		return (string)obj;
    	}

    	return def;
    }

    public long GetLong(string[] path,long def)
    {
    	object obj = Get(path);
    	// Needs an exact type match, so an int or a double stored at this path returns def.
    	if (obj != null && obj.GetType() == typeof(long)) 
    	{
    		return (long)obj;
    	}

    	return def;
    }

    public bool GetBool(string[] path, bool def)
    {
    	object obj = Get(path);
    	if (obj != null && obj.GetType() == typeof(bool)) 
    	{
    		return (bool)obj;
    	}	
    	return def;
    }

    public List<object> GetArray(string[] path)
    {
    	object obj = Get(path);
    	if (obj!= null && obj.GetType() == typeof(List<object>)) 
    	{
    		return (List<object>)obj;
    	}
    	return null;
    }

    public object Get(string[] path)
    {
    	return Get(path, _psdkConfig, 0);
    }


    private object Get(string[] path, object obj, int i)
    {
    	if (obj == null)
    	{
    		return null;
    	}

    	// The path needs at least one key. For {"a","b"}, step i = 0 finds "a" in the root and
    	// recurses; step i = 1 is the last, so it returns the value stored under "b".
    	if (i == path.Length - 1) 
    	{
    		if (obj.GetType() == typeof(Dictionary<string, object>)) 
    		{
    			object objVal = null;
    			if (((Dictionary<string, object>)obj).TryGetValue(path[i], out objVal))
    			{
    				return objVal;
    			}	
    		}

    		return null;
    	}

    	if (obj.GetType() == typeof(Dictionary<string, object>)) 
    	{
    		object objVal = null;
			if (((Dictionary<string, object>)obj).TryGetValue(path[i], out objVal))
			{
				return Get(path, objVal, i + 1);
			}	
    	}

		return null;
    }
}
