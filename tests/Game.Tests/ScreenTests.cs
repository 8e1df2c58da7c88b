/*
 * Drives single screens and scripts on bare GameObjects with no level loaded, then steps and
 * checks what each chose or showed. OpenTokens starts GameManager, sets sound and token counts,
 * and builds TokensManager by filling its GameObject and Component fields through reflection, with
 * tweens on the Bar, Button and Token parts. Listen steps frames and appends each newly started
 * sound to heard, which the token theory joins into one string. The tutorial, hint, lock and
 * background tests wire their parts and step once. The theme tests set GameManager's currentLevel
 * and the Screen size before that step.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The tokens screen, the tutorial and hints, level select and the theme.
    public class ScreenTests : GameTest
    {
        TokensManager tokens;
        /// <summary>
        /// Collects clip name plus one-decimal pitch, such as "Pop1.2", across every Listen call in
        /// one test.
        /// </summary>
        readonly List<string> heard = new List<string>();

        // Each token's pop tween calls PlaySound on the manager; the prison tween waits disabled.
        void OpenTokens(int page, int earned, bool soundOn)
        {
            GameManager game = StartGame();
            game.currentCountryPage = page;
            game.SetAudioSettings(soundOn);
            // Both the total and tokensWorld plus the page number get the same earned count; page
            // also picks which pair of worlds the screen names.
            PlayerPrefs.SetInt("Tokens", earned);
            PlayerPrefs.SetInt("tokensWorld" + page, earned);
            using (Host.Scene())
            {
                new GameObject("Camera").AddComponent<AudioListener>();
                tokens = new GameObject("Tokens").AddComponent<TokensManager>();
                // Takes each public field typed GameObject or a Component subclass. A GameObject
                // field gets the new object itself, and any other field gets a new component of
                // its type on that object.
                foreach (var f in typeof(TokensManager).GetFields().Where(f => f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component))))
                {
                    var part = new GameObject(f.Name);
                    f.SetValue(tokens, f.FieldType == typeof(GameObject) ? part : (object)part.AddComponent(f.FieldType));
                    // Names decide the extras. Bar parts get a disabled Animation that PrisonOpen
                    // checks, Button parts a TweenPosition, and Token parts a pop TweenScale.
                    if (f.Name.StartsWith("Bar")) part.AddComponent<Animation>().enabled = false;
                    if (f.Name.EndsWith("Button")) part.AddComponent<TweenPosition>();
                    // Index 5 is the digit after "Token", so Token1 waits 0.3 s and Token3 0.9 s:
                    // tokens pop 0.3 s apart. A second digit would not be read.
                    if (f.Name.StartsWith("Token")) Tween(part.AddComponent<TweenScale>(), 0.3f * (f.Name[5] - '0')).callWhenFinished = "PlaySound";
                }
                tokens.tokenSprite.SetActive(false);
                Tween(tokens.PrisonRotation, 0).enabled = false;
                tokens.PopSound = new AudioClip { name = "Pop" };
                tokens.FinalToken = new AudioClip { name = "End" };
            }
        }

        /// <summary>
        /// Every tween here lasts 0.2 s and reports to the TokensManager object, so
        /// callWhenFinished names a method on it.
        /// </summary>
        UITweener Tween(UITweener tween, float delay)
        {
            tween.delay = delay;
            tween.duration = 0.2f;
            tween.eventReceiver = tokens.gameObject;
            return tween;
        }

        // Runs frames and notes each sound NGUI starts on the listener, with its pitch.
        void Listen(float seconds)
        {
            // Runs 50 steps per second, each taken as 0.02 s: Listen(2.5f) is 125 steps.
            for (int frame = 0; frame < seconds * 50; frame++)
            {
                Host.Step();
                AudioSource s = GameObject.Find("Camera").audio;
                // A source started during the last step has played 0.02 s times its pitch, 0.024
                // at pitch 1.2. This check matches only the step right after a start, so each
                // start is recorded once.
                if (s && s.isPlaying && Mathf.Abs(s.time - 0.02f * s.pitch) < 1e-4f)
                    heard.Add(s.clip.name + s.pitch.ToString("0.0", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The prison counts as open only when Bar1, Bar3 and Bar5 are all playing and each one's
        /// state named after the bar is enabled.
        /// </summary>
        bool PrisonOpen { get { return new[] { tokens.Bar1, tokens.Bar3, tokens.Bar5 }.All(b => b.animation.isPlaying && b.animation[b.name].enabled); } }

        // Six tokens before an open world: hidden buttons while the prison turns, then bars and buttons.
        [Theory]
        [InlineData(1, 6, true, "Forest Desert world1 world2", "Pop1.0 Pop1.2 Pop1.4 Pop1.6 Pop1.8 End1.0 End1.0", true)]
        [InlineData(1, 3, true, "Forest Desert world1 world2", "Pop1.0 Pop1.2 End1.0", false)]
        [InlineData(3, 6, true, "Ice Coming Soon world3 world4", "Pop1.0 Pop1.2 Pop1.4 Pop1.6 Pop1.8 End1.0", false)]
        [InlineData(1, 6, false, "Forest Desert world1 world2", "", true)]
        public void TokensPopWithRisingPitchAndTheSixthOpensThePrison(int page, int earned, bool soundOn, string worlds, string sounds, bool opens)
        {
            // Row one has 6 tokens with sound on: five Pops rising by 0.2 in pitch, then End
            // twice, and the prison opens. With 3 tokens there are two Pops and one End and no
            // prison. Page 3 names Ice and Coming Soon and stays shut even with 6. With sound off
            // nothing is heard, yet the prison still opens.
            OpenTokens(page, earned, soundOn);
            Listen(2.5f);
            Assert.Equal(worlds, string.Join(" ", tokens.World1.text, tokens.World2.text, tokens.World1Sprite.spriteName, tokens.World2Sprite.spriteName));
            // tokenSprite is active only when all 6 tokens were earned.
            Assert.Equal(earned == 6, tokens.tokenSprite.activeSelf);
            // At 2.5 s an opening row still has Next hidden and the prison not yet open. In the
            // other rows at least one of the two already fails.
            Assert.Equal(opens, !tokens.NextButton.activeSelf && !PrisonOpen);
            Listen(2f);
            Assert.Equal(sounds, string.Join(" ", heard));
            Assert.Equal(opens, PrisonOpen);
            // Whatever the row, all three buttons are active by the end.
            Assert.True(tokens.NextButton.activeSelf && tokens.homeButton.activeSelf && tokens.restartButton.activeSelf);
        }

        [Fact]
        public void TheTutorialStepsThroughFiveMessagesThenCloses()
        {
            var panels = new GameObject[5];
            InitialTutorialHandler tutorial;
            LevelLoader loader;
            using (Host.Scene())
            {
                loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
                loader.enabled = false; // no level map here
                loader.tutorialOpen = true;
                (loader.pauseButton = new GameObject("Pause")).AddComponent<BoxCollider>().enabled = false;
                tutorial = new GameObject("Tutorial").AddComponent<InitialTutorialHandler>();
                tutorial.tutorialText = tutorial.gameObject.AddComponent<UILabel>();
                tutorial.lloader = loader;
                for (int i = 0; i < 5; i++)
                {
                    (panels[i] = new GameObject("T" + i)).SetActive(i == 0);
                    typeof(InitialTutorialHandler).GetField("tutorial" + (i + 1)).SetValue(tutorial, panels[i]);
                }
            }
            // Time is frozen before the step; closing the tutorial must set timeScale back to 1.
            Time.timeScale = 0;
            Host.Step();
            Assert.Equal("Use the arrows to move left and right", tutorial.tutorialText.text);
            // Four NextTutorial calls reach the fifth message with only panels[4] active. The
            // fifth call deactivates the handler and all panels and clears loader.tutorialOpen.
            for (int i = 1; i < 5; i++) tutorial.SendMessage("NextTutorial");
            Assert.Equal("Get Super Ninja's help!", tutorial.tutorialText.text);
            Assert.Equal(new[] { panels[4] }, panels.Where(p => p.activeSelf));

            tutorial.SendMessage("NextTutorial");
            Assert.False(tutorial.gameObject.activeSelf || loader.tutorialOpen || panels.Any(p => p.activeSelf));
            Assert.True(loader.pauseButton.collider.enabled);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void ALoadingScreenShowsOneOfTheEightHints()
        {
            // Seeding Unity's Random fixes the 60 picks. With seed 5 the labels must show exactly
            // 8 distinct texts.
            Random.seed = 5;
            var labels = new List<UILabel>();
            for (int i = 0; i < 60; i++)
            {
                labels.Add(new GameObject("Hint").AddComponent<UILabel>());
                labels[i].gameObject.AddComponent<HintsManager>();
            }
            Host.Step();
            Assert.Equal(8, labels.Select(l => l.text).Distinct().Count());
        }

        [Fact]
        public void TheLockAnimationLightsItsButton()
        {
            var button = new GameObject("Level8").transform;
            var parts = new[] { "Particles", "levelNumber", "BackgroundSpecial", "Lock" }.Select(n => new GameObject(n)).ToList();
            foreach (GameObject part in parts)
            {
                part.transform.parent = button;
                // Only Lock starts active. After PlayParticleChain, all four children of Level8
                // are active.
                part.SetActive(part.name == "Lock");
            }
            parts[3].AddComponent<LockHandler>();
            Host.Step();
            parts[3].SendMessage("PlayParticleChain");
            Assert.All(parts, p => Assert.True(p.activeSelf));
        }

        [Fact]
        public void TheMainMenuShowsTheBigBackground()
        {
            BackgroundControllerMainMenu menu;
            using (Host.Scene())
            {
                menu = new GameObject("Backgrounds").AddComponent<BackgroundControllerMainMenu>();
                (menu.bg1Big = new GameObject("Big")).SetActive(false);
                (menu.bg1Small = new GameObject("Small")).SetActive(false);
            }
            Host.Step();
            Assert.True(menu.bg1Big.activeSelf);
            Assert.False(menu.bg1Small.activeSelf);
        }

        [Theory]
        [InlineData(61, 1024, 768, "BlockAtlasIce", "SnowParticles")]
        [InlineData(90, 480, 320, "BlockAtlasIceLow", null)]
        [InlineData(60, 640, 960, "BlockAtlasDesert", "SandParticles")]
        [InlineData(31, 800, 600, "BlockAtlasDesertLow", null)]
        [InlineData(30, 960, 640, "BlocksAtlas", "LeavesParticles")]
        [InlineData(1, 480, 320, "BlocksAtlasLow", null)]
        public void LevelRangeAndScreenPickAtlasAndParticles(int level, int width, int height, string atlas, string particles)
        {
            // Levels 61 and 90 take the ice atlas, 31 and 60 desert, and 1 and 30 the default set.
            // The 480x320 and 800x600 rows take the Low atlas and no particles. currentLevel and
            // the Screen size are set before the Theme exists.
            StartGame().currentLevel = level;
            Screen.width = width;
            Screen.height = height;
            BlocksOptimizationGame theme;
            using (Host.Scene())
            {
                theme = new GameObject("Theme").AddComponent<BlocksOptimizationGame>();
                // Each GameObject field gets an inactive object of its own, and each other field
                // an active object with a UIAtlas.
                foreach (var f in typeof(BlocksOptimizationGame).GetFields())
                {
                    var part = new GameObject(f.Name);
                    f.SetValue(theme, f.FieldType == typeof(GameObject) ? part : (object)part.AddComponent<UIAtlas>());
                    part.SetActive(f.FieldType != typeof(GameObject));
                }
            }
            Host.Step();
            Assert.Equal(atlas, theme.BlockAtlasReference.replacement.name);
            // SingleOrDefault fails if more than one particle object is active. It gives null when
            // none is, as the Low rows expect.
            Assert.Equal(particles, new[] { theme.LeavesParticles, theme.SnowParticles, theme.SandParticles }.SingleOrDefault(p => p.activeSelf)?.name);
        }

        [Theory]
        [InlineData(61, "ice")]
        [InlineData(31, "usa")]
        [InlineData(30, null)]
        public void GroundAndSlopesTakeTheLevelsTheme(int level, string theme)
        {
            StartGame().currentLevel = level;
            var sprites = new List<UISprite>();
            using (Host.Scene())
                foreach (string path in new[] { "GroundUp", "GroundMid", "Slope1/Sprite", "Slope1R/0/GameObject", "Slope1TR/0/Sprite", "Slope1TL/0/Sprite" })
                {
                    // Each path becomes a chain of new objects. The handler goes on the chain's
                    // root and the sprite on its last object, so a nested sprite such as
                    // Slope1R/0/GameObject is reached from the root's handler.
                    Transform part = null;
                    foreach (string name in path.Split('/'))
                    {
                        Transform next = new GameObject(name).transform;
                        next.parent = part;
                        part = next;
                    }
                    part.root.gameObject.AddComponent<GroundUpHandler>();
                    sprites.Add(part.gameObject.AddComponent<UISprite>());
                }
            Host.Step();
            var names = new[] { "blockup", "blockmid", "slope1", "slope1", "slope1", "slope1" };
            // Expected names are the base plus the theme, so blockup with ice gives blockupice,
            // and all four slope paths share slope1. Level 30 has no theme, so every sprite name
            // stays empty.
            Assert.Equal(names.Select(n => theme == null ? "" : n + theme), sprites.Select(s => s.spriteName));
        }
    }
}
