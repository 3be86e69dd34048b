/*
 * J5 music and J6 sound effects, through 03_Audio (AudioController, CyteraSpecificAudio and the
 * mixer) and, from the boot, the hub's buttons, walking player, snowy garden and NPC: music keys
 * fade over the fade time, a playlist advances and wraps, the mixer floats follow the calls, an
 * interrupting effect silences the music for its clip and fades it back to the saved level,
 * one-shot and ambient sources are pooled, buttons and toggles play their keys, a sound track
 * plays and a tap lerps its carousel, the garden's ambience and the NPC's sounds follow the
 * player's distance and stop when the player leaves, footsteps follow the ground at most ten a
 * second (a ground with one step repeats it, one with none or no entry is quiet) and snow steps
 * leave prints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExampleHost;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test either starts the audio scene alone or boots the full game. It drives the game
    /// through the main-thread helper, then reads the result from the scene's audio sources, the
    /// master mixer's exposed floats and the "[Audio] " lines in the host log.
    /// </summary>
    public class AudioTests : TestHost
    {
        /// <summary>
        /// Loads the audio scene and waits one frame before looking up the handler, so the
        /// controller singleton exists when it is asked.
        /// </summary>
        static CyteraSpecificAudio StartAudio()
        {
            Host.Play(ExampleHost.Scenes.Audio.Name);
            Host.Frames(1);
            return Audio;
        }

        static CyteraSpecificAudio Audio
        {
            // Looked up from the controller singleton on every read rather than cached.
            get { return CalletorSingleton<AudioController>.Get.GetTitleSpecificAudioHandler<CyteraSpecificAudio>(); }
        }

        static AudioSource Source(string name)
        {
            // Sources are found by name under the Audio root; a name with no object fails here, on
            // the GetComponent call.
            return Host.Find("Audio/" + name).GetComponent<AudioSource>();
        }

        static float Mixer(string parameter)
        {
            float value;
            ((UnityEngine.Audio.AudioMixer)Build.Get(CalletorSingleton<AudioController>.Get, "_MasterMixer")).GetFloat(parameter, out value);
            return value;
        }

        static void Do(Action action)
        {
            // Game methods are run on the host's main thread, where Unity objects are meant to be
            // touched.
            Host.OnMainThread(action);
        }

        static GameObject Player
        {
            get { return Host.Find("Hub/Player/Character"); }
        }

        // Puts the player somewhere and lets the trigger contacts follow.
        static void Put(Vector3 position)
        {
            Player.transform.position = position;
            Host.Frames(2);
        }

        static int Plays(string text)
        {
            // A prefix match: "PlayerFootstepSource" alone counts every clip on that source, while
            // "PlayerFootstepSource plays CastleStep" counts only that clip.
            return Host.Log.Count(line => line.StartsWith("[Audio] " + text));
        }

        [Fact]
        public void EachMusicKeyFadesTheOldTrackOutAndTheNewOneIn()
        {
            CyteraSpecificAudio audio = StartAudio();
            Do(() => audio.PlayMusic(GameAudio.Music.Hub));
            // 1.1 s covers the whole fade, which the checks below show takes about one second.
            Host.Seconds(1.1f);
            Assert.True(Source("HubMusic").isPlaying);

            Do(() => audio.PlayMusic(GameAudio.Music.Forest));
            // Halfway through the cross-fade both tracks play at about half volume, the old one
            // going down and the new one coming up.
            Host.Seconds(0.5f);
            Assert.True(Source("HubMusic").isPlaying);
            Assert.InRange(Source("HubMusic").volume, 0.3f, 0.7f);
            Assert.True(Source("Forest").isPlaying);
            Assert.InRange(Source("Forest").volume, 0.3f, 0.7f);
            // At 1.1 s in all, the old track has reached 0 and is stopped, and the new one is at
            // full volume.
            Host.Seconds(0.6f);
            Assert.False(Source("HubMusic").isPlaying);
            Assert.Equal(0f, Source("HubMusic").volume);
            Assert.True(Source("Forest").isPlaying);
            Assert.Equal(1f, Source("Forest").volume);

            // None stops the current track in the same frame, with no fade.
            Do(() => audio.PlayMusic(GameAudio.Music.None));
            Assert.False(Source("Forest").isPlaying);
            // Music stopped while it fades in stays stopped.
            Do(() => audio.PlayMusic(GameAudio.Music.Hub));
            Host.Seconds(0.5f);
            Do(() => audio.PlayMusic(GameAudio.Music.None));
            Host.Seconds(1f);
            Assert.False(Source("HubMusic").isPlaying);
            // 9 is not a set-up music key; the handler logs the missing key.
            Do(() => audio.PlayMusic((GameAudio.Music)9));
            Assert.True(Logged("The music key [9] has not been set up."));
        }

        [Fact]
        public void APlaylistAdvancesAsEachTrackNearsItsEndAndWrapsAndASecondOneIsIgnored()
        {
            StartAudio();
            // Select(Source) keeps the order given, which is the order the playlist must follow.
            List<AudioSource> playlist = new[] { "Forest", "SummerDay", "GastonAndBelle" }.Select(Source).ToList();
            foreach (AudioSource source in playlist)
            {
                // Three-second clips keep each track's window short; each window is checked at its
                // middle, 1.5 s in.
                source.clip = Build.Clip(source.name, 3f);
            }
            AudioController controller = CalletorSingleton<AudioController>.Get;
            Do(() => controller.StartMusicPlaylist(playlist));
            Do(() => controller.StartMusicPlaylist(new List<AudioSource> { Source("HubMusic") }));

            // Four three-second windows: the fourth being Forest again shows the wrap from the
            // last track back to the first.
            foreach (string playing in new[] { "Forest", "SummerDay", "GastonAndBelle", "Forest" })
            {
                Host.Seconds(1.5f);
                Assert.Equal(new[] { playing }, playlist.Where(s => s.isPlaying).Select(s => s.name));
                // The fade-in does not restart the track.
                Assert.InRange(Source(playing).time, 1.4f, 1.6f);
                Host.Seconds(1.5f);
            }
            // HubMusic, the only track in the second list, never plays.
            Assert.False(Source("HubMusic").isPlaying);
        }

        [Fact]
        public void TheMixerFloatsFollowTheVolumeMuteAndLowPassCalls()
        {
            StartAudio();
            AudioController controller = CalletorSingleton<AudioController>.Get;
            Do(() =>
            {
                controller.SetMusicVolume(0.5f);
                controller.SetSFXVolume(0.25f);
            });
            // Volumes map to decibels non-linearly: 0.5 gives -20 dB and 0.25 gives -45 dB, each
            // checked to three decimals.
            Assert.Equal(-20f, Mixer("MusicVolume"), 3);
            Assert.Equal(-45f, Mixer("SFXVolume"), 3);

            // A partial level counts as muted: the first toggle raises it to the maximum.
            Do(controller.ToggleMuteMusic);
            Do(controller.ToggleMuteSFX);
            Assert.Equal(0f, Mixer("MusicVolume"));
            Assert.Equal(0f, Mixer("SFXVolume"));
            // From full level a toggle mutes to -80 dB, the floor the fades below also reach.
            Do(controller.ToggleMuteMusic);
            Do(controller.ToggleMuteSFX);
            Assert.Equal(-80f, Mixer("MusicVolume"));
            Assert.Equal(-80f, Mixer("SFXVolume"));
            // The third toggle brings the music back to 0 dB so the fade-out has a range to cross;
            // half a second in it sits strictly between the two ends.
            Do(controller.ToggleMuteMusic);
            Do(controller.FadeOutMusicMixer);
            Host.Seconds(0.5f);
            Assert.InRange(Mixer("MusicVolume"), -79f, -1f);
            Host.Seconds(0.6f);
            Assert.Equal(-80f, Mixer("MusicVolume"));

            // The low-pass fades from 22000 Hz, its open value as the end of the test shows, down
            // to the given 800 Hz over about a second.
            Do(() => controller.FadeInLowPass(800f));
            Host.Seconds(0.5f);
            Assert.InRange(Mixer("MusicLowPass"), 801f, 21999f);
            Host.Seconds(0.6f);
            Assert.Equal(800f, Mixer("MusicLowPass"));
            Do(controller.FadeOutLowPass);
            // The two calls touch different parameters: MusicLowPass fades back to 22000 Hz while
            // only SFXLowPass takes the 3000 Hz.
            Do(() => controller.SetLowPassFrequency(3000f));
            Host.Seconds(1.1f);
            Assert.Equal(22000f, Mixer("MusicLowPass"));
            Assert.Equal(3000f, Mixer("SFXLowPass"));
        }

        [Fact]
        public void ButtonsAndTogglesPlayTheirKeys()
        {
            Boot();
            // The back button is turned on first so the click lands on an active button.
            Do(() => Host.Find("Hub/FrontEnd").GetComponent<FrontEndHandler>().TurnOnbackButton(true));
            Host.Frames(1);
            Click("Hub/FrontEnd/BackButton");
            // The click's sound is checked in the same frame through the source's isPlaying rather
            // than the log.
            Assert.True(Source("ButtonClickLow").isPlaying);

            Click("Hub/FrontEnd/Menu/ParentsCornerButton");
            PassGate();
            // After the gate, two seconds pass before the Parents Corner toggle is looked up.
            Host.Seconds(2);
            Toggle toggle = Host.Find(ExampleHost.Scenes.ParentsCorner.UiRoot + "/Permissions/PhotoToggle").GetComponent<Toggle>();
            // Flipping the value either way fires the toggle's change, so the test does not depend
            // on the saved setting.
            Do(() => toggle.isOn = !toggle.isOn);
            Assert.True(Source("PopHigh").isPlaying);
        }

        [Fact]
        public void AnInterruptingEffectSilencesTheMusicForItsLengthThenRestoresTheSavedLevel()
        {
            CyteraSpecificAudio audio = StartAudio();
            AudioController controller = CalletorSingleton<AudioController>.Get;
            Do(() => controller.SetMusicVolume(0.5f));
            // The saved level is -20 dB; the music drops to -80 dB at once and stays there while
            // the effect plays.
            Do(() => audio.InterruptWithSFX(GameSFX.SFX.CONGRATULATIONS));
            Assert.True(Source("Congratulations").isPlaying);
            Assert.Equal(-80f, Mixer("MusicVolume"));
            // The effect's clip ends near one second in: the music is still silent at 0.9 s,
            // fading between -80 and -20 dB at 1.2 s, and back at the saved -20 dB by 2.2 s.
            Host.Seconds(0.9f);
            Assert.Equal(-80f, Mixer("MusicVolume"));
            Host.Seconds(0.3f);
            Assert.InRange(Mixer("MusicVolume"), -79f, -20.001f);
            Host.Seconds(1f);
            Assert.Equal(-20f, Mixer("MusicVolume"), 3);

            // A second effect during the first keeps the level saved before the first.
            Do(() => audio.InterruptWithSFX(GameSFX.SFX.CONGRATULATIONS));
            Host.Seconds(0.5f);
            // This call comes while the music is at -80 dB; ending at -20 dB rather than -80 shows
            // the level saved by the first call is the one restored.
            Do(() => audio.InterruptWithSFX(GameSFX.SFX.CONGRATULATIONS));
            Host.Seconds(3f);
            Assert.Equal(-20f, Mixer("MusicVolume"), 3);
        }

        [Fact]
        public void OneShotAndAmbientSourcesArePooled()
        {
            CyteraSpecificAudio audio = StartAudio();
            // Four one-second clips against three one-shot sources.
            AudioClip[] clips = Enumerable.Range(1, 4).Select(i => Build.Clip("Clip" + i, 1f)).ToArray();
            Do(() =>
            {
                foreach (AudioClip clip in clips)
                {
                    audio.PlayClip(clip, 0.5f);
                }
            });
            // Sources take clips in order; with all three busy, the fourth clip gets no source and
            // leaves no play line in the log.
            Assert.Equal(new[] { "Clip1", "Clip2", "Clip3" }, new[] { "OneShot1", "OneShot2", "OneShot3" }.Select(s => Source(s).clip.name));
            Assert.Equal(0.5f, Source("OneShot2").volume);
            Assert.False(Logged("plays Clip4"));

            AudioSource first = null;
            // There are two ambient sources: each call takes a free one, and a third call while
            // both play returns null.
            Do(() => first = audio.PlayAmbient(clips[0]));
            Do(() => audio.PlayAmbient(clips[1]));
            Assert.Same(Source("Ambient1"), first);
            Assert.True(Source("Ambient2").isPlaying);
            Assert.Null(audio.PlayAmbient(clips[2]));

            // Stopping silences the source in the same frame, its volume reaches 0 within about a
            // second, and the freed source is the one the next call hands out.
            Do(() => audio.StopAmbient(first));
            Assert.False(first.isPlaying);
            Host.Seconds(1.1f);
            Assert.Equal(0f, first.volume);
            Assert.Same(first, audio.PlayAmbient(clips[3]));
        }

        [Fact]
        public void TheGardensAmbienceFollowsThePlayersDistanceAndLeavingRestoresTheDefaults()
        {
            Boot();
            Vector3 centre = ExampleHost.Scenes.HubAudio.GardenCentre;
            // Three units from the centre, inside the garden, the wind ambience starts on the
            // first ambient source.
            Put(centre + new Vector3(-3f, 0f, 0f));
            AudioSource ambient = Source("Ambient1");
            Assert.True(ambient.isPlaying);
            Assert.Equal("WindInTheTrees", ambient.clip.name);
            // EaseInOut at 1 - 3/5: 3(0.4)^2 - 2(0.4)^3.
            Assert.Equal(0.352f, ambient.volume, 3);
            // The SFX low-pass follows the same eased value from 1000 toward 8000 Hz: 1000 + 0.352
            // × 7000 = 3464 Hz, checked to one decimal.
            Assert.Equal(1000f + 0.352f * 7000f, Mixer("SFXLowPass"), 1);
            // Inside the garden the player's footsteps switch to snow.
            Assert.Equal(GameSFX.Footstep.Snow, CalletorSingleton<PlayerGlobals>.Get.FootstepHandler.CurrentFootstepType);
            Put(centre);
            // At the centre the distance is 0, so the ease gives full volume.
            Assert.Equal(1f, ambient.volume);

            // Ten units out is past the garden: the ambient source stops and gives back its clip,
            // the SFX low-pass returns to 5000 Hz and the footsteps go back to castle.
            Put(centre + new Vector3(10f, 0f, 0f));
            Assert.False(ambient.isPlaying);
            Assert.Null(ambient.clip);
            Assert.Equal(5000f, Mixer("SFXLowPass"));
            Assert.Equal(GameSFX.Footstep.Castle, CalletorSingleton<PlayerGlobals>.Get.FootstepHandler.CurrentFootstepType);
        }

        [Fact]
        public void AWalkingPlayersStepsSoundAtMostTenASecondAndSnowStepsLeaveFadingPrints()
        {
            Boot();
            Do(() =>
            {
                // Movement is enabled before the destination is set, in the same main-thread call.
                Player.GetComponent<CharacterMoveHandler>().EnableMovement();
                Player.GetComponent<NavMeshAgent>().SetDestination(new Vector3(-10f, 0f, 0f));
            });
            // Two seconds of walking on castle ground give four to six castle steps and no snow
            // steps.
            Host.Seconds(2f);
            Assert.InRange(Plays("PlayerFootstepSource plays CastleStep"), 4, 6);
            Assert.Equal(0, Plays("PlayerFootstepSource plays SnowStep"));

            FootstepHandler steps = CalletorSingleton<PlayerGlobals>.Get.FootstepHandler;
            int before = Plays("PlayerFootstepSource");
            Do(() =>
            {
                // Two events in the same frame: the ten-a-second cap lets only the first through,
                // so the source's count grows by one.
                steps.FootstepEvent();
                steps.FootstepEvent();
            });
            Assert.Equal(before + 1, Plays("PlayerFootstepSource"));

            // Movement is turned off so the player stays at the garden centre; the 0.2 s wait puts
            // the next step outside the last one's tenth of a second.
            Do(Player.GetComponent<CharacterMoveHandler>().DisableMovement);
            Put(ExampleHost.Scenes.HubAudio.GardenCentre);
            Host.Seconds(0.2f);
            // A left snow step spawns a footprint clone at height 0.5 and plays a snow step;
            // Substring(8) drops the eight-character "[Audio] " prefix before the check.
            Do(() => steps.LeftFootstepSnow());
            GameObject print = Host.Find("SnowFootprint(Clone)");
            Assert.NotNull(print);
            Assert.Equal(0.5f, print.transform.position.y, 3);
            Assert.StartsWith("PlayerFootstepSource plays SnowStep", Host.Log.Last(line => line.StartsWith("[Audio] ")).Substring(8));
            // The print fades: about half alpha 2.5 s in, and destroyed by 5.5 s, which Unity's
            // null comparison below detects.
            Host.Seconds(2.5f);
            Assert.InRange(print.GetComponent<MeshRenderer>().material.color.a, 0.4f, 0.6f);
            Host.Seconds(3f);
            Assert.True(print == null);
        }

        [Fact]
        public void AGroundWithOneStepRepeatsItAndOneWithNoStepsOrNoEntryIsQuiet()
        {
            StartAudio();
            // A bare FootstepHandler on its own object, its ground data set through the private
            // _FootstepData field.
            FootstepHandler steps = Build.Go("Rig", null, typeof(FootstepHandler)).GetComponent<FootstepHandler>();
            FootstepData castle = new FootstepData { FootstepType = GameSFX.Footstep.Castle, _AudioClips = new List<AudioClip> { Build.Clip("CastleStep", 0.3f) } };
            // Snow has an entry with an empty clip list, while NONE has no entry at all.
            FootstepData snow = new FootstepData { FootstepType = GameSFX.Footstep.Snow, _AudioClips = new List<AudioClip>() };
            Build.Set(steps, "_FootstepData", new List<FootstepData> { castle, snow });
            // Each 0.2 s wait keeps events further apart than the tenth of a second the cap needs.
            Host.Seconds(0.2f);
            // Castle plays its single clip, snow with no clips and NONE with no entry play
            // nothing, and castle plays the same clip again: two plays in all, both CastleStep.
            foreach (GameSFX.Footstep ground in new[] { GameSFX.Footstep.Castle, GameSFX.Footstep.Snow, GameSFX.Footstep.NONE, GameSFX.Footstep.Castle })
            {
                Do(() =>
                {
                    steps.CurrentFootstepType = ground;
                    steps.FootstepEvent();
                });
                Host.Seconds(0.2f);
            }
            Assert.Equal(2, Plays("PlayerFootstepSource plays CastleStep"));
            Assert.Equal(2, Plays("PlayerFootstepSource"));
        }

        [Fact]
        public void AnNpcsStepsAndSoundFollowThePlayersDistanceAndStopWhenThePlayerLeaves()
        {
            Boot();
            // Two units from the NPC, within 1.1 s its steps play at 0.6 volume and its hum plays
            // at 0.4 on the first one-shot source.
            Put(ExampleHost.Scenes.HubAudio.NpcPosition + new Vector3(2f, 0f, 0f));
            Host.Seconds(1.1f);
            Assert.True(Plays("NpcFootstepSource plays NpcStep") >= 1);
            Assert.Equal(0.6f, Source("NpcFootstepSource").volume, 3);
            Assert.True(Plays("OneShot1 plays NpcHum") >= 1);
            Assert.Equal(0.4f, Source("OneShot1").volume, 3);

            // The stop is checked by counts: two seconds after the player moves far away, neither
            // the step count nor the hum count has grown.
            Put(new Vector3(-10f, 0f, 0f));
            int steps = Plays("NpcFootstepSource");
            int hums = Plays("OneShot1 plays NpcHum");
            Host.Seconds(2f);
            Assert.Equal(steps, Plays("NpcFootstepSource"));
            Assert.Equal(hums, Plays("OneShot1 plays NpcHum"));
        }

        [Fact]
        public void ASoundTrackPlaysItsMusicAndATapLerpsTheCarouselToIt()
        {
            Boot();
            // The carousel is built in place: an unrestricted ScrollRect with the snap component
            // and three tracks, each given its music key and index through private fields.
            GameObject view = Build.Ui("Carousel", null, typeof(ScrollRect), typeof(ScrollViewSnap));
            RectTransform content = (RectTransform)Build.Ui("Content", view.transform).transform;
            view.GetComponent<ScrollRect>().content = content;
            view.GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Unrestricted;
            GameAudio.Music[] tracks = { GameAudio.Music.Forest, GameAudio.Music.GastonAndBelle, GameAudio.Music.SummerDay };
            for (int i = 0; i < tracks.Length; i++)
            {
                SoundTrackHandler track = Build.Ui("Track" + i, content, typeof(Image), typeof(SoundTrackHandler)).GetComponent<SoundTrackHandler>();
                Build.Set(track, "_Music", tracks[i]);
                Build.Set(track, "_Index", i);
            }
            // The first track's music, Forest, starts on its own within 1.2 s.
            Host.Seconds(1.2f);
            Assert.True(Source("Forest").isPlaying);

            // Pressing the third track starts the lerp at once; 1.8 s later the content sits at x
            // -1100, SummerDay plays at full volume and Forest has stopped.
            Do(() => HostPointer.Down(content.GetChild(2).gameObject));
            Assert.True(CalletorSingleton<ScrollViewSnap>.Get.IsLerping);
            Host.Seconds(1.8f);
            Assert.Equal(-1100f, content.localPosition.x, 1);
            Assert.True(Source("SummerDay").isPlaying);
            Assert.Equal(1f, Source("SummerDay").volume);
            Assert.False(Source("Forest").isPlaying);
        }
    }
}
