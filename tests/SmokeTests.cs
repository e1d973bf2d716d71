using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void IntroPlaysTheMovieAndShowsTheTitle()
	{
		Play.Start();
		string shown = Play.Run("frames 60", "screen");
		Assert.Contains("768_1024.mp4", iPhoneUtils.moviesPlayed);
		Assert.Contains("scene TitleScreen", shown);
		Assert.Contains("LEVEL SELECT", shown);
		Assert.Empty(Host.Exceptions);
	}
}
