/*
 * Each test starts the player on a scene with a script of commands (waits, taps, drags, key and
 * mouse events, show) and options such as --scene, --screen and --seed, then reads the lines the
 * player reports. Order is checked by comparing the frames that Frame returns for reports such as
 * audio, scene, hit and anim. State is checked from object dumps taken at each show, picked by
 * index, and from the GUI entries.
 */
using System.Linq;
using Xunit;

// One test for each part of the game, each through the player's scene and commands.
public class FeatureTests
{
	// Rubbing left and right in one touch, twelve strokes of 500 pixels.
	const string Rub = "drag 100 500 600 500 100 500 600 500 100 500 600 500 100 500 600 500 100 500 600 500 100 500 600 500 100 500 10; ";

	[Fact]
	public void SplashTouchFadesOutToTheTitle()
	{
		Run run = new Run("wait 10; tap 384 512; wait 420");
		Assert.True(run.Frame("audio btn_se") < run.Frame("scene EmeraciteMine"));
		Assert.True(run.Frame("scene EmeraciteMine") > 400);
	}

	[Fact]
	public void TitleButtonsLoadTheirSceneOpenTheSiteAndBackQuits()
	{
		Run run = new Run("wait 5; tap 384 882; tap 384 642; wait 220", "--scene", "EmeraciteMine");
		Assert.True(run.Has("url http://www.studio.example/"));
		Assert.True(run.Has("scene Viewer"));
		Run back = new Run("wait 5; key Escape; wait 5", "--scene", "EmeraciteMine");
		// A report line starts with its frame, so the second word of the last line is the event.
		Assert.Equal("quit", back.Lines.Last().Split(' ')[1]);
	}

	[Fact]
	public void AdBannerSizeFollowsTheScreenWidth()
	{
		string call = "ad jp.radiumsoftware.unityplugin.admob.AdBannerController.resetkBanner(YOUR_ADMOB_PUBLISHER_ID, ";
		// 800 is the edge: a width of 800 is passed on as it is, while one pixel less gives 320.
		Assert.True(new Run("wait 2", "--scene", "EmeraciteMine", "--screen", "800x1280").Has(call + "800)"));
		Assert.True(new Run("wait 2", "--scene", "EmeraciteMine", "--screen", "799x1280").Has(call + "320)"));
	}

	[Fact]
	public void DeviceMenuResetsTheCameraAndGoesBackToTheTitle()
	{
		Run run = new Run("wait 5; drag2 200 500 600 500 200 600 600 600 10; wait 60; show; tap 701 35; wait 2; show; tap 70 35; wait 420", "--scene", "Viewer");
		Assert.NotEqual(0f, Run.Vec(run.Object("Main Camera", 0), "rot")[1]);
		// The reset pose follows from Viewer's values: y = 6.45 + 14.3·sin 10° ≈ 8.93 and z =
		// -14.3·cos 10° ≈ -14.08, with a pitch of 10°.
		Assert.Equal(new float[] { 0f, 8.93f, -14.08f }, Run.Vec(run.Object("Main Camera", 1), "pos"));
		Assert.Equal(new float[] { 10f, 0f, 0f }, Run.Vec(run.Object("Main Camera", 1), "rot"));
		Assert.True(run.Has("audio btn_se_cancel"));
		Assert.True(run.Has("scene EmeraciteMine"));
	}

	[Fact]
	public void ViewerDragFeedsTheMouthWhichBitesAndChews()
	{
		Run run = new Run("wait 5; drag 384 900 384 100 8; drag 384 900 384 100 8; drag 384 900 384 100 8; wait 20; show; wait 90; drag 384 900 384 100 8; drag 384 900 384 100 8; drag 384 900 384 100 8", "--scene", "Viewer");
		int near = run.Frame("hit chikuwa3_atari MouthNear"), mouth = run.Frame("hit chikuwa3_atari Mouth");
		Assert.True(near > 0 && mouth > near);
		Assert.Equal(mouth + 1, run.Frame("audio audio_b"));
		float mouthVertex = Run.Vec(run.Object("Face", 0), "mesh")[1];
		// Keyframes puts the mouth vertex at y = k, so a value between 3 and 4 means the face is
		// blended between keys 3 and 4.
		Assert.InRange(mouthVertex, 3f, 4f);
		Assert.InRange(Run.Vec(run.Object("EyeL", 0), "rot")[1], 345f, 355f);
		Assert.Equal(2, run.Lines.Count(l => l.EndsWith(" hit chikuwa3_atari Mouth")));
	}

