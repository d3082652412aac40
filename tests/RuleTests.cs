/*
 * Pins down the rules the game's scripts keep, each by running the player on a scene with a
 * command script and reading its reports. The rules cover which stroke prompts appear and what
 * clears them, how the grade and the saved high score are set, when the viewer character changes,
 * and how lives work in the catch game. They also cover the limits on the mouth, the camera
 * distance, the launcher's aim and the head's bend.
 */
using System.IO;
using System.Linq;
using Xunit;

// The rules that the game's parts rest on, through the player's scenes and commands.
public class RuleTests
{
	// A counter-clockwise (left) and a clockwise (right) loop of four strokes, 600 pixels a side.
	const string LeftLoop = "drag 700 300 100 300 100 900 700 900 700 300 10; ";
	const string RightLoop = "drag 100 300 700 300 700 900 100 900 100 300 10; ";
	// Rubbing up-right and down-left in one touch, as stage 2's first prompt with seed 0 asks.
	const string DiagonalRub = "drag 200 800 600 400 200 800 600 400 200 800 600 400 200 800 600 400 200 800 600 400 200 800 600 400 200 800 10; ";
	/// <summary>
	/// The same turn as LeftLoop but with sides of 100 pixels, to show that a loop this small is
	/// not counted.
	/// </summary>
	const string SmallLeftLoop = "drag 400 300 300 300 300 400 400 400 400 300 10; ";
	const string StartStroke = "wait 5; tap 384 672; wait 240; ";

	static string Prompt(Run run, int show = -1)
	{
		// The prompt is the name of the first GUI entry starting with pl_, which is the word
		// before its first space.
		return run.Gui(show).First(g => g.StartsWith("pl_")).Split(' ')[0];
	}

	[Fact]
	public void StrokePromptsNeverRepeatAndStageOneDrawsFromTheFirstFour()
	{
		string[] stageOne = { "pl_rightleft", "pl_roop_right", "pl_roop_left" };
		for (int seed = 0; seed < 6; seed++)
			Assert.Contains(Prompt(new Run(StartStroke + "show", "--scene", "Stroke", "--seed", seed.ToString())), stageOne);
		Run run = new Run(StartStroke + "show; " + LeftLoop + LeftLoop + LeftLoop + "wait 5; show", "--scene", "Stroke", "--seed", "2");
		// With seed 2 the first prompt is the left loop, and after three such loops the next
		// prompt is a different one.
		Assert.Equal("pl_roop_left", Prompt(run, 0));
		Assert.NotEqual("pl_roop_left", Prompt(run));
	}

	[Fact]
	public void StrokeEatNeedsThePromptedLoopThreeTimesWithAStrokeOf80()
	{
		// Three near misses: loops that are too small, loops in the wrong direction, and one loop
		// short.
		Run small = new Run(StartStroke + SmallLeftLoop + SmallLeftLoop + SmallLeftLoop + SmallLeftLoop + "wait 5", "--scene", "Stroke", "--seed", "2");
		Assert.False(small.Has("audio eat_se"));
		Run wrongWay = new Run(StartStroke + RightLoop + RightLoop + RightLoop + "wait 5", "--scene", "Stroke", "--seed", "2");
		Assert.False(wrongWay.Has("audio eat_se"));
		Run twice = new Run(StartStroke + LeftLoop + LeftLoop + "wait 5", "--scene", "Stroke", "--seed", "2");
		Assert.False(twice.Has("audio eat_se"));
	}

	[Fact]
	public void StrokeGradeBannerFollowsTheTimeSinceThePrompt()
	{
		Run quick = new Run(StartStroke + LeftLoop + LeftLoop + LeftLoop + "wait 5; show", "--scene", "Stroke", "--seed", "2");
		Assert.Contains(quick.Gui(), g => g.StartsWith("step_font[1] "));
		// The same three loops after 60 more frames get grade 2 instead of 1.
		Run slow = new Run(StartStroke + "wait 60; " + LeftLoop + LeftLoop + LeftLoop + "wait 5; show", "--scene", "Stroke", "--seed", "2");
		Assert.Contains(slow.Gui(), g => g.StartsWith("step_font[2] "));
	}

	[Fact]
	public void HighScoreIsSavedFromStageTwoOnAndOnlyWhenBeaten()
	{
		string end = "wait 5; fingers 4 1; wait 200; ";
		// Stage one clears its prompt with three right loops and stage two with the diagonal rub,
		// so the run has two eats and a score of 2.
		string twoStages = StartStroke + RightLoop + RightLoop + RightLoop + end + "tap 384 672; wait 10; " + StartStroke + DiagonalRub + end;
		string prefs = Path.GetTempFileName();
		Run run = new Run(twoStages, "--scene", "Stroke", "--seed", "0", "--prefs", prefs);
		Assert.Equal(2, run.Lines.Count(l => l.EndsWith(" audio eat_se")));
		Assert.Single(run.Lines, l => l.Contains(" prefs "));
		// The only prefs write comes after the last game_end, under the key hisocre.
		Assert.True(run.Frame("prefs hisocre=2") > run.Lines.Where(l => l.EndsWith(" audio game_end")).Select(l => int.Parse(l.Split(' ')[0])).Last());
		Assert.Contains("hisocre=2", File.ReadAllText(prefs));
		// A stored 5 beats the new 2, so the second run writes nothing.
		File.WriteAllText(prefs, "hisocre=5\n");
		Run beaten = new Run(twoStages, "--scene", "Stroke", "--seed", "0", "--prefs", prefs);
		Assert.DoesNotContain(beaten.Lines, l => l.Contains(" prefs "));
	}

