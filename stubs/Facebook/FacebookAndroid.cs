// Stand-in for the Facebook plugin: a session opened by login, and posts written to standard output.
using System;

public static class FacebookAndroid
{
	static bool session;

	public static bool isSessionValid()
	{
		return session;
	}

	public static void loginWithPublishPermissions(string[] permissions)
	{
		Console.Out.WriteLine("[facebook] login");
		session = true;
	}

	public static void logout()
	{
		session = false;
	}

	public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption)
	{
		if (!session)
		{
			FacebookManager.DialogFailed("no session");
			return;
		}
		Console.Out.WriteLine("[facebook] " + linkName + ": " + caption);
		FacebookManager.DialogCompleted();
	}
}