	[Fact]
	public void OrbitTurnsZoomsAndPansWithinLimitsAndTheHeadFollows()
	{
		Run run = new Run("wait 5; drag 300 500 500 500 10; wait 60; show; drag2 384 500 384 100 384 524 384 924 10; drag2 384 500 384 100 384 524 384 924 10; wait 60; show", "--scene", "Orbit");
		float[] cam = Run.Vec(run.Object("Main Camera", 0), "pos");
		float headYaw = Run.Vec(run.Object("Head", 0), "rot")[1];
		Assert.True(cam[0] < -5f, "one finger turns the camera");
		Assert.InRange(headYaw, 190f, 260f);
		float[] zoomed = Run.Vec(run.Object("Main Camera", 1), "pos");
		// Checked to one decimal place against the reset point.
		Assert.Equal(40f, new UnityDistance(zoomed).From(0f, 6.45f, 0f), 1);
		string pan = "drag2 100 500 700 500 100 600 700 600 20; ";
		Run panned = new Run("wait 5; " + pan + pan + pan + pan + pan + "wait 60; show", "--scene", "Orbit");
		Assert.Equal(-10f, Run.Vec(panned.Object("Main Camera"), "pos")[0]);
		Run cursor = new Run("mouse 400 400; wait 12; show; wait 60; show; press 0; wait 1; release 0; wait 1", "--scene", "Orbit");
		Assert.EndsWith("inset 16 80 32 32 on", cursor.Object("Cursor"));
		// Values above 20 are eye heights, since Keyframes puts the eye vertex at 20 + k.
		Assert.Equal(new float[] { 0f, 20.99f, 0f, 0f, 20.2f, 0f }, Run.Vec(cursor.Object("Face", 0), @"mesh \([^)]*\)").Concat(Run.Vec(cursor.Object("Face", 1), @"mesh \([^)]*\)")));
		Assert.True(cursor.Has("log Locking cursor"));
	}

	[Fact]
	public void StrokeGameEatsOnAPromptAndTalliesAtTimeUp()
	{
		Run run = new Run("wait 5; tap 384 672; wait 240; " + Rub + "wait 5; show; fingers 4 1; wait 200; show", "--scene", "Stroke", "--seed", "1");
		Assert.True(run.Frame("audio game_start") < run.Frame("audio game_bgm"));
		Assert.True(run.Frame("hit chikuwa3_atari MouthNear") < run.Frame("audio eat_se"));
		// step_font[ comes from Placeholders, which names a blank array element after its field
		// and index.
		Assert.Contains(run.Gui(0), g => g.StartsWith("step_font["));
		Assert.True(run.Frame("audio eat_se") < run.Frame("audio game_end"));
		Assert.Contains("t0[1] 463 302 256 128", run.Gui());
		Assert.Contains("time_up 320 640 128 64", run.Gui());
	}

	[Fact]
	public void CatchGameEatsAChikuwaAndAHammerHurts()
	{
		Run run = new Run("wait 5; tap 384 672; wait 600", "--scene", "Catch");
		int eat = run.Frame("hit Mouth chikuwa(Clone)");
		Assert.True(eat > 0);
		Assert.Equal(eat + 1, run.Frame("anim Character p2"));
		Assert.True(run.Frame("anim Character p4") > 0);
	}

	[Fact]
	public void RenderQueuesAreSetOnLoad()
	{
		Run run = new Run("wait 1; show", "--scene", "Viewer");
		// RenderQueue and RenderQueue2 each have two materials, and only the first leaves the
		// default 2000; the child's two materials both reach 3000.
		Assert.Contains("tex queue queue 3000 tex queue queue 2000", run.Object("RenderQueue"));
		Assert.Contains("tex queue2 queue 3100 tex queue2 queue 2000", run.Object("RenderQueue2"));
		Assert.Contains("tex group queue 3000", run.Object("RenderQueueGroup"));
		Assert.Contains("tex child queue 3000 tex child queue 3000", run.Object("RenderQueueChild"));
	}
}

struct UnityDistance
{
	readonly float[] p;
	public UnityDistance(float[] p) { this.p = p; }
	/// <summary>
	/// Euclidean distance from (x, y, z) to the first three values; for example, (0, 8.93, -14.08)
	/// is about 14.30 from (0, 6.45, 0).
	/// </summary>
	public float From(float x, float y, float z)
	{
		return (float)System.Math.Sqrt((p[0] - x) * (p[0] - x) + (p[1] - y) * (p[1] - y) + (p[2] - z) * (p[2] - z));
	}
}
