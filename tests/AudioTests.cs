/*
 * Exercises the audio manager's channels: Ch reads its AudioSource components in index order, with
 * the ambient channels first, the sound channels from index 4 and the voice-over channel last. The
 * tests play, fade, take over, adjust and mute channels and check each source's clip, volume, loop
 * and playing state. Both tests stop every channel before they start and again at the end.
 */
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
    static AudioSource[] Ch => GameObject.Find("AudioManager").GetComponents<AudioSource>();

    [Fact]
    public void SoundsPlayOnChannelsStopWithAFadeAndMute()
    {
        Game.Start("Beach");
        AudioManager.StopAll();
        AudioClip door = new AudioClip("Door", 1), motor = new AudioClip("Motor", 3), sea = new AudioClip("Sea", 3);
        // The voice-over channel is the highest index.
        Assert.Equal(AudioManager.voiceOverChannel + 1, Ch.Length);

        AudioManager.Play(door);
        AudioManager.Play(motor, true);
        AudioManager.Play(new AudioClipEx { audioClip = sea, volume = 0.4f, loop = true }, AudioManager.channelAmbientStart);
        Assert.Equal(AudioManager.channelSoundStart, AudioManager.IsPlaying(door));
        Assert.Equal(AudioManager.channelSoundStart + 1, AudioManager.IsPlaying(motor));
        // The sea sits on channel 0 at 0.4 volume, while the door and the motor took the first two
        // sound channels, 4 and 5, and only the motor loops.
        Assert.True(Ch[0].loop && Ch[0].volume == 0.4f && !Ch[4].loop && Ch[5].loop);
        // Channel 0 is busy with the sea, so the first free ambient channel is 1.
        Assert.Equal(1, AudioManager.FindFreeChannel(AudioManager.channelAmbientStart, AudioManager.channelAmbientEnd));
        Engine.Run(3.1f);
        Assert.Equal(-1, AudioManager.IsPlaying(door));
        Assert.True(Ch[5].isPlaying && Ch[0].isPlaying);

        AudioManager.Stop(5, 1);
        Engine.Run(0.5f);
        Assert.True(Ch[5].isPlaying);
        // A one-second fade from full volume is about half way after 0.5 seconds.
        Assert.InRange(Ch[5].volume, 0.4f, 0.6f);
        Engine.Run(0.6f);
        Assert.False(Ch[5].isPlaying);

        AudioManager.MuteSound(true);
        Assert.True(Ch[AudioManager.channelSoundStart].mute && Ch[AudioManager.hudChannel].mute && Ch[AudioManager.voiceOverChannel].mute);
        Assert.False(Ch[AudioManager.channelAmbientEnd].mute);
        AudioManager.MuteSound(false);
        AudioManager.MuteAmbient(true);
        // Ambient muting covers channels 0 to 3 only.
        Assert.True(Ch[0].mute && Ch[3].mute && !Ch[4].mute);
        // Puts the mutes back the way the saved settings have them.
        AudioManager.MuteAmbient(!State.musicOn);
        AudioManager.MuteSound(!State.soundOn);
        AudioManager.StopAll();
    }

    [Fact]
    public void BusyChannelsAreTakenOverAndAPlayOrAdjustEndsAFade()
    {
        Game.Start("Beach");
        AudioManager.StopAll();
        AudioClip hum = new AudioClip("Hum", 9), last = new AudioClip("Last", 9);
        for (int i = AudioManager.channelSoundStart; i <= AudioManager.channelSoundEnd; i++) AudioManager.Play(hum, true);
        Assert.Equal(-1, AudioManager.FindFreeChannel(AudioManager.channelSoundStart, AudioManager.channelSoundEnd));
        AudioManager.Play(last);
        // With every sound channel busy, a new sound takes over the last one.
        Assert.Equal(AudioManager.channelSoundEnd, AudioManager.IsPlaying(last));

        AudioManager.Stop(6, 1);
        AudioManager.Play(last, true, 6);
        AudioManager.Stop(7, 1);
        AudioManager.Adjust(7, new AudioClipEx { audioClip = hum, volume = 0.5f });
        Engine.Run(1.2f);
        // Playing on a channel or adjusting it mid-fade ends the fade: both channels go on past
        // the full second at their new volumes.
        Assert.True(Ch[6].isPlaying && Ch[6].volume == 1 && Ch[6].clip == last);
        Assert.True(Ch[7].isPlaying && Ch[7].volume == 0.5f && !Ch[7].loop);

        AudioManager.Stop(hum, 1);
        Engine.Run(0.5f);
        // Stopping by clip fades only the channels playing hum; channel 6 now plays last and is
        // left at full volume.
        Assert.True(Ch[4].isPlaying && Ch[4].volume < 1 && Ch[6].volume == 1);
        Engine.Run(0.6f);
        Assert.Equal(-1, AudioManager.IsPlaying(hum));
        Assert.True(Ch[6].isPlaying && Ch[11].isPlaying);

        AudioManager.StopAll(1);
        Engine.Run(0.5f);
        Assert.True(Ch[6].isPlaying);
        Engine.Run(0.6f);
        Assert.Equal(AudioManager.channelSoundStart, AudioManager.FindFreeChannel(AudioManager.channelSoundStart, AudioManager.channelSoundEnd));
        Assert.Equal(-1, AudioManager.IsPlaying(last));
    }
}
