using UnityEngine;

/// <summary>
/// Opens a Facebook session that may post to the player's wall.
/// </summary>
public static class FacebookSocial
{
	public static void LoginPermissions()
	{
		FacebookAndroid.loginWithPublishPermissions(new string[]{"publish_actions"});
	}
}
