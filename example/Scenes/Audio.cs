/*
 * 03_Audio: AudioController and CyteraSpecificAudio on one object, with every source the title's
 * audio maps (the five music tracks, the SFX keys, the footstep and congratulations sources, the
 * one-shot and ambient lists), each a child with a blank clip of a set length, and the mixer with
 * its exposed MusicVolume, SFXVolume, MusicLowPass and SFXLowPass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace ExampleHost.Scenes
{
    public static class Audio
    {
        public const string Name = "03_Audio";
        public const string Root = "Audio";
        public const float MusicSeconds = 120f;
        public const float SfxSeconds = 1f;

        static readonly string[] Music = { "_HubMusic", "_BeautyAndTheBeastMusic", "_Forest", "_GastonAndBelle", "_SummerDay" };

        static readonly string[] Sfx = { "_GenericButtonPress", "_ButtonClickHigh", "_ButtonClickLow", "_Sparkle1", "_Sparkle2", "_Sparkle3",
            "_ColourIn1", "_ColourIn2", "_ColourIn3", "_FindObject", "_FindWord6LettersOrLess", "_FindWord7LettersOrMore", "_SelectColour",
            "_Sticker_Release_Mouse", "_Wordsearch_Tile", "_Camera", "_Click", "_Reset", "_Pageturn", "_Pageturn2", "_ButtonShort",
            "_BubbleButton", "_PopHigh", "_PopLow", "_Mistake", "_Congratulations", "_PlayerFootstepSource", "_NpcFootstepSource" };

        public static void Register()
        {
            SceneRegistry.AddPart(Name, 0, () =>
            {
                GameObject root = Build.Go(Root, null, typeof(AudioController), typeof(CyteraSpecificAudio));
                CyteraSpecificAudio audio = root.GetComponent<CyteraSpecificAudio>();
                Build.Set(root.GetComponent<AudioController>(), "_MasterMixer", new AudioMixerData("MasterMixer")
                    .Expose("MusicVolume", 0f).Expose("SFXVolume", 0f).Expose("MusicLowPass", 22000f).Expose("SFXLowPass", 22000f));
                foreach (string field in Music)
                {
                    Build.Set(audio, field, Source(root, field, MusicSeconds, true));
                }
                foreach (string field in Sfx)
                {
                    Build.Set(audio, field, Source(root, field, SfxSeconds, false));
                }
                Build.Set(audio, "_OneShotSources", new List<AudioSource> { Source(root, "OneShot1", null), Source(root, "OneShot2", null), Source(root, "OneShot3", null) });
                Build.Set(audio, "_AmbientSources", new List<AudioSource> { Source(root, "Ambient1", null), Source(root, "Ambient2", null) });
            });
        }

        static AudioSource Source(GameObject root, string field, float seconds, bool loop)
        {
            return Source(root, field.TrimStart('_'), Build.Clip(field.TrimStart('_'), seconds), loop);
        }

        // A child with an AudioSource; the one-shot and ambient sources get their clips when played.
        static AudioSource Source(GameObject root, string name, AudioClip clip, bool loop = false)
        {
            AudioSource source = Build.Go(name, root.transform, typeof(AudioSource)).GetComponent<AudioSource>();
            source.clip = clip;
            source.loop = loop;
            source.playOnAwake = false;
            return source;
        }
    }
}
