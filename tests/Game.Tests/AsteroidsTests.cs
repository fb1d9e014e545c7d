using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AsteroidsTests
	{
		static void MoveTo(Vector3 world)
		{
			Vector3 screen = Camera.main.WorldToScreenPoint(world);
			Input.SetMousePosition(screen.x, screen.y);
			Engine.Run(2);
		}

		[Fact]
		public void ShotsScoreAndDestroyAlienThenAliensEndTheGame()
		{
			Engine.Load("Asteroids");
			PlayerControl player = Object.FindObjectOfType<PlayerControl>();
			MoveTo(new Vector3(0, -5, 0));
			Input.SetKey(KeyCode.Mouse0, true);
			Engine.Run(30);
			Input.SetKey(KeyCode.Mouse0, false);
			Engine.Run(30);

			Assert.Equal("Score: 3", player.ScoreText.text);
			Assert.Null(GameObject.Find("Alien1"));
			Assert.NotNull(GameObject.Find("ExplosionParticles(Clone)"));
			Engine.Run(70);
			Assert.Null(GameObject.Find("ExplosionParticles(Clone)"));

			foreach (Vector3 alien in new[] { new Vector3(-4, 4, 0), new Vector3(-4, 4, 0), new Vector3(4, 4, 0), new Vector3(4, 4, 0) })
			{
				MoveTo(alien);
				MoveTo(Vector3.zero);
			}
			Assert.Equal("Lives: 1", player.HitPointText.text);
			MoveTo(new Vector3(4, 4, 0));
			Assert.Equal("GAME OVER", player.HitPointText.text);
			Assert.False(player.gameObject.activeSelf);
		}

		static MousePathShared PathReader(params float[] ys)
		{
			EngineLoop.Reset();
			MousePath path = new GameObject("Path").AddComponent<MousePath>();
			path.RuntimeAnimate = false;
			path.CoordCount = ys.Length;
			path.CoordX = new float[ys.Length];
			path.CoordY = ys;
			path.CoordAngle = new float[ys.Length];
			for (int i = 0; i < ys.Length; i++) path.CoordX[i] = 2 * i;
			MousePathShared shared = new GameObject("Shot").AddComponent<MousePathShared>();
			shared.MousePathObject = path.gameObject;
			shared.AnimateRotation = false;
			shared.RuntimePauseOnStart = true;
			Engine.Run(1);
			return shared;
		}

		[Fact]
		public void PathIsReadByOffsetAndInterpolatedByTime()
		{
			MousePathShared shared = PathReader(0f, -1f, -4f);
			Assert.Equal(4f, shared.GetMousePathX(2));
			Assert.Equal(4f, shared.GetMousePathY(2));
			Assert.Equal(3f, shared.GetMousePathXInterpolated(1.5f), 3);

			shared.JumpToMousePathInterpolated(1.5f);
			Assert.Equal(new Vector3(3f, 2.5f, 0f), shared.transform.localPosition);
			Assert.Equal(1, shared.DemoObjectOffset);
			// Time past the end wraps round to the start.
			shared.JumpToMousePath(4);
			Assert.Equal(new Vector3(2f, 1f, 0f), shared.transform.localPosition);
		}

		[Fact]
		public void PausedPathHoldsItsPlaceUntilResumedAndStopsAtItsEnd()
		{
			MousePathShared shared = PathReader(0f, -1f, -2f, -3f);
			Engine.Run(3);
			Assert.Equal(new Vector3(0f, 0f, 0f), shared.transform.localPosition);

			shared.SharedMousePathResume();
			Engine.Run(2);
			Assert.Equal(new Vector3(2f, 1f, 0f), shared.transform.localPosition);
			Engine.Run(5);
			Assert.Equal(new Vector3(6f, 3f, 0f), shared.transform.localPosition);
			Assert.False(shared.RuntimeAnimateTemp);
		}
	}
}
