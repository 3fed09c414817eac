/*
 * Loads the menu level and checks its preference upgrade, page fades, volume options, preference
 * reset and the handle entry that leads into the main level. Alpha reads a renderer's material
 * alpha, which the tests use to see how far a page has faded. Host.s_quit records a quit request
 * and Host.prefs exposes the stored preferences.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static float Alpha(string _name)
	{
		return Play.Get<Renderer>(_name).material.color.a;
	}

	[Fact]
	public void MenuWipesOldPrefsFadesPagesQuitsAndPlayStartsTheGameOffline()
	{
		Play.Start("menu");
		PlayerPrefs.SetInt("ver", 1);
		PlayerPrefs.SetInt("highscore", 50);
		Play.Do("wait 0.02");
		// Version 1 preferences set after the load are wiped within 0.02 s, and the version is
		// raised to 2.
		Assert.Equal(2, PlayerPrefs.GetInt("ver"));
		Assert.False(PlayerPrefs.HasKey("highscore"));
		Assert.False(Play.Get<Renderer>("highscore").enabled);
		Assert.Null(Play.Find("leaderboard"));
		Play.Do("wait 1.1");
		Assert.Equal(1, Alpha("play"));

		Play.Do("click options", "wait 0.5");
		// Halfway through the fade the play button is about half faded and can no longer be
		// clicked.
		Assert.InRange(Alpha("play"), 0.4f, 0.6f);
		Assert.False(Play.Get<Collider>("play").enabled);
		Play.Do("wait 2");
		Assert.Equal(0, Alpha("play"));
		Assert.Equal(1, Alpha("optionsBack"));
		Play.Do("click optionsBack", "wait 2.1", "click quit");
		Assert.True(Host.s_quit);
		// Reset by hand because the quit flag is static and would otherwise carry into later
		// checks.
		Host.s_quit = false;

		Play.Do("click play", "wait 0.5");
		// Starting play fades the music and loads the main level by 1.1 s.
		Assert.InRange(Play.Get<AudioSource>("music").volume, 0.4f, 0.6f);
		Play.Do("wait 0.6");
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void OptionsShowAndSetTheVolumesAndResetThePrefs()
	{
		Play.Start("menu");
		PlayerPrefs.SetInt("ver", 2);
		PlayerPrefs.SetInt("highscore", 1234);
		PlayerPrefs.SetFloat("volumeMusic", 0.5f);
		// Reloading makes the menu read the preferences that were just set.
		Host.Load("menu");
		AudioSource music = Play.Get<AudioSource>("music");
		Assert.Equal(0.5f, music.volume);
		Play.Do("wait 1.1");
		Assert.Equal("1,234", Play.Text("highscore"));
		Play.Do("click options", "wait 2.1");
		Assert.Null(Play.Find("changeHandle"));
		// Each of the ten marks is a tenth of the volume; "i" is on and "." is off.
		Assert.Equal("i i i i i i i i i i ", Play.Text("sfxVolume"));
		Assert.Equal("i i i i i . . . . . ", Play.Text("musicVolume"));

		// A click at 0.8 along the bar stores 0.5 and plays the sound sample. A click before the
		// start stores 0 and mutes it.
		Play.Do("click sfxVolume 0.8");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("volumeSfx"), 3);
		Assert.Equal("i i i i i . . . . . ", Play.Text("sfxVolume"));
		Assert.True(Play.Get<AudioSource>("sfxVolume").isPlaying);
		Play.Do("click sfxVolume -0.05");
		Assert.Equal(0, PlayerPrefs.GetFloat("volumeSfx"));
		Assert.True(Play.Get<AudioSource>("sfxVolume").mute);
		music.Stop();
		Play.Do("click musicVolume 1.3");
		Assert.Equal(0.75f, music.volume, 3);
		Assert.True(music.isPlaying);
		Assert.Equal("i i i i i i i . . . ", Play.Text("musicVolume"));

		Play.Do("click resetPrefs");
		// A reset leaves only the version entry and hides the best score and its label.
		Assert.Equal("ver=2", string.Join(",", System.Linq.Enumerable.Select(Host.prefs, _pref => _pref.Key + "=" + _pref.Value)));
		Assert.False(Play.Get<Renderer>("highscore").enabled);
		Assert.False(Play.Get<Renderer>("highscoreLabel").enabled);
	}

	[Fact]
	public void HandleIsTypedAcceptedAndRegisteredThenShownInOptionsAndDeclined()
	{
		Play.Start("menu", new LeaderboardServer());
		Play.Do("wait 1.1", "click play", "wait 2.1");
		Assert.Equal(1, Alpha("accept"));
		Play.Do("type Ab c!_-xyz9");
		// "!" is dropped and the field stops at eight characters, so "z" and "9" are lost.
		Assert.Equal("Ab c_-xy", Play.Text("handleField"));
		Play.Do("type \\b");
		string[] shown = new string[8];
		for (int i = 0; i < 8; i++)
		{
			Host.Frame();
			shown[i] = Play.Text("handleField");
		}
		// After the backspace, the last place blinks between an underscore and a space across
		// frames.
		Assert.Contains("Ab c_-x_", shown);
		Assert.Contains("Ab c_-x ", shown);
		Play.Do("type \\n");
		Assert.Equal("Ab c_-x", PlayerPrefs.GetString("handle"));
		WWW rank = new WWW(Leaderboard.RankURL());
		// Enter saves the handle and registers it with the server, which already answers the rank
		// query.
		Assert.Equal("1\t0", rank.text);
		Play.Do("wait 1.1");
		Assert.Equal("main", Application.loadedLevelName);

		Host.Load("menu");
		Play.Do("wait 1.1", "click options", "wait 2.1");
		Assert.Equal("Ab c_-x", Play.Text("handleName"));
		Play.Do("click changeHandle", "wait 2.1");
		Assert.StartsWith("Ab c_-x", Play.Text("handleField"));
		Play.Do("click decline", "wait 2.1");
		// Declining stores an empty handle rather than removing it, and play then goes straight to
		// the main level.
		Assert.Equal(string.Empty, PlayerPrefs.GetString("handle", "none"));
		Play.Do("click play", "wait 1.1");
		Assert.Equal("main", Application.loadedLevelName);
	}
}
