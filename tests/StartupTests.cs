/*
 * The start-up scenes and controls run through the test engine. IntroShown loads scene 0 and lets
 * time pass until the main menu. Touch feeds one touch phase at an object's screen position. The
 * tests set Application.platform, prefs and component fields, then check the effect on the intro,
 * the menu, sound, the splash, a config title, the cover image, the tweet button and the frame
 * counter. Tests that change the platform put back the previous value in a finally block.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class StartupTests
{
	/// <summary>Starts at scene 0; true when the intro movie player came up before the main menu.</summary>
	static bool IntroShown()
	{
		Application.LoadLevel(0);
		TestGame.Run(1);
		// The movie player is looked for after 1 time unit, before the 5 more that must end on the
		// main menu.
		bool intro = Object.FindObjectOfType(typeof(BBHandheldMoviePlayer)) != null;
		TestGame.Run(5);
		Assert.Equal("mainMenu", Application.loadedLevelName);
		return intro;
	}

	static void Touch(GameObject g, TouchPhase phase)
	{
		// The object's screen position becomes one touch in the given phase, and a single engine
		// step processes it.
		Host.OnScreen(g, out Vector2 p, out _);
		Input.SetTouches(new Touch { position = p, phase = phase });
		Engine.Step();
	}

	[Theory]
	[InlineData(RuntimePlatform.OSXPlayer, false)]
	[InlineData(RuntimePlatform.IPhonePlayer, false)]
	[InlineData(RuntimePlatform.OSXPlayer, true)]
	[InlineData(RuntimePlatform.IPhonePlayer, true)]
	public void TheIntroPlaysOnTheFirstStartOnlyAndNotOnAnOldSystem(RuntimePlatform platform, bool oldSystem)
	{
		RuntimePlatform was = Application.platform;
		Application.platform = platform;
		try
		{
			string dir = TestGame.Fresh();
			if (oldSystem)
			{
				// The loader scene is registered again with its picker's osVersionForVideo set to
				// the running system's version. The test expects no intro with that setting.
				Engine.ClearScenes();
				Engine.RegisterScene("loader", () => { LoaderScene.Create(); ((BBLoadScenePicker)Object.FindObjectOfType(typeof(BBLoadScenePicker))).osVersionForVideo = BBSystemHelper.osVersion; });
				Engine.RegisterScene("mainMenu", MainMenuScene.Create);
			}
			Assert.Equal(!oldSystem, IntroShown());
			// A later start on the same data folder (on a new enough system) shows the intro only if it never played.
			Host.Setup(dir);
			Assert.Equal(oldSystem, IntroShown());
		}
		finally { Application.platform = was; }
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ADelegateActionForwardsATapToItsLockedTargetAndTheHiddenMenuComesBackWhenAPopupCloses(bool locked)
	{
		TestGame.Fresh();
		TestGame.Boot();
		TestGame.Load("newGame");
		Camera menuCamera = GameObject.Find("menuCamera").GetComponent<Camera>();
		BBDelegateAction hide = GameObject.Find("hideMenu").GetComponent<BBDelegateAction>();
		// When the delegate is locked, the setButtonDelegateAction message with an unknown name is
		// ignored, so the tap still hides the menu. When it is unlocked, the name replaces the
		// action and the menu camera stays on.
		hide.disallowDelegateChange = locked;
		hide.gameObject.SendMessage("setButtonDelegateAction", "noSuchAction");
		TestGame.Commands("tap hideMenu");
		Assert.Equal(!locked, menuCamera.enabled);
		if (!locked) return;
		Assert.DoesNotContain("hideMenu", TestGame.Commands("show"));

		// A roll link's result popup, closed with its button.
		TestGame.Commands("tap Autoplay_activeLink 0", "wait 3");
		Assert.Contains("popup: ", TestGame.Commands("show"));
		Assert.Contains("hideMenu: Hide", TestGame.Commands("tap popupButton0", "show"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheMuteButtonTogglesEffectsAndMusicOnceOnReleaseOrOnPress(bool onDown)
	{
		TestGame.Fresh();
		TestGame.Boot();
		TestGame.Commands("pref BBSoundEffectsOn 1", "pref BBMusicOn 1");
		BBSoundFX fx = GameObject.Find("SoundFX").GetComponent<BBSoundFX>();
		GameObject mute = GameObject.Find("muteButton");
		// With onDown, effects switch off on the press. Otherwise they are still on after both
		// phases.
		mute.GetComponent<BBNotificationAction>().notifyOnDown = onDown;
		Touch(mute, TouchPhase.Began);
		Assert.Equal(!onDown, fx.effectsOn);
		Touch(mute, TouchPhase.Ended);
		Assert.Equal(!onDown, fx.effectsOn);
		TestGame.Run(1);
		// After the run, both modes end with effects and music off and the off state saved. The
		// second press and release turns everything back on, so each pair toggles once.
		Assert.False(fx.effectsOn || fx.musicOn || fx.musicSourceBackground.audio.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("BBMusicOn"));
		Touch(mute, TouchPhase.Began);
		Touch(mute, TouchPhase.Ended);
		TestGame.Run(1);
		Assert.True(fx.effectsOn && fx.musicOn && fx.musicSourceBackground.audio.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("BBSoundEffectsOn"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheSplashFadesToItsEndColourAndThenGoes(bool destroyAfterFade)
	{
		TestGame.Fresh();
		TestGame.Boot();
		Application.LoadLevel("mainMenu");
		BBFade fade = GameObject.Find("splash").GetComponent<BBFade>();
		// At 1.5 time units the fade toward clear is still partway. By 2.5 it is done, and the
		// splash is destroyed or left fully clear.
		fade.endColor = Color.clear;
		fade.destroyAfterFade = destroyAfterFade;
		TestGame.Run(1.5f);
		Assert.InRange(fade.renderer.material.color.a, 0.1f, 0.9f);
		TestGame.Run(1);
		Assert.Equal(destroyAfterFade, GameObject.Find("splash") == null);
		if (!destroyAfterFade) Assert.Equal(Color.clear, fade.renderer.material.color);
	}

	[Fact]
	public void AConfigTitleThatCannotReachItsWidthStopsAtItsLastPositiveScale()
	{
		TestGame.Fresh();
		TestGame.Boot();
		GameObject title = new GameObject("longTitle");
		title.AddComponent<TextMesh>().font = new Font("Title");
		title.AddComponent<BBConfigTextMesh>().configKey = "bookTitle";
		TestGame.Run(0.1f);
		// The "Title" font cannot reach the target width, so the scale stops at 0.5.
		Assert.Equal(0.5f, title.transform.localScale.x);
	}

	[Fact]
	public void TheFullScreenImageShowsOnItsButtonAndATapFadesItOutAndRemovesIt()
	{
		TestGame.Fresh();
		TestGame.Boot();
		TestGame.Load("newGame");
		// The navStrip tap shows the buttons, and the cover button opens the full-screen altCover
		// picture.
		Assert.Contains("picture: texture altCover", TestGame.Commands("tap navStrip", "tap coverButton", "show"));
		string after = TestGame.Commands("tap fullScreenImage", "show");
		Assert.DoesNotContain("picture", after);
		Assert.Null(GameObject.Find("fullScreenImage"));
		// After the picture is removed, the page's link is shown again.
		Assert.Contains("[Roll your skill] (active", after);
	}

	/// <summary>
	/// On an iPhone, section 3 slides the button 60 units left on its last page, and section 2
	/// leaves it in place. Desktop never moves it. The platform is set after Boot.
	/// </summary>
	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, 3, -60)]
	[InlineData(RuntimePlatform.IPhonePlayer, 2, 0)]
	[InlineData(RuntimePlatform.OSXPlayer, 3, 0)]
	public void TheTweetButtonSlidesInOnTheLastPageOfATweetSectionOnIPhone(RuntimePlatform platform, int section, float moved)
	{
		RuntimePlatform was = Application.platform;
		try
		{
			TestGame.Fresh();
			TestGame.Boot();
			Application.platform = platform;
			TestGame.Load("newGame");
			Transform tweet = GameObject.Find("tweetButton").transform;
			float start = tweet.localPosition.x;
			((BBMasterLayout)Object.FindObjectOfType(typeof(BBMasterLayout))).jumpToSection(section);
			TestGame.Run(1);
			// Five right taps reach the section's last page.
			for (int i = 0; i < 5; i++) TestGame.Commands("tap navStrip right");
			Assert.Equal(start + moved, tweet.localPosition.x, 1);
			// Toggling the page buttons slides the tweet button back to its start.
			BBNotificationServer.instance.postNotification("BBTogglePageButtons");
			TestGame.Run(1);
			Assert.Equal(start, tweet.localPosition.x, 1);
		}
		finally { Application.platform = was; }
	}

	[Fact]
	public void FpsShowsTheFrameRateAndTheSpinningDieRepaintsOneTexture()
	{
		TestGame.Fresh();
		TestGame.Boot();
		// The fps label shows 1 / frameTime with two decimals.
		Assert.Contains("fps: x:" + (1 / Engine.frameTime).ToString("f2"), TestGame.Commands("show"));
		Renderer die = GameObject.Find("spinningDie").GetComponent<Renderer>();
		Texture painted = die.material.mainTexture;
		TestGame.Run(1);
		// After a second has passed, the die's material must hold the same texture object,
		// repainted rather than replaced.
		Assert.Same(painted, die.material.mainTexture);
	}
}
