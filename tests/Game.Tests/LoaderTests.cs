using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class LoaderTests : GameTest {
		[Fact]
		public void FirstStartGoesThroughTheSplashToTheMenu() {
			Load(0);
			Run("wait 4");
			Assert.Equal(1, Application.loadedLevel);
		}
	}
}
