// Stand-in for the Facebook plugin: the events its post dialog raises.
using System;

public static class FacebookManager
{
	public static event Action dialogCompletedEvent;
	public static event Action dialogDidNotCompleteEvent;
	public static event Action<string> dialogFailedEvent;

	internal static void DialogCompleted()
	{
		if (dialogCompletedEvent != null) dialogCompletedEvent();
	}

	internal static void DialogFailed(string error)
	{
		if (dialogFailedEvent != null) dialogFailedEvent(error);
	}
}
