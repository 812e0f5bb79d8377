/*
 * Checks the cube game's rules by driving a Host with text commands such as "new game", "drag" and
 * "spin", using JobTests helpers to build hosts, read piece poses and solve from one turn.
 * PlayerPrefs values set in the restart callback shape the best-time and solved-state checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, where a fault could hide.
/// </summary>
public class RuleTests {

	[Theory]
	[InlineData("drag -1 1 -1 1")]
	[InlineData("drag 5 5 6 6")]
	public void Job05_ADragThatGoesNowhere_TurnsNothingAndTheNextDragStillTurns(string drag){
		Host host = JobTests.Fresh();
		host.Run("new game");
		string before = JobTests.Poses(host, 0);
		host.Run(drag);
		Assert.Equal(before, JobTests.Poses(host, 0));
		// A drag that goes nowhere must not leave the move clip as the last sound played.
		Assert.NotEqual(host.gameControl.moveClip, host.gameControl.GetComponent<AudioSource>().lastPlayed);
		// A real drag afterwards must still turn the cube.
		host.Run("drag -1 1 1 1");
		Assert.NotEqual(before, JobTests.Poses(host, 0));
	}

	[Theory]
	[InlineData("", "drag -1 1 1 1", 1)]
	[InlineData("", "drag -1 1 -1 -1", 0)]
	[InlineData("spin -36 0", "drag -1 1 -1 -1", 2)]
	public void Job05_ADragAlongEachAxis_TurnsItsLayerAboutThatAxis(string spin, string drag, int axis){
		Host host = JobTests.Fresh();
		host.menuControl.LoadGame();
		if (spin != "")
			host.Run(spin);
		Transform[] pieces = JobTests.Pieces(host, 0).Select(piece => piece.transform).ToArray();
		Vector3[] before = pieces.Select(piece => piece.localPosition).ToArray();
		host.Run(drag);
		// Indices of the pieces whose local position changed; one layer turn moves exactly four.
		int[] moved = Enumerable.Range(0, pieces.Length).Where(i => pieces[i].localPosition != before[i]).ToArray();
		Assert.Equal(4, moved.Length);
		float[] Along(Vector3 v) => new[] { v.x, v.y, v.z };
		// Each moved piece keeps its coordinate on the tested axis (0 is x, 1 is y, 2 is z), and
		// all share one value, so a single layer turned.
		Assert.All(moved, i => Assert.Equal(Along(before[i])[axis], Along(pieces[i].localPosition)[axis]));
		Assert.Single(moved.Select(i => Along(before[i])[axis]).Distinct());
	}

	[Fact]
	public void Job07_ABestTimeThatIsNotBeaten_Stays(){
		Host host = JobTests.SolveFromOneTurn(0, restarted => {
			PlayerPrefs.SetInt("bestTime0", 1);
			PlayerPrefs.SetInt("time0", 100);
		});
		// The stored best time of 1 second shows as "0 : 01", and the slower final time does not
		// replace it.
		Assert.Equal("0 : 01", host.gameControl.bestTimeText.text);
		Assert.NotEqual("0 : 01", host.gameControl.finalTimeText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("bestTime0"));
	}

	[Fact]
	public void Job07_TheFourCubeWithItsTurnsRightButCentresSwapped_IsNotSolved(){
		Host host = JobTests.SolveFromOneTurn(2, restarted => {
			// Single-colour pieces at y = -1 are the bottom centres; swapping the first and last
			// leaves every turn right.
			CuboClass[] centres = JobTests.Pieces(restarted, 2).Where(p => p.colors.Length == 1 && p.transform.localPosition.y == -1).ToArray();
			(centres[0].colors, centres[^1].colors) = (centres[^1].colors, centres[0].colors);
		});
		Assert.False(host.gameControl.gameEnded);
		// The cube is not ended, and "saved2" stays 1.
		Assert.Equal(1, PlayerPrefs.GetInt("saved2"));
	}
}
