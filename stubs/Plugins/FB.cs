// Stand-in for the Facebook SDK for Unity (FB, a sign-in service): signs in a stand-in user (env HOROSCHOOL_FB_USER_ID, default 100001).
using System;
using System.Collections.Generic;

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Error;	// null on success
	public string Text;
}

// Static state only: nothing is kept across runs.
public static class FB
{
	private static int s_PostCount;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	public static void Init(InitDelegate onInitComplete)
	{
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		string id = Environment.GetEnvironmentVariable("HOROSCHOOL_FB_USER_ID");
		UserId = string.IsNullOrEmpty(id) ? "100001" : id;
		AccessToken = "token-" + UserId;
		IsLoggedIn = true;
		Reply(callback, new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", UserId }, { "access_token", AccessToken } });
	}

	public static void Feed(string message, string linkName, string link, string picture, string linkCaption,
		string linkDescription, FacebookDelegate callback)
	{
		Console.WriteLine("FB.Feed: " + message + " | " + linkName + " | " + link);
		s_PostCount++;
		Reply(callback, new Dictionary<string, object> { { "id", UserId + "_" + s_PostCount } });
	}

	private static void Reply(FacebookDelegate callback, Dictionary<string, object> result)
	{
		if (callback != null) callback(new FBResult { Text = MiniJSON.Json.Serialize(result) });
	}
}
