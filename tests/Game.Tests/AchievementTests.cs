/*
 * Tests how saved counters and star totals unlock achievements, and how achievement banners are
 * queued and shown. Each test seeds PlayerPrefs counters or the Levels and Achievements tables,
 * starts the game, runs CheckForAchievements or queues a banner, and moves simulated time on with
 * Host.Run. Unlocked IDs are expected as a comma-joined list, or null when there are none, and the
 * banner is checked by its text.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Achievements unlocked by the counters, the star tiers and the banner.
    public class AchievementTests : PlayTest
    {
        [Fact]
        public void AFinishedLevelUnlocksTheAchievementsItsCountersReached()
        {
            // 320 passes the 300 that gives 7 but not 500, 2000 oil is expected to give 18 alone,
            // and 199 losses is one short of the 200 that gives 26.
            PlayerPrefs.SetInt("Balls_Shot", 320);
            PlayerPrefs.SetInt("Oil_Collected", 2000);
            PlayerPrefs.SetInt("LoseGames", 199);
            GameManager game = StartGame();
            game.achievementsManager.CheckForAchievements(1);
            Assert.Equal("7,18", Unlocked());
        }

        /// <summary>
        /// Each row gives a counter, its value and the IDs expected. 299 is one under the 300 of
        /// the next row. Apart from wood at 100, which gives both 9 and 10, each row expects a
        /// single ID.
        /// </summary>
        [Theory]
        [InlineData("Balls_Shot", 299, null)]
        [InlineData("Balls_Shot", 300, "7")]
        [InlineData("Balls_Shot", 500, "8")]
        [InlineData("Bombs_Destroyed", 50, "11")]
        [InlineData("Spikes_Destroyed_Ball", 50, "12")]
        [InlineData("Laser_Destroyed_Ball", 20, "13")]
        [InlineData("Laser_Destroyed_Ball", 50, "14")]
        [InlineData("Portals_Used", 50, "15")]
        [InlineData("Oil_Collected", 90, "16")]
        [InlineData("Oil_Collected", 150, "17")]
        [InlineData("Wood_Destroyed", 50, "9")]
        [InlineData("Wood_Destroyed", 100, "9,10")]
        [InlineData("Played_Game", 24, "19")]
        [InlineData("Played_Game", 98, "20")]
        [InlineData("Restarts", 100, "21")]
        [InlineData("Restarts", 300, "22")]
        [InlineData("NinjasUsed", 3, "23")]
        [InlineData("PlantsHit", 200, "24")]
        [InlineData("Multiball", 200, "25")]
        [InlineData("LoseGames", 200, "26")]
        public void EachCounterUnlocksOnlyTheTierItReached(string counter, int value, string unlocked)
        {
            PlayerPrefs.SetInt(counter, value);
            StartGame().achievementsManager.CheckForAchievements(1);
            Assert.Equal(unlocked, Unlocked());
        }

        // Finishing level `levels`+1 of a world with 3 stars, the others before it having 3 each,
        // as LevelLoader keeps a won level's result.
        [Theory]
        [InlineData(1, 9, 0, false, 1)]
        [InlineData(1, 11, 3, false, 0)]
        [InlineData(1, 19, 0, false, 2)]
        [InlineData(1, 23, 0, false, 5)]
        [InlineData(1, 9, 0, true, 0)]
        [InlineData(2, 9, 0, false, 3)]
        [InlineData(2, 11, 3, false, 0)]
        [InlineData(2, 19, 0, false, 4)]
        [InlineData(2, 23, 0, false, 6)]
        [InlineData(3, 23, 0, false, 0)]
        public void StarTiersQueueTheirBannerAndUnlockTheirAchievement(int world, int levels, int tokens, bool known, int tier)
        {
            // For world 2 with 9 levels, first is 31, so levels 31 to 39 get 3 stars and level 40
            // is finished with 3, making ten levels and 30 stars; that row expects tier 3.
            int first = (world - 1) * 30 + 1;
            Sql("UPDATE Levels SET Stars=3 WHERE LevelID>=? AND LevelID<?", first, first + levels);
            // With achievement 1 already unlocked, the test expects no banner and expects 1 to
            // stay the only ID listed.
            if (known) Sql("UPDATE Achievements SET Unlocked=1 WHERE AchievementID=1");
            PlayerPrefs.SetInt("tokensWorld" + world, tokens);
            RegisterBanner();
            GameManager game = StartGame();
            game.currentLevel = first + levels;
            game.numberOfStars = 3;
            game.UpdateStars();
            game.achievementsManager.CheckForAchievements(game.currentLevel);
            // Long enough for the queued banner to appear, which the banner test below shows
            // happens after 0.9 seconds and by 1.1.
            Host.Run(1.1f);

            Assert.Equal(tier == 0 ? null : game.achievementsManager.getAchievementByID(tier).afterDescription, BannerText());
            Assert.Equal(known ? "1" : tier == 0 ? null : tier.ToString(), Unlocked());
        }

        [Fact]
        public void AchievementTextsAndIdsAreReadByNumber()
        {
            DatabaseGetter db = StartGame().db;
            Assert.Equal(new[] { "You shot 500 balls!", "achievement8", "achievement_8", "android_achievement_8" },
                new[] { db.getAchievementTextByID(8), db.getAchievementIconByID(8), db.getAchievementGCIDByID(8), db.getAchievementAndroidIDByID(8) });
            // 27 is past every ID the counter table uses, and all four lookups are expected to
            // give an empty string.
            Assert.Equal("", db.getAchievementTextByID(27) + db.getAchievementIconByID(27) + db.getAchievementGCIDByID(27) + db.getAchievementAndroidIDByID(27));
        }

        [Fact]
        public void QueuedBannersShowOneAfterTheOtherWithTheSoundSettingAndSlideOut()
        {
            RegisterBanner();
            GameManager game = StartGame();
            game.PresentAchievementBanner(19);
            game.PresentAchievementBannerWorld("World 2 unlocked!");
            Host.Run(0.9f);
            Assert.Null(Banner());

            Host.Run(0.2f);
            Assert.Equal("You played the game 25 times!", BannerText());
            Assert.True(Banner().transform.Find("AchievementPanel/Frame/Content/SoundAchievement").audio.enabled);
            // Turned off while the first banner is up; only the second banner is checked for the
            // new setting.
            game.SetAudioSettings(false);

            Host.Run(3.5f);
            Assert.Equal("You played the game 25 times!", BannerText());
            // At 4.6 seconds the first banner is still up, with its panel at y -150.
            Assert.Equal(new Vector3(0, -150, 0), GameObject.Find("AchievementPanel").transform.localPosition);

            // By 7.6 seconds the second banner has taken its place, and by 11.6 neither is left.
            Host.Run(3f);
            Assert.Equal("World 2 unlocked!", BannerText());
            Assert.False(Banner().transform.Find("AchievementPanel/Frame/Content/SoundAchievement").audio.enabled);

            Host.Run(4f);
            Assert.Null(Banner());
        }
    }
}
