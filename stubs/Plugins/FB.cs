// Stand-in for the Facebook SDK for Unity (FB, a sign-in service): signs in a stand-in user (env HOROSCHOOL_FB_USER_ID, default 100001).
using System;

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Error;	// null on success
}

// Static state only: nothing is kept across runs.
public static class FB
{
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
		Reply(callback);
	}

	public static void Feed(string message, string linkName, string link, string picture, string linkCaption,
		string linkDescription, FacebookDelegate callback)
	{
		Console.WriteLine("FB.Feed: " + message + " | " + linkName + " | " + link);
		Reply(callback);
	}

	private static void Reply(FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult());
	}
}
