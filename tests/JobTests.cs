using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void SplashShowsLoadingThenCamp()
	{
		using Play play = new Play();
		play.Do("wait 1");
		Assert.Contains("GUITexture: logo", play.Screen);
		play.Do("wait 5.95");
		Assert.Contains("Label: Loading, please wait... 100%", play.Screen);
		play.Do("wait 0.5");
		Assert.Contains("Scene: Camp", play.Output.ToString());
		Assert.Equal(0, Engine.Exceptions);
	}
}
