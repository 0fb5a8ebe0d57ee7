// Stand-in for the iTween add-on: no tweening, the target values are set at once.
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
	/// <summary>Pairs of name, value into a table.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Sets the rotation to the x/y/z euler angles given (0 for an axis not given).</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		target.transform.localRotation = Quaternion.Euler(new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0)));
	}

	/// <summary>Sets the scale to the x/y/z given (an axis not given keeps its scale).</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 s = target.transform.localScale;
		target.transform.localScale = new Vector3(Get(args, "x", s.x), Get(args, "y", s.y), Get(args, "z", s.z));
	}

	static float Get(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}
}
