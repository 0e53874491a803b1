// The start program's pointer: presses and releases as the mouse does, one frame each, through
// the colliders under it.
using System;
using UnityEngine;

public static class Pointer
{
	/// <summary>
	/// Holds the pointer down at the world point for one frame.
	/// </summary>
	public static void Press(Vector3 v3World)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(v3World);
		Input.bMouseHeld = true;
		Engine.Frame();
	}

	public static void Release()
	{
		Input.bMouseHeld = false;
		Engine.Frame();
	}

	/// <summary>
	/// The world point of the active object's collider, or null with the reason printed.
	/// </summary>
	public static Vector3? Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null || Camera.main == null)
		{
			Console.WriteLine(go == null ? "No active object " + name : "No camera on");
			return null;
		}
		BoxCollider box = go.GetComponent<BoxCollider>();
		return go.transform.position + (box == null ? Vector3.zero : Vector3.Scale(go.transform.lossyScale, box.center));
	}

	/// <summary>
	/// A press and release at the point; false when there is none.
	/// </summary>
	static bool PressRelease(Vector3? v3)
	{
		if (v3 == null) return false;
		Press(v3.Value);
		Release();
		return true;
	}

	public static bool Click(string name) { return PressRelease(Find(name)); }

	/// <summary>
	/// A press and release on the board cell; 0 0 is the top left.
	/// </summary>
	public static bool Tap(int column, int row) { return PressRelease(Cell(column, row)); }

	/// <summary>
	/// The world point of a board cell, or null with the reason printed.
	/// </summary>
	public static Vector3? Cell(int column, int row)
	{
		MATCHTHREE m3 = MATCHTHREE.M3;
		if (Camera.main == null || m3 == null || m3.goPlayGrid == null || column < 0 || row < 0 || column >= m3.iColumns || row >= m3.iRows)
		{
			Console.WriteLine("No board cell " + column + " " + row);
			return null;
		}
		return m3.goPlayGrid[column * m3.iRows + row].transform.position;
	}

	/// <summary>
	/// Presses at the point, moves in steps to the world point, holds there a frame, releases.
	/// </summary>
	public static bool Drag(Vector3? v3, float x, float y)
	{
		if (v3 == null) return false;
		Vector3 v3To = new Vector3(x, y, v3.Value.z);
		for (int i = 0; i <= 10; i++) Press(Vector3.Lerp(v3.Value, v3To, i / 10f));
		Press(v3To);
		Release();
		return true;
	}
}
