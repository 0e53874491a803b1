// Stand-in for the Upsight ad and analytics SDK: an ad service is not rebuilt. It keeps a readable
// list of the calls it got, prints each, and shows no content. See README.
using System;
using System.Collections.Generic;

public static class Upsight
{
	/// <summary>
	/// Each call as "init", "requestAppOpen" or "sendContentRequest placement".
	/// </summary>
	public static readonly List<string> calls = new List<string>();

	static void Got(string call)
	{
		Console.WriteLine("Upsight: " + call);
		calls.Add(call);
	}

	public static void init(string appToken, string appSecret, string gcmProjectNumber)
	{
		Got("init");
	}

	public static void requestAppOpen()
	{
		Got("requestAppOpen");
	}

	public static void sendContentRequest(string placementID, bool showsOverlayImmediately, bool shouldAnimate, Dictionary<string, object> dimensions)
	{
		Got("sendContentRequest " + placementID);
	}
}
