/*
 * Plays the game end to end: each test feeds text commands to Program.Run through Play, which
 * gathers everything printed plus the screen from Engine.Render after each command, then asserts
 * on substrings of that text, on static instances such as Ball.instance and AdmobManager.instance,
 * and on AdMobAndroid.log. Play never resets the game, so a later Play call in the same test
 * carries on from the scene, ball and popups the earlier calls left. The constructor gives each
 * test its own copy of the stubs/www tree, its own prefs path and a fixed random seed, and Dispose
 * deletes them. Tests run one at a time because they share Console.Out, environment variables and
 * the static random state.
 */
using System;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs, played through the host's scenes and commands as a player plays them.
public class GameTests : IDisposable {
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets a fresh temporary folder here.
	/// </summary>
	readonly string dir = Directory.CreateTempSubdirectory().FullName;

	// Each test has its own saved prefs, its own copy of what the servers answer, and one seed.
	public GameTests() {
		// Walks up from the test binaries until a folder holds stubs/www; if none does,
		// GetDirectoryName reaches null at the root and Path.Combine throws.
		string served = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(served, "stubs", "www")))
			served = Path.GetDirectoryName(served);
		served = Path.Combine(served, "stubs", "www");
		// Copies the whole tree so a test can overwrite a served file, as the promo image test
		// does, without changing the shared stubs.
		foreach (string file in Directory.GetFiles(served, "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine(dir, "www", Path.GetRelativePath(served, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		// Both paths are set before any command runs, so the first scene load already sees this
		// test's files and prefs.
		Environment.SetEnvironmentVariable("UNITY_WWW_ROOT", Path.Combine(dir, "www"));
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(dir, "prefs"));
		// A fixed seed makes each run draw the same random numbers, so exact positions and texts
		// can be asserted.
		UnityEngine.Random.seed = 1;
	}

	public void Dispose() { Directory.Delete(dir, true); }

	// Runs the commands and gives back all that was printed: the game's output and the screens.
	static string Play(params string[] commands) {
		// Console.Out is swapped for a buffer, so printed lines and screens end up interleaved in
		// command order; the finally block puts the console back even if a command throws.
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try {
			foreach (string command in commands) {
				Program.Run(command);
				output.Write(Engine.Render());
			}
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// This only works once a scene with an object named Game is loaded.
	/// </summary>
	static Game Game() { return GameObject.Find("Game").GetComponent<Game>(); }

	[Fact]
	public void AShotBetweenThePostsIsAGoal() {
		// The scene is loaded in a separate call so the ball that exists before the kick can be
		// captured and compared later.
		Play("load Game");
		Ball first = Ball.instance;
		string screen = Play("swipe 16 200", "wait 1.5");
		Assert.Contains("sound goal", screen);
		Assert.Contains("Score (-2.0, 4.5): \"1\"", screen);
		Assert.Contains("Marker1 (-1.0, -4.5): marker, green", screen);
		Assert.Contains("NotificationScore (-0.5, 0.0): \"+1\"", screen);
		// This 2.5 s wait brings the total to 4 s after the kick, by which time the test expects a
		// new ball in place of the first.
		Play("wait 2.5");
		Assert.NotSame(first, Ball.instance);
	}

	[Theory]
	[InlineData(60, 1, "MissMark (5.5")]
	[InlineData(0, 1, "animation Goalkeeper: jumpUp")]
	[InlineData(16, 3, "MissMark (1.5")]
	[InlineData(40, 1, "animation Wall: hit")]
	public void WideBlockedOrHighShotsMiss(int dx, float lift, string seen) {
		Play("load Game");
		// Sets the vertical lift of the first level's kick before the swipe. The cases are a wide
		// shot (dx 60), a central shot the keeper jumps for (dx 0), a high shot (lift 3) and a
		// shot into the wall (dx 40).
		Game().levels[0].velocity.y = lift;
		string screen = Play("swipe " + dx + " 200", "wait 1.5");
		Assert.Contains(seen, screen);
		Assert.Contains("Marker1 (-1.0, -4.5): marker, red", screen);
		Assert.DoesNotContain("sound goal", screen);
	}

	[Theory]
	[InlineData(-16, "jumpUp")]
	[InlineData(-60, "jumpLeft")]
	[InlineData(60, "jumpRight")]
	public void TheKeeperDivesTowardTheBall(int dx, string dive) {
		string screen = Play("load Game", "swipe " + dx + " 200", "wait 0.5");
		// Exactly one of the three dives must appear within 0.5 s, and the next line checks that
		// it is the expected one.
		Assert.Single(new[] { "jumpUp", "jumpLeft", "jumpRight" }, jump => screen.Contains("Goalkeeper: " + jump));
		Assert.Contains("animation Goalkeeper: " + dive, screen);
	}

	[Fact]
	public void ALevelWithAGoalGoesOnAndOneWithoutEndsTheGame() {
		string screen = Play("load Game", "swipe 16 200", "wait 4", "swipe 60 200", "wait 4", "swipe 60 200", "wait 4", "swipe 16 200");
		Assert.Contains("NextLevelPopup (0.0, 0.0): next level", screen);
		Assert.Contains("AdMob: banner smartBanner BottomCenter", screen);
		Assert.Contains("Notifications (0.0, 1.0): level 2", screen);
		// Splitting on a text gives one more part than it has matches: three kicks give four
		// parts. Four swipes give only three kicks, so the fourth swipe, made with the next-level
		// popup expected on screen, must not kick.
		Assert.Equal(3, screen.Split("sound kick").Length - 1);
		screen = Play("send Game OnCloseNextLevelPopup", "wait 1.5");
		Assert.Contains("AdMob: banner hidden", screen);
		Assert.Contains("Level (0.0, 4.5): \"2\"", screen);
		Assert.Contains("Wind (2.0, 4.5): \"", screen);
		// Engine.Render is called directly, so this checks the current screen rather than the
		// output gathered over the commands.
		Assert.DoesNotContain("NextLevelPopup (", Engine.Render());
		// Three misses in level 2 end the game, and the final score stays at the one goal from
		// level 1.
		screen = Play("swipe 60 200", "wait 4", "swipe 60 200", "wait 4", "swipe 60 200", "wait 6");
		Assert.Contains("Notifications (0.0, 1.0): game over", screen);
		Assert.Contains("sound menu music", screen);
		Assert.Contains("FinalScore (0.0, 1.0): \"1\"", screen);
	}

	/// <summary>
	/// Each 4 s wait lets the previous ball be replaced before the next swipe, and the closing 1.5
	/// s lets the third goal register.
	/// </summary>
	static string ThreeGoals() { return Play("load Game", "swipe 16 200", "wait 4", "swipe 16 200", "wait 4", "swipe 16 200", "wait 1.5"); }

	[Fact]
	public void TheThirdGoalInARowIsHotAndDoubled() {
		string screen = ThreeGoals();
		Assert.Contains("Notifications (0.0, 1.0): hot goal", screen);
		Assert.Contains("XFactor (0.0, 3.5): \"x2\"", screen);
		// Goals worth 1, 1 and then 2 for the doubled third goal give the score of 4.
		Assert.Contains("Score (-2.0, 4.5): \"4\"", screen);
		// The popup left by the finished level is closed first so that the swipe kicks; the streak
		// must carry into that kick as a fire ball.
		screen = Play("wait 3", "send Game OnCloseNextLevelPopup", "swipe 16 200");
		Assert.Equal("Fire ball", Ball.instance.gameObject.tag);
		Assert.Contains("sound fire kick", screen);
	}

	[Fact]
	public void AMissEndsTheStreak() {
		ThreeGoals();
		string screen = Play("wait 3", "send Game OnCloseNextLevelPopup", "swipe 60 200", "wait 4");
		Assert.DoesNotContain("XFactor (", Engine.Render());
		Assert.Equal("Untagged", Ball.instance.gameObject.tag);
	}

	[Fact]
	public void PauseFreezesPlayAndResumes() {
		Play("load Game", "swipe 16 200");
		// The ball's depth is taken just after the kick; a whole second of pause must leave it
		// unchanged.
		float z = Ball.instance.transform.position.z;
		string screen = Play("send Game OnPause", "wait 1");
		Assert.Contains("PauseMenu (0.0, 0.0): pause menu", screen);
		Assert.Contains("try Sho ad", screen);
		Assert.Equal(z, Ball.instance.transform.position.z);
		// A second OnPause toggles the pause off and brings the game screen back.
		screen = Play("send Game OnPause");
		Assert.DoesNotContain("PauseMenu", screen);
		Assert.Contains("Marker1", screen);
	}

	[Fact]
	public void RestartKeepsOneAdManagerAndPromoAndMainMenuLoads() {
		Play("load Game", "swipe 16 200", "wait 2");
		AdmobManager manager = AdmobManager.instance;
		// Restarting within 1 s must not request an interstitial and must keep the same
		// AdmobManager.
		Assert.DoesNotContain("interstitial requested", Play("send Game OnRestartGame", "wait 1"));
		Assert.Same(manager, AdmobManager.instance);
		// Exactly one promo plane line means the restart did not add a second promo.
		Assert.Single(Engine.Render().Split('\n'), line => line.StartsWith("LazyAdsPlane"));
		Assert.DoesNotContain("Score (-2.0, 4.5): \"1\"", Engine.Render());
		Assert.Contains("sound stopped main music", Play("send SoundsController StopMain"));
		Assert.Contains("MainMenu (0.0, 3.0): main menu", Play("send Game OnMainMenu"));
	}

	[Fact]
	public void TheRateListShowsTheScoresByCountry() {
		string screen = Play("load Game", "send GUI OpenRateListMenu", "wait 0.1");
		Assert.Contains("Flag1 (-2.0, 4.0): br", screen);
		Assert.Contains("Country1 (0.0, 4.0): \"Brazil\"", screen);
		Assert.Contains("Points3 (2.0, 2.0): \"980\"", screen);
		Assert.DoesNotContain("RateList", Play("send RateList OnClose"));
	}

	[Fact]
	public void AdsComeAsTheyAreDue() {
		Play("load Game", "wait 1");
		Assert.Contains("banner smartBanner BottomCenter", AdMobAndroid.log);
		// The pause toggled at 5 s shows no interstitial yet.
		Play("wait 4", "send Game OnPause", "send Game OnPause");
		Assert.DoesNotContain("interstitial shown", AdMobAndroid.log);
		// Pauses at 11 s and 14 s after load, followed by 3 more seconds, must give exactly one
		// shown interstitial between them.
		Play("wait 6", "send Game OnPause", "send Game OnPause", "wait 3", "send Game OnPause", "send Game OnPause", "wait 3");
		Assert.Single(AdMobAndroid.log, "interstitial shown");
		Play("load Game", "wait 1");
		Assert.Contains("interstitial shown", AdMobAndroid.log);
	}

	[Fact]
	public void BoughtAdRemovalShowsNoAds() {
		// The pref is written before the first load into this test's own prefs file.
		PlayerPrefs.SetString("no_ads", "true");
		Play("load Game", "wait 12", "send Game OnPause", "wait 3", "load Game", "wait 3");
		Assert.DoesNotContain(AdMobAndroid.log, entry => entry.StartsWith("banner smart") || entry == "interstitial shown");
	}

	[Fact]
	public void ThePromoOpensOrClosesAndTurnsToTheNextOffer() {
		string screen = Play("load MainMenu", "wait 0.1");
		Assert.Contains("LazyAdsPlane (0.0, 0.0): texture 320x480", screen);
		// Sound stays muted while the promo is on screen and comes back once it is opened or
		// closed.
		Assert.Equal(0, AudioListener.volume);
		screen = Play("drag LazyAdsPlane 0 0");
		Assert.Contains("open url http://shop.example/offer/1", screen);
		Assert.DoesNotContain("LazyAdsPlane", screen);
		Assert.Equal(1, AudioListener.volume);
		// After the first offer is opened, a new load shows offer 2; closing it must turn the
		// offer without opening any URL.
		screen = Play("load MainMenu", "wait 0.1", "drag LazyAdsCloseBtn 0 0");
		Assert.Contains("http://shop.example/offer/2", screen);
		Assert.DoesNotContain("open url", screen);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void APromoImageUnder30PixelsIsRetriedOnceWithTheNextOffer() {
		// A three-byte file replaces the served promo image; the test expects two loads, the
		// second for offer 2, and no plane.
		File.WriteAllBytes(Path.Combine(dir, "www", "files.example", "temp", "ad-320x480.jpeg"), new byte[] { 1, 2, 3 });
		string screen = Play("load MainMenu", "wait 2");
		Assert.Contains("http://shop.example/offer/2", screen);
		Assert.Equal(2, screen.Split("Load: ").Length - 1);
		Assert.DoesNotContain("LazyAdsPlane", screen);
	}

	[Fact]
	public void TheCountryListSnapsToACountry() {
		// A drag of -100 snaps to Germany, a drag back of 30 is too short to leave it, and 200
		// snaps back to Brazil.
		Play("load MainMenu", "drag CountriesList -100 0", "wait 0.5");
		Assert.Contains("de (0.0, -1.0): \"Germany\"", Engine.Render());
		Play("drag CountriesList 30 0", "wait 0.5");
		Assert.Contains("de (0.0, -1.0): \"Germany\"", Engine.Render());
		Play("drag CountriesList 200 0", "wait 0.5");
		Assert.Contains("br (0.0, -1.0): \"Brazil\"", Engine.Render());
	}

	[Fact]
	public void TheFrameCounterShowsFramesASecond() {
		string screen = Play("load Game", "wait 2");
		// The number after the last "label: " in the output is parsed; 7 is the length of "label:
		// ".
		Assert.InRange(int.Parse(screen.Substring(screen.LastIndexOf("label: ") + 7).Trim()), 45, 55);
	}

	[Fact]
	public void TheOverlayFadesOutEvenWhenPaused() {
		// The test pauses straight after load, yet after 1 s the overlay alpha must still have
		// reached zero.
		string screen = Play("load Game", "send Game OnPause", "wait 1");
		Assert.Contains("Black(Clone) (0.0, 0.0): overlay alpha 0.00", screen);
	}
}
