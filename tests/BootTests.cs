/*
 * Boots a fresh phone and checks the start: the splash is on screen at once, and two seconds later
 * scene 1 is active, the splash is gone, and the connect call was sent before the notification
 * permission.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityGame.Utility;
using Xunit;

namespace Tests
{
	public class BootTests
	{
		[Fact]
		public void Scene0SetsUpTheSdksAndLoadsScene1WhileTheSplashFadesAway()
		{
			using var phone = new Phone();
			Assert.NotNull(Object.FindObjectOfType<Splash>());
			phone.Do("wait 2");
			Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
			Assert.Null(Object.FindObjectOfType<Splash>());
			Assert.Contains("Tenjin.Connect", Sdk.Sent);
			Assert.True(Sdk.Sent.IndexOf("Plugins.PermitNotification") > Sdk.Sent.IndexOf("Tenjin.Connect"));
			Assert.Empty(Engine.Errors);
		}
	}
}
