/*
 * Drives the splash scene through the test host and checks what it leaves behind: the installed
 * player database, the background scaled to the screen, the GameManager with its levels, worlds
 * and achievements, the launch counter in PlayerPrefs, and the switch to the main menu. OpenSplash
 * registers the GameManager prefab at its resource path and builds the splash objects, and it must
 * run before the host is stepped. Time passes by Host.Step frames and by Host.Run seconds.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Boot, and the database install and upgrade.
    public class BootTests : PlayTest
    {
        /// <summary>
        /// Set by OpenSplash and read after frames have run; it stays null until OpenSplash is
        /// called.
        /// </summary>
        GameObject background;

        void OpenSplash()
        {
            // The GameManager exists here only as a prefab at this resource path, so a GameManager
            // found in the scene later was made from it while the splash ran.
            using (Host.Prefabs())
            {
                var prefab = new GameObject("GameManager");
                prefab.AddComponent<GameManager>();
                Resources.Register("Prefabs/GameManager", prefab);
            }
            using (Host.Scene())
            {
                var splash = new GameObject("LoadLevel");
                background = new GameObject("Background");
                background.transform.parent = splash.transform;
                // LoadLevel gets the background both as its child and through its field, and the
                // scale tests read that same object back.
                splash.AddComponent<LoadLevel>().background = background;
                new GameObject("CopyDBFile").AddComponent<CopyDBFile>();
            }
        }

        [Fact]
        public void SplashInstallsTheDatabaseMakesTheGameManagerAndOpensTheMainMenu()
        {
            Screen.width = 1136;
            Screen.height = 640;
            OpenSplash();
            // Two frames let CopyDBFile install the database before the file check, as
            // InstallDatabase in GameTest also does.
            Host.Step();
            Host.Step();
            Assert.True(File.Exists(PlayerDatabase));
            Assert.Equal(new Vector3(1524, 1168, 1), background.transform.localScale);

            // Just over two seconds in, the GameManager exists and holds the counts read from the
            // installed database; a first launch leaves Played_Game at 1.
            Host.Run(2.1f);
            Assert.NotNull(GameObject.Find("GameManager"));
            Assert.Equal(1, PlayerPrefs.GetInt("Played_Game"));
            Assert.Equal(90, GameManager.instance.lvlManager.levels.Count);
            Assert.Equal(4, GameManager.instance.wrldManager.worlds.Count);
            Assert.Equal(26, GameManager.instance.achievementsManager.achievements.Count);

            // Two more seconds bring the main menu; the GameManager outlives the scene change
            // while the splash's LoadLevel object does not.
            Host.Run(2f);
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.NotNull(GameObject.Find("GameManager"));
            Assert.Null(GameObject.Find("LoadLevel"));
        }

        [Fact]
        public void TheLaunchCountSurvivesTheNextRunAndQueuesTheBannerOnItsAmount()
        {
            PlayerPrefs.SetInt("Played_Game", 24);
            // The counter set before Reset must reach the next run, which adds one: 24 becomes 25
            // and picks the banner text for 25. The data path is set again after Reset so the game
            // keeps the same folder.
            Host.Reset();
            Application.persistentDataPath = dataPath;
            RegisterBanner();
            StartGame();
            Assert.Equal(25, PlayerPrefs.GetInt("Played_Game"));
            Host.Run(1.1f);
            Assert.Equal("You played the game 25 times!", BannerText());
        }

        [Fact]
        public void AnExistingGameManagerIsNotMadeTwice()
        {
            OpenSplash();
            Host.Step();
            Host.Step();
            // A GameManager made by hand after two frames, before the splash's delay ends, must
            // stay the instance, so the splash does not make a second one.
            GameManager existing = new GameObject("GameManager").AddComponent<GameManager>();
            Host.Run(2.1f);
            Assert.Same(existing, GameManager.instance);
        }

        [Theory]
        [InlineData(1024, 768, 1324f, 1276f)]
        [InlineData(960, 640, 1324f, 968f)]
        [InlineData(1024, 600, 1404f, 1088f)]
        public void TheBackgroundFollowsTheScreenFormat(int width, int height, float scaleX, float scaleY)
        {
            Screen.width = width;
            Screen.height = height;
            OpenSplash();
            Host.Step();
            Assert.Equal(new Vector3(scaleX, scaleY, 1), background.transform.localScale);
        }
    }
}
