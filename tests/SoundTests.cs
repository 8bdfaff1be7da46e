/*
 * Sound effects and music are checked through notifications posted to BBNotificationServer, which
 * the main menu's BBSoundFX plays. Effects take the first idle entry in its list of sources and
 * are skipped when every source is busy or effects are off. Music crossfades between a background
 * source and a combat source, and the BBMusicOn pref and a temporary config entry switch it on or
 * off.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
	/// <summary>
	/// The sound manager is found by its object name.
	/// </summary>
	static BBSoundFX SoundFX() => GameObject.Find("SoundFX").GetComponent<BBSoundFX>();

	[Fact]
	public void EffectsPlayWhileOnEachOnTheFirstIdleSourceAndAreDroppedWhenAllAreBusy()
	{
		TestGame.Fresh();
		TestGame.Boot();
		// The sound manager comes from the main menu; the game scene has a new notification server.
		TestGame.Load("newGame");
		BBSoundFX fx = SoundFX();
		// With effects off, a posted effect must leave every source silent.
		TestGame.Commands("pref BBSoundEffectsOn 0");
		BBNotificationServer.instance.postNotification("BBPlayPageFlip");
		Assert.DoesNotContain(fx.sources, s => s.isPlaying);

		TestGame.Commands("pref BBSoundEffectsOn 1");
		foreach (string n in new[] { "BBPlayPageFlip", "BBPlayRoll", "BBPlayCombatHit", "BBPlayTheEnd", "BBPlayBoxCheck" })
			BBNotificationServer.instance.postNotification(n);
		// The expected array shows four sources. Five effects are posted, so the fifth, BoxCheck,
		// finds none idle and is dropped.
		Assert.Equal(new[] { "pageFlip", "roll", "combatHit", "theEnd" }, fx.sources.Select(s => s.isPlaying ? s.clip.name : null));

		// The page flip and the hit have finished, the roll and the end sound still play.
		TestGame.Run(0.45f);
		BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
		BBNotificationServer.instance.postNotification("BBPlayPageFlip");
		// After 0.45 time units, sources 0 and 2 are idle. BoxCheck's click goes to source 0 and
		// the page flip to source 2, which is the first idle source left.
		Assert.Equal(new[] { "buttonClick", "roll", "pageFlip", "theEnd" }, fx.sources.Select(s => s.isPlaying ? s.clip.name : null));

		TestGame.Run(1);
		TestGame.Commands("tap navStrip right");
		// Once everything has finished, a real page turn plays its flip sound in source 0.
		Assert.Equal("pageFlip", fx.sources[0].clip.name);
		Assert.Contains("page 2 of", TestGame.Commands("show"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CombatCrossfadesFromTheBackgroundMusicAndBack(bool onlyInMenu)
	{
		TestGame.Fresh();
		TestGame.Boot();
		BBSoundFX fx = SoundFX();
		AudioSource background = fx.musicSourceBackground.audio, battle = fx.musicSourceCombat.audio;
		Assert.False(background.isPlaying);
		TestGame.Commands("pref BBMusicOn 1");
		Assert.True(background.isPlaying);
		Assert.Equal(fx.musicSourceBackground.playVolume, background.volume, 3);

		TestGame.Load("newGame");
		Assert.True(background.isPlaying);
		// With this temporary entry, combat music never starts, and the background does not resume
		// afterwards.
		if (onlyInMenu) BBConfigManager.instance.addTempConfigEntries(new Hashtable { { "backgroundMusicOnlyInMenu", true } });
		BBNotificationServer.instance.postNotification("BBCrossfadeToCombat");
		TestGame.Run(1);
		Assert.False(background.isPlaying);
		Assert.Equal(!onlyInMenu, battle.isPlaying);
		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
		TestGame.Run(1);
		Assert.False(battle.isPlaying);
		Assert.Equal(!onlyInMenu, background.isPlaying);

		// A fight that ends at once: the fade back in outlasts the fade-out still running.
		BBNotificationServer.instance.postNotification("BBCrossfadeToCombat");
		// The way back is requested 0.3 into the crossfade, while the background is still fading
		// out.
		TestGame.Run(0.3f);
		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
		TestGame.Run(1);
		Assert.Equal(!onlyInMenu, background.isPlaying);
		Assert.False(battle.isPlaying);

		TestGame.Commands("pref BBMusicOn 0");
		// Turning music off stops both sources.
		Assert.False(background.isPlaying || battle.isPlaying);
	}
}
