/*
 * Static key-value table shared by every caller for the life of the process.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class TempData
{
	[NonSerialized]
	private static Hashtable data = new Hashtable();
	
	public static object getItem(string key)
	{
		return data.Contains(key) ? data[key] : null;
	}
	
	public static bool setItem(string key, object val)
	{
		// Null keys or values are rejected with false, so a stored value is never null and a null
		// from getItem means the key is absent.
		if (null != key && (null != val))
		{
			if (false == data.Contains(key))
			{
				data.Add(key, val);
			}
			else
			{
				data[key] = val;
			}
			return true;
		}
		else
		{
			return false;
		}
	}
}
