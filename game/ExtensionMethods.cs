/*
 * Transform helpers that set one named axis or reset position, rotation and scale, plus range
 * checks for ints and floats and a random character shuffle for strings.
 */
using System;
using UnityEngine;

public static class ExtensionMethods {

	/// <summary>
	/// Mixes spaces: position is set in world space while rotation and scale are local.
	/// </summary>
	public static void ResetTransformation (this Transform trans)
	{
		trans.position = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = new Vector3(1, 1, 1);
	}

	public static Vector2 Position2D(this Transform trans){
		return new Vector2(trans.position.x, trans.position.y);
	}

	/// <summary>
	/// axis must be lowercase "x", "y" or "z"; any other string leaves the transform unchanged.
	/// </summary>
	public static void SetPosition(this Transform trans, string axis, float value){
		switch(axis){
		case "x":
			trans.position = new Vector3(value, trans.position.y, trans.position.z);
			break;
		case "y":
			trans.position = new Vector3(trans.position.x, value, trans.position.z);
			break;
		case "z":
			trans.position = new Vector3(trans.position.x, trans.position.y, value);
			break;
		}
	}

	public static void SetLocalPosition(this Transform trans, string axis, float value){
		switch(axis){
		case "x":
			trans.localPosition = new Vector3(value, trans.localPosition.y, trans.localPosition.z);
			break;
		case "y":
			trans.localPosition = new Vector3(trans.localPosition.x, value, trans.localPosition.z);
			break;
		case "z":
			trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, value);
			break;
		}
	}

	public static void SetLocalScale(this Transform trans, string axis, float value){
		switch(axis){
		case "x":
			trans.localScale = new Vector3(value, trans.localScale.y, trans.localScale.z);
			break;
		case "y":
			trans.localScale = new Vector3(trans.localScale.x, value, trans.localScale.z);
			break;
		case "z":
			trans.localScale = new Vector3(trans.localScale.x, trans.localScale.y, value);
			break;
		}
	}
	/// <summary>
	/// Excludes both ends: 5.Between(0, 5) is false.
	/// </summary>
	public static bool Between(this int i, int low, int high){
		if(i > low &&i < high){ return true; }
		return false;
	}
	/// <summary>
	/// Includes low, excludes high: 6.BetweenEqual(6, 11) is true and 11.BetweenEqual(6, 11) is
	/// false.
	/// </summary>
	public static bool BetweenEqual(this int i, int low, int high){
		if(i >= low && i < high){ return true; }
		return false;
	}
	public static bool Between(this float i, float low, float high){
		if(i > low &&i < high){ return true; }
		return false;
	}
	public static bool BetweenEqual(this float i, float low, float high){
		if(i >= low &&i < high){ return true; }
		return false;
	}

	/// <summary>
	/// Fisher–Yates shuffle: walking n down from the last index, each slot swaps with a random
	/// index in 0..n, giving every ordering an equal chance; strings of length 0 or 1 come back
	/// unchanged.
	/// </summary>
	public static string Shuffle(this string str)
	{
		char[] array = str.ToCharArray();
		System.Random rng = new System.Random();
		int n = array.Length;
		while (n > 1) 
		{
			n--;
			int k = rng.Next(n + 1);
			char value = array[k];
			array[k] = array[n];
			array[n] = value;
		}
		return new string(array);
	}
}
