/*
 * Builds small scenes by hand and checks music, sound effects, ambient sounds, particles, the oil
 * character, the fan, physics timing and the editor icon. Objects are made inside a Host.Scene()
 * block, and the host is then stepped or run for a set time. Reflection reaches private state: it
 * resets the music player's static flag, reads a private delegate, and finds every AudioSource
 * field and Play method of the sound manager, so that test follows the class as it grows.
 * GameManager.SetAudioSettings switches sound off and on between checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Sound and effects.
    public class SoundAndEffectsTests : GameTest
    {
        /// <summary>
        /// Shared clip pool for the random sound components; a played clip must be one of these
        /// two.
        /// </summary>
        readonly List<AudioClip> clips = new List<AudioClip> { new AudioClip(), new AudioClip() };

        // A scene's music; the first of a run clears the player's static flag as a new run has it.
        static MusicPlayer Music(bool first)
        {
            // The flag is static, so it carries over between tests and scenes; clearing it makes
            // this player count as the first of a run.
            if (first) typeof(MusicPlayer).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            using (Host.Scene())
            {
                var music = new GameObject("Music");
                // A 100-second clip keeps the music from ending during the test.
                music.AddComponent<AudioSource>().clip = new AudioClip { length = 100 };
                return music.AddComponent<MusicPlayer>();
            }
        }

        [Fact]
        public void OneMusicPlayerPlaysAcrossScenesAndPausesWithSound()
        {
            GameManager game = StartGame();
            MusicPlayer music = Music(true);
            Host.Run(0.1f);
            Application.LoadLevel("Level1");
            MusicPlayer second = Music(false);
            Host.Step();
            // The second player removes itself because one already exists, so Unity's bool
            // conversion reports it as false.
            Assert.False(second);
            Assert.True(music && music.audio.isPlaying);

            float pausedAt = music.audio.time;
            game.SetAudioSettings(false);
            Host.Run(0.5f);
            Assert.False(music.audio.isPlaying);
            game.SetAudioSettings(true);
            Host.Step();
            // Comparing with pausedAt tells a resume apart from a restart.
            Assert.True(music.audio.isPlaying && music.audio.time > pausedAt);
        }

        [Fact]
        public void FadeAudioMovesBetweenHalfVolumeAndSilenceInItsTime()
        {
            StartGame();
            MusicPlayer music = Music(true);
            Host.Step();
            music.StartCoroutine(music.FadeAudio(2f, MusicPlayer.Fade.Out));
            Host.Run(1f);
            // Fading out from 0.5 over 2 s gives about 0.25 at the midpoint: 0.5 × (1 − 1/2).
            Assert.InRange(music.audio.volume, 0.23f, 0.27f);
            Host.Run(1.1f);
            Assert.Equal(0, music.audio.volume);
            music.StartCoroutine(music.FadeAudio(1f, MusicPlayer.Fade.In));
            // A fade in starts near silence and reaches half volume, 0.5, once its second has
            // passed.
            Assert.InRange(music.audio.volume, 0f, 0.02f);
            Host.Run(1.1f);
            Assert.Equal(0.5f, music.audio.volume);
        }

        [Fact]
        public void EffectsPlayWithSoundOnAndBeamerFanWoodDontRestart()
        {
            GameManager game = StartGame();
            SoundManager sounds;
            var sources = new List<AudioSource>();
            AudioSource Source(string name)
            {
                sources.Add(new GameObject(name).AddComponent<AudioSource>());
                return sources.Last();
            }
            using (Host.Scene())
            {
                sounds = new GameObject("SoundManager").AddComponent<SoundManager>();
                // Every public AudioSource field gets its own named source, so each Play method
                // has something to start.
                foreach (FieldInfo f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
                    f.SetValue(sounds, Source(f.Name));
                (sounds.freeOilRandomSounds = Source("FreeOil").gameObject).AddComponent<FreeRandomSoundEffects>().sounds = clips;
            }
            Host.Step();
            // Each public method whose name starts with Play is invoked with no arguments.
            var plays = typeof(SoundManager).GetMethods().Where(m => m.Name.StartsWith("Play")).ToList();
            game.SetAudioSettings(false);
            plays.ForEach(m => m.Invoke(sounds, null));
            Assert.DoesNotContain(sources, s => s.isPlaying);

            game.SetAudioSettings(true);
            plays.ForEach(m => m.Invoke(sounds, null));
            Assert.All(sources, s => Assert.True(s.isPlaying));
            // The free oil source was added last, so it must hold one of the shared clips.
            Assert.Contains(sources.Last().clip, clips);
            Host.Run(0.1f);
            plays.ForEach(m => m.Invoke(sounds, null));
            // Calling every Play again after 0.1 s leaves only the beamer, fan and wood sources
            // with time above zero, so only those three keep running rather than starting over.
            Assert.Equal(new[] { "beamerSound", "fanSound", "wood" }, sources.Where(s => s.time > 0).Select(s => s.name));
        }

        [Fact]
        public void AmbientSoundsPlayARandomClipEveryFewSeconds()
        {
            GameManager game = StartGame();
            AudioSource birds;
            using (Host.Scene())
            {
                birds = new GameObject("Birds").AddComponent<AudioSource>();
                var ambient = birds.gameObject.AddComponent<RandomSoundEffects>();
                ambient.sounds = clips;
                ambient.min = 2;
                ambient.max = 3;
            }
            // With a gap of 2 to 3 seconds, nothing plays by 1.9 s and a clip has started by 2.1
            // s.
            Host.Run(1.9f);
            Assert.False(birds.isPlaying);
            Host.Run(0.2f);
            Assert.True(birds.isPlaying);
            Assert.Contains(birds.clip, clips);

            birds.Stop();
            game.SetAudioSettings(false);
            // With sound off, another 2.1 s passes and no new clip starts.
            Host.Run(2.1f);
            Assert.False(birds.isPlaying);
        }

        [Fact]
        public void OilParticlesStayStoppedUntilStarted()
        {
            OilParticleController oil;
            using (Host.Scene())
            {
                oil = new GameObject("Oil").AddComponent<OilParticleController>();
                (oil.pSystem = oil.gameObject.AddComponent<ParticleSystem>()).loop = true;
                oil.pSystem.Play();
            }
            // The looping system was started by hand, yet one step later it has stopped; only
            // StartSystem plays it again.
            Host.Step();
            Assert.False(oil.pSystem.isPlaying);
            oil.StartSystem();
            Assert.True(oil.pSystem.isPlaying);
            oil.StopSystem();
            Assert.False(oil.pSystem.isPlaying);
        }

        // The panel's BallController wakes but is not started: no level is built here.
        [Fact]
        public void TheOilCharacterDriftsAndListensForBalls()
        {
            StartGame();
            // A fixed seed makes the drift the same on every run.
            Random.seed = 3;
            BallController balls;
            Rigidbody body;
            using (Host.Scene())
            {
                var panel = new GameObject("CharacterPanel");
                panel.AddComponent<BlocksManager>();
                (balls = panel.AddComponent<BallController>()).enabled = false;
                (body = new GameObject("OilCharacter").AddComponent<Rigidbody>()).useGravity = false;
                body.gameObject.AddComponent<OilCharacterController>();
            }
            // The character stays still for the first 2.9 s, then moves with a speed between 0.01
            // and 14.2 by 5.1 s.
            Host.Run(2.9f);
            Assert.Equal(Vector3.zero, body.velocity);
            Host.Run(2.2f);
            Assert.InRange(body.velocity.magnitude, 0.01f, 14.2f);

            // Reads the private delegate and checks that it holds exactly one handler, whose
            // target is the oil character.
            var reloaded = (System.Delegate)typeof(BallController).GetField("ballReloader", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(balls);
            Assert.IsType<OilCharacterController>(Assert.Single(reloaded.GetInvocationList()).Target);
        }

        [Fact]
        public void TheFanTurnsTenDegreesAFrameAboutY()
        {
            var fan = new GameObject("Fan").transform;
            // The parent is turned 90° about z, yet the blades are expected at a pure 30° about y,
            // so the parent's rotation does not carry into theirs.
            fan.rotation = Quaternion.Euler(0, 0, 90);
            var blades = new GameObject("Blades").transform;
            blades.parent = fan;
            blades.gameObject.AddComponent<FanRotator>();
            Host.Run(0.06f);
            Quaternion turned = blades.rotation, expected = Quaternion.Euler(0, 30, 0);
            // The dot product of two quaternions has magnitude 1 when they describe the same
            // rotation; q and −q are the same rotation, hence the Abs.
            float alike = turned.x * expected.x + turned.y * expected.y + turned.z * expected.z + turned.w * expected.w;
            Assert.InRange(System.Math.Abs(alike), 0.9999f, 1.0001f);
        }

        [Fact]
        public void TheMenuRunsPhysicsAt200Hz()
        {
            new GameObject("Optimization").AddComponent<OptimizationMenu>();
            Host.Step();
            // A fixed step of 0.005 s gives 200 physics steps a second, and a frame may count for
            // at most 0.03 s.
            Assert.Equal(0.005f, Time.fixedDeltaTime);
            Assert.Equal(0.03f, Time.maximumDeltaTime);
        }

        [Fact]
        public void TheEditorDrawsTheBallIcon()
        {
            var spawn = new GameObject("Spawn").transform;
            spawn.position = new Vector3(1, 0, 0);
            var ball = new GameObject("Ball").transform;
            ball.parent = spawn;
            ball.localPosition = new Vector3(0, 2, 3);
            ball.gameObject.AddComponent<Gizmo>().SendMessage("OnDrawGizmos");
            // The icon sits at the ball's world position, spawn (1,0,0) plus local (0,2,3), and
            // uses the name Ball.
            Assert.Equal(new[] { new KeyValuePair<Vector3, string>(new Vector3(1, 2, 3), "Ball") }, Gizmos.icons);
        }
    }
}