	[Fact]
	public void ViewerGrowsPastTheTenthBite()
	{
		string bite = "drag 384 900 384 100 8; drag 384 900 384 100 8; drag 384 900 384 100 8; wait 90; ";
		// Nine bites, a show, then the tenth bite: the state moves from p1 to pp1, and the face's
		// mouth vertex reaches y 2, which is key 2 of Keyframes.
		Run run = new Run("wait 5; " + string.Concat(Enumerable.Repeat(bite, 9)) + "show; " + bite + "show", "--scene", "Viewer");
		Assert.Equal(10, run.Lines.Count(l => l.EndsWith(" hit chikuwa3_atari Mouth")));
		Assert.Contains("anim p1", run.Object("Character", 0));
		Assert.Contains("anim pp1", run.Object("Character", 1));
		Assert.Equal(2f, Run.Vec(run.Object("Face", 1), "mesh")[1]);
	}

	[Fact]
	public void CatchGameLosesALifeAHitEndsAtNoneAndRestartsWithThree()
	{
		Run run = new Run("wait 5; tap 384 672; wait 1300; show; tap 384 672; wait 5; show; tap 384 672; wait 600", "--scene", "Catch");
		int[] hurts = run.Lines.Where(l => l.Contains(" anim Character ") && l.EndsWith("p4")).Select(l => int.Parse(l.Split(' ')[0])).ToArray();
		Assert.True(hurts.Length >= 4);
		Assert.True(hurts[1] - hurts[0] > 160, "no new hit before the hurt clip's 4 s");
		Assert.Contains(run.Gui(0), g => g.StartsWith("retry "));
		Assert.Contains(run.Gui(1), g => g.StartsWith("start "));
		// The fourth hurt comes after the button sound, so a restarted game can hurt again.
		Assert.True(hurts[3] > run.Frame("audio btn_se"));
	}

	[Fact]
	public void CatchMouthSlidesWithThePointerButNotPastFive()
	{
		// Thirty steps of 20 pixels to the left take the pointer to 384 - 600 = -216, yet the
		// mouth's x must stay between -5 and -3.
		string steps = string.Concat(Enumerable.Range(1, 30).Select(i => "mouse " + (384 - 20 * i) + " 500; wait 1; "));
		Run run = new Run("wait 5; tap 384 672; " + steps + "show; wait 400; show", "--scene", "Catch");
		float x = Run.Vec(run.Object("Mouth", 0), "pos")[0];
		Assert.InRange(x, -5f, -3f);
		foreach (string shot in run.Lines.Where(l => l.Contains(" object chikuwa(Clone) ") || l.Contains(" object hammer(Clone) ")))
		{
			float[] p = Run.Vec(shot, "pos");
			Assert.True(p[0] >= -30 && p[0] <= 30 && p[1] >= -5 && p[1] <= 30 && p[2] >= -30 && p[2] <= 60);
		}
	}

	[Fact]
	public void ViewerCameraDistanceStaysWithinFiveAndTwenty()
	{
		string push = "drag2 300 900 300 100 400 900 400 100 10; ";
		Run run = new Run("wait 5; " + push + push + push + "wait 60; show", "--scene", "Viewer");
		// Three pinches push the distance from (0, 6.45, 0) down to its floor of 5, checked to two
		// decimal places.
		Assert.Equal(5f, new UnityDistance(Run.Vec(run.Object("Main Camera"), "pos")).From(0f, 6.45f, 0f), 2);
	}

	[Fact]
	public void CatchRightButtonAimsTheLauncherAndTheNextShotFollows()
	{
		Run run = new Run("wait 5; tap 384 672; mouse 600 200; wait 1; press 1; wait 2; release 1; wait 40; show", "--scene", "Catch");
		string launcher = run.Object("Launcher");
		string rot = launcher.Substring(launcher.IndexOf(" rot "));
		// The launcher must have left its starting 90° pitch, shown as 89.98, and some clone must
		// carry its new rotation.
		Assert.NotEqual(" rot (89.98, 0.00, 0.00)", rot);
		Assert.Contains(run.Lines, l => l.Contains("(Clone) pos ") && l.Contains(rot));
	}

	[Fact]
	public void HeadFollowsTheCameraNoFurtherThanItsMaxBendingAngle()
	{
		Run run = new Run("wait 5; drag 300 500 700 500 10; wait 60; show; tap 701 35; wait 120; show", "--scene", "Orbit");
		// After the camera turns, the head is 75° to 80° off its resting 180° yaw. After the tap
		// at 701, 35, the same tap that resets the camera in the DeviceMenu test, the head is back
		// within 5° of 180°.
		Assert.InRange(System.Math.Abs(Run.Vec(run.Object("Head", 0), "rot")[1] - 180f), 75f, 80f);
		Assert.InRange(Run.Vec(run.Object("Head", 1), "rot")[1], 175f, 185f);
	}
}
