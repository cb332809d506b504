// The player's hands in the world, as the host gives them: the held stick walks, a swipe turns the camera, jump, an animal's
// sight, and links that leave the app and come back.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
	public class HandsTests : GameTest
	{
		/// <summary>
		/// Read from the controller each time, so positions taken before and after an action can be
		/// compared.
		/// </summary>
		private static Vector3 Position
		{
			get { return UserControlPerson.instance.position; }
		}

		[Fact]
		public void AHeldStickWalksThePlayerForwardOnTheGround()
		{
			StartIsland(0, true);
			var start = Position;

			Player.Do("hold", "panelController 0 100 2");

			// Only forward motion along z is checked (5 to 15 units), with the height kept equal
			// to one decimal place.
			Assert.InRange(Position.z - start.z, 5f, 15f);
			Assert.Equal(start.y, Position.y, 1);
			Assert.True(UserControlPerson.instance.m_Character.isGrounded);
		}

		[Fact]
		public void ASwipeTurnsTheCamera()
		{
			StartIsland(0, true);
			var camera = UserControlPerson.instance.m_CameraController.transform;
			var heading = camera.eulerAngles.y;

			Player.Do("hold", "panelOnPointerEvent 300 0 0.5");

			// Adding 360 before the modulo keeps the turn positive when the yaw wraps. E.g. from
			// 350 to 20 gives (20 - 350 + 360) % 360 = 30, inside 20 to 40.
			Assert.InRange((camera.eulerAngles.y - heading + 360f) % 360f, 20f, 40f);
			// The swipe must turn the view without moving the player along z from the spawn point.
			Assert.Equal(0f, Position.z - GetSpawnPoint.GetPoint().z, 1);
		}

		[Fact]
		public void AJumpLeavesTheGroundAndLands()
		{
			StartIsland(0, true);
			var ground = Position.y;
			var highest = ground;
			// Samples the height after every engine update, because the tap runs the jump's frames
			// itself and the player is back on the ground when it returns.
			System.Action watch = () => highest = Mathf.Max(highest, Position.y);
			EngineLoop.AfterUpdate += watch;

			Player.Do("tap", "BtnJump");
			EngineLoop.AfterUpdate -= watch;

			Assert.InRange(highest - ground, 0.3f, 3f);
			Assert.Equal(ground, Position.y, 1);
		}

		[Fact]
		public void AnAnimalsSightTakesThePlayerInWhenHeComesNearAndLetsHimGoWhenHeLeaves()
		{
			StartIsland(0, true);
			// The sight is the AnimalsAutoTarget whose parent is named Lion, and it starts with
			// nothing in Resources.
			var sight = Object.FindObjectsOfType<AnimalsAutoTarget>().First(target => target.transform.parent.name == "Lion");
			Assert.Empty(sight.Resources);

			// Three units beside the sight, one step is enough for the player to become its only
			// entry, tagged Player.
			UserControlPerson.instance.SetPosition(sight.transform.position + new Vector3(3f, 0f, 0f), Quaternion.identity);
			EngineLoop.Step();
			Assert.Equal("Player", Assert.Single(sight.Resources).tag);

			// Back at the spawn point, one step later the list is empty again.
			UserControlPerson.instance.SetPosition(GetSpawnPoint.GetPoint(), Quaternion.identity);
			EngineLoop.Step();
			Assert.Empty(sight.Resources);
		}

		[Fact]
		public void ATargetLeftBehindTheCameraIsShownByTheMarker()
		{
			StartIsland(0, true);
			var target = SceneController.instance.targetUI;
			// as the tutorial's search points at a tree ahead
			target.SetTargetPosition(Position + new Vector3(0f, 10f, 40f), TargetUI.TargetAnimationType.Axe);
			// While the target is ahead of the player, the marker stays hidden.
			EngineLoop.Run(0.5f);
			Assert.False(target.marker.gameObject.activeSelf);

			// Moving 80 units forward puts the target, set 40 ahead, behind the player. The marker
			// then shows and no active AxeTarget sprite remains.
			UserControlPerson.instance.SetPosition(Position + new Vector3(0f, 0f, 80f), Quaternion.identity);
			EngineLoop.Run(0.5f);

			Assert.True(target.marker.gameObject.activeSelf);
			Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), sprite => sprite.name == "AxeTarget(Clone)" && sprite.gameObject.activeInHierarchy);
		}

		[Fact]
		public void TwoLinksInARowBothOpen()
		{
			StartIsland(0, true);
			Player.Do("tap", "BtnSettings");

			// Each link button sets lastOpenedURL, so the second assert shows that a tap right
			// after the first link still opens its own.
			Player.Do("tap", "BtnVK");
			Assert.Equal(GameURL.urlVK(true), Application.lastOpenedURL);
			Player.Do("tap", "BtnFB");

			Assert.Equal(GameURL.urlFB(true), Application.lastOpenedURL);
		}
	}
}
