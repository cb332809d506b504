/*
 * Puts a PanelSystemMsg into the scene and lets one engine step hide it. It then checks that
 * WorldEvents.SystemMsg shows the panel with the given text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Survival.Tests
{
	public class GameEventTests : GameTest
	{
		[Fact]
		public void SystemMessageReachesItsPanel()
		{
			var panel = new GameObject("PanelSystemMsg", typeof(RectTransform)).AddComponent<PanelSystemMsg>();
			SceneManager.Fill(panel.gameObject);
			EngineLoop.Step();
			Assert.False(panel.gameObject.activeSelf);

			WorldEvents.SystemMsg("Cannot do it here");

			Assert.True(panel.gameObject.activeSelf);
			Assert.Equal("Cannot do it here", panel.textMsg.text);
		}
	}
}
