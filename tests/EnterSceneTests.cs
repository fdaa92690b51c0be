/*
 * Checks entry audio and messages through the AudioSource channels on AudioManager. In these
 * asserts the ambient clips sit on channels 0 to 3 and a scene's other clips start at channel 4.
 * Scenes are loaded one after another with Game.Load, so sounds left by the previous scene keep
 * running, and the asserts follow which ones fade and stop.
 */
using System;
using UnityEngine;
using Xunit;

public class EnterSceneTests : GameTest
{
    /// <summary>
    /// Reads the sources again on every call, so it sees them as they are right now.
    /// </summary>
    static AudioSource[] Ch => GameObject.Find("AudioManager").GetComponents<AudioSource>();
    static AudioClipEx Ex(AudioClip c, float volume = 1, bool loop = true) => new AudioClipEx { audioClip = c, volume = volume, loop = loop };
    static bool On(int channel, AudioClip clip) => Ch[channel].isPlaying && Ch[channel].clip == clip;

    [Fact]
    public void EnteringASceneStartsItsSoundsAndShowsEnterMessagesOnTheFirstVisitOnly()
    {
        AudioClip waves = new AudioClip("Waves", 5), wind = new AudioClip("Wind", 60), rain = new AudioClip("Rain", 60);
        AudioClip gull = new AudioClip("Gull", 2), bell = new AudioClip("Bell", 2);
        Action<GameManager> beach = m =>
        {
            m.ambientAudioClipList = new[] { Ex(waves, 1, false), Ex(wind) };
            m.audioClipList = new[] { gull, bell };
            m.enterMessageList = new[] { new Message("Where am I?") };
        };
        Game.Start("Beach", beach);
        // AudioManager is kept across tests, so anything still playing is stopped before timing
        // begins.
        AudioManager.StopAll();
        Engine.Run(0.9f);
        // Until about 1 s in, the enter message is absent and exit is blocked.
        Assert.False(Game.Says("Where am I?"));
        Assert.False(GameManager.IsOKToExit());
        Engine.Run(0.3f);
        Assert.True(Game.Says("Where am I?"));
        // The message is recorded in the save, which keeps it from showing on later visits to
        // Beach.
        Assert.True(ES2.Exists("save.dat?tag=enter-message-Beach"));
        Assert.True(On(0, waves) && !Ch[0].loop && On(1, wind) && Ch[1].loop && On(4, gull) && On(5, bell));

        Game.Load("Cottage", m => m.ambientAudioClipList = new[] { Ex(waves, 0.5f, false), Ex(rain) });
        Engine.Run(1.2f);
        Assert.False(Game.Says("Where am I?"));
        // Cottage keeps waves at half volume, adds rain on channel 2, and fades out wind, which
        // has stopped one second later.
        Assert.True(On(0, waves) && Ch[0].volume == 0.5f && On(2, rain));
        Assert.True(On(1, wind) && Ch[1].volume < 1);
        Engine.Run(1);
        Assert.False(Ch[1].isPlaying);

        Game.Load("Beach", beach);
        Engine.Run(1.2f);
        Assert.False(Game.Says("Where am I?"));
        Assert.True(On(0, waves) && Ch[0].volume == 1 && On(1, wind));
        Engine.Run(1.6f);
        // Waves does not loop, so it stops on its own within 2.8 s of this load.
        Assert.False(Ch[0].isPlaying);
        AudioManager.StopAll();
    }

    [Fact]
    public void WhatTheLastSceneLeftGoesOnUnlessTheNewSceneStopsIt()
    {
        AudioClip a = new AudioClip("A", 60), b = new AudioClip("B", 60), c = new AudioClip("C", 60), d = new AudioClip("D", 60), e = new AudioClip("E", 60);
        Game.Start("CaveEntrance", m => m.ambientAudioClipList = new[] { Ex(a), Ex(b), Ex(c), Ex(d) });
        AudioManager.StopAll();
        Engine.Run(1.2f);
        Assert.True(On(0, a) && On(1, b) && On(2, c) && On(3, d));

        Game.Load("CaveLobby", m => { m.stopAmbientsOnEnter = true; m.ambientAudioClipList = new[] { Ex(b), Ex(e) }; });
        Engine.Run(1.2f);
        // stopAmbientsOnEnter keeps b on its channel at full volume, and e takes channel 3, where
        // d was.
        Assert.True(On(1, b) && Ch[1].volume == 1 && On(3, e) && Ch[3].volume == 1);
        // a and c, which the new scene does not list, fade out and have stopped within 2.2 s.
        Assert.True(On(0, a) && Ch[0].volume < 1 && On(2, c) && Ch[2].volume < 1);
        Engine.Run(1);
        Assert.False(Ch[0].isPlaying || Ch[2].isPlaying);

        MessageManager.Add("Mind the step.");
        // With clearMessagesOnEnter false the queued message survives, and a scene with no ambient
        // list leaves b and e playing.
        Game.Load("CaveStairs", m => m.clearMessagesOnEnter = false);
        Engine.Run(1.2f);
        Assert.True(Game.Says("Mind the step."));
        Assert.True(On(1, b) && On(3, e));

        // With stopAmbientsOnEnter and no list, messages are cleared and every earlier ambient has
        // stopped by 2.2 s.
        Game.Load("CaveDoor", m => m.stopAmbientsOnEnter = true);
        Assert.False(Game.Says("Mind the step."));
        Engine.Run(2.2f);
        Assert.Equal(-1, AudioManager.IsPlaying(b));
        Assert.Equal(-1, AudioManager.IsPlaying(e));
    }
}
