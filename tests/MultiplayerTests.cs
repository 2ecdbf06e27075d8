using System.Collections.Generic;
using System.Linq;
using Multiplayer;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class MultiplayerTests
	{
		readonly ITestOutputHelper m_out;
		public MultiplayerTests(ITestOutputHelper o) { m_out = o; }

		// The flicks a player makes on the lower screen, and how each turns the block seen from the runway camera.
		static readonly string[] Flicks = { "swipe 360 300 360 700", "swipe 360 700 360 300", "swipe 600 400 120 400", "swipe 120 400 600 400" };
		static readonly Quaternion[] Turns = { Quaternion.Euler(90, 0, 0), Quaternion.Euler(-90, 0, 0), Quaternion.Euler(0, 90, 0), Quaternion.Euler(0, -90, 0) };

		/// <summary>Starts Multiplayer from the Title; the player is in a room of their own.</summary>
		static Game Lobby()
		{
			return new Game().Run("click MultiButton", "wait 2");
		}

		/// <summary>The flicks that turn the block into the pose of the current goal.</summary>
		static IEnumerable<string> FlicksToGoal()
		{
			GameObject block = Object.FindObjectOfType<GameControl>().RotateTarget;
			Quaternion goal = Quaternion.Euler(Camera.main.GetComponent<CheckClear>().GetClearRotation());
			var paths = new Queue<KeyValuePair<Quaternion, List<int>>>();
			paths.Enqueue(new KeyValuePair<Quaternion, List<int>>(block.transform.rotation, new List<int>()));
			while (true)
			{
				var p = paths.Dequeue();
				if (Quaternion.Angle(p.Key, goal) < 5) return p.Value.Select(i => Flicks[i]);
				for (int i = 0; i < 4; i++) paths.Enqueue(new KeyValuePair<Quaternion, List<int>>(Turns[i] * p.Key, p.Value.Concat(new[] { i }).ToList()));
			}
		}

		[Fact]
		public void Explore()
		{
			using (var g = Lobby())
			{
				g.Run("click PlayButton", "wait 5.1");
				for (int i = 0; i < 12; i++)
				{
					int index = Camera.main.GetComponent<MapControl>().TargetIndex;
					g.Run(FlicksToGoal().ToArray());
					while (Camera.main.GetComponent<MapControl>().TargetIndex == index && Camera.main.GetComponent<GameControl>().Status == GameControl.GameStatus.STAT_GAME) g.Run("frames 10");
				}
				g.Run("wait 6", "show", "prefs");
				m_out.WriteLine(g.Log);
			}
		}
	}
}
