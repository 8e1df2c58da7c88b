/*
 * PlayTest gives its subclasses a query for unlocked achievement IDs, a registered achievement
 * banner prefab and finders for its clone. ProgressTests starts GameManager through StartGame and
 * changes settings, level progress, tokens, ninjas or purchases. It then asserts at once, or calls
 * Restart to start a new GameManager over the same data path and check what was kept. Results are
 * read back through GameManager, its lvlManager, wrldManager and db, new catalogue managers,
 * PlayerPrefs, and direct ReadInt queries.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Shared: the unlocked achievements, the banner prefab.
    public abstract class PlayTest : GameTest
    {
        protected string Unlocked()
        {
            // SQLite's group_concat joins the IDs with commas, so two unlocked rows give something
            // like "1,4". With no unlocked row the aggregate is NULL.
            return Query(PlayerDatabase, "SELECT group_concat(AchievementID) AS Ids FROM Achievements WHERE Unlocked=1",
                (query, row) => query.GetString("Ids"));
        }

        // Root -> AchievementPanel (slides) -> Frame -> Content -> Label, SoundAchievement.
        protected void RegisterBanner()
        {
            using (Host.Prefabs())
            {
                var root = new GameObject("AchievementsRoot");
                var panel = new GameObject("AchievementPanel");
                var frame = new GameObject("Frame");
                var content = new GameObject("Content");
                panel.transform.parent = root.transform;
                frame.transform.parent = panel.transform;
                content.transform.parent = frame.transform;
                new GameObject("Label").AddComponent<UILabel>().transform.parent = content.transform;
                new GameObject("SoundAchievement").AddComponent<AudioSource>().transform.parent = content.transform;
                // The panel slides from y -150 up to y 20 over 0.5 s, while DestroyAfterDelay on
                // the root gets the panel as its animation and a delay of 3.
                var slide = panel.AddComponent<TweenPosition>();
                slide.from = new Vector3(0, -150, 0);
                slide.to = new Vector3(0, 20, 0);
                slide.duration = 0.5f;
                var delay = root.AddComponent<DestroyAfterDelay>();
                delay.animation = panel;
                delay.delay = 3;
                Resources.Register("Prefabs/AchievementsRoot", root);
            }
        }

        /// <summary>
        /// Instantiate adds "(Clone)" to the name, so this finds the banner the game spawned from
        /// the registered prefab.
        /// </summary>
        protected static GameObject Banner() { return GameObject.Find("AchievementsRoot(Clone)"); }
        /// <summary>
        /// Unity's bool conversion is false for a missing or destroyed object, so the text is null
        /// then. Otherwise it is the first active UILabel below the root, the Label under Content.
        /// </summary>
        protected static string BannerText() { return Banner() ? Banner().GetComponentsInChildren<UILabel>()[0].text : null; }
    }

    // Settings, catalogues, level progress, tokens and ninjas, purchases.
    public class ProgressTests : PlayTest
    {
        GameManager Restart()
        {
            // Host.Reset drops the running game. persistentDataPath is put back to this test's
            // dataPath before StartGame, so the new game opens the same files the last run wrote.
            Host.Reset();
            Application.persistentDataPath = dataPath;
            return StartGame();
        }

        [Fact]
        public void SettingsAreKeptWhereTheGameReadsThem()
        {
            GameManager game = StartGame();
            // Audio starts on. GameManager's audio setting and db's sound setting are each turned
            // off separately, and after Restart the Settings row's Sound column reads 0.
            Assert.True(game.GetAudioSettings());
            game.SetAudioSettings(false);
            Assert.False(game.GetAudioSettings());
            Assert.True(game.db.getSoundSettings());
            game.db.updateSoundSettings(false);
            Assert.False(game.db.getSoundSettings());
            // Controls start at 1.
            Assert.Equal(1, game.GetControlsType());
            game.SetControlsType(0);
            // A value with an apostrophe and accented letters must come back unchanged after
            // Restart.
            game.SetLanguage("l'été");

            game = Restart();
            Assert.False(game.GetAudioSettings());
            Assert.Equal(0, ReadInt("SELECT * FROM Settings", "Sound"));
            Assert.Equal(0, game.GetControlsType());
            Assert.Equal("l'été", game.GetLanguage());
        }

        [Fact]
        public void WithoutASettingsRowTheControlsTypeIsMinusOne()
        {
            // With the Settings table emptied, the test expects SetControlsType(1) to leave
            // nothing readable: controls -1, language "" and sound false.
            Sql("DELETE FROM Settings");
            GameManager game = StartGame();
            game.SetControlsType(1);
            Assert.Equal(-1, game.GetControlsType());
            Assert.Equal("", game.GetLanguage());
            Assert.False(game.db.getSoundSettings());
        }

        [Fact]
        public void TheCataloguesAnswerFromTheDatabase()
        {
            GameManager game = StartGame();
            LevelInfo level = game.lvlManager.getLevelByName("Level 35");
            // Level 35 in order: id 35, world 2, number "5", desert, time 60, 8 stars to unlock,
            // type "2", locked, map 35, 5 balls, tutorial 0. levelNumber and type are strings; the
            // rest are ints.
            Assert.Equal(new object[] { 35, 2, "5", "desert", 60, 8, "2", 0, 35, 5, 0 }, new object[] { level.levelID, level.worldID,
                level.levelNumber, level.levelBG, level.levelTime, level.starsToUnlock, level.type, level.unlocked, level.mapID, level.numberOfBalls, level.tutorialID });
            // World 3 holds 30 levels, and level 61 is placed in world 3.
            Assert.Equal(30, game.lvlManager.getLevelsByWorldID(3).Count);
            Assert.Equal(10, game.lvlManager.getNumberOfBallsByID(2));
            Assert.Equal(60, game.lvlManager.getLevelTimeByID(10));
            Assert.Equal(2, game.lvlManager.getTutorialIDByLevelID(3));
            Assert.Equal(3, game.lvlManager.getWorldIDByID(61));
            WorldInfo world = game.wrldManager.getWorldByName("Desert");
            Assert.Equal(new object[] { 2, "world2", 0, 6, 2 }, new object[] { world.worldID, world.iconName, world.unlocked, world.starsToUnlock, world.order });
            // CollectablesManager and TutorialManager are created with new here, not taken from
            // GameManager.
            var collectables = new CollectablesManager();
            Assert.Equal(2, collectables.getCollectablesByWorldID(1).Count);
            Assert.Equal("Cactus Flower", collectables.getCollectablesByLevelID(35)[0].collectableName);
            Assert.Equal("map", collectables.getCollectableByName("Old Map").collectableImage);
            Assert.Equal(12, collectables.getCollectableByID(2).levelID);
            var tutorials = new TutorialManager();
            Assert.Equal("Bounce", tutorials.getTutorialTitleByID(2));
            Assert.Equal("tutorial1", tutorials.getTutorialNameByID(1));
        }

        [Fact]
        public void UnknownKeysGiveNullOrZero()
        {
            GameManager game = StartGame();
            // Level 91 and world 9 are absent. Object lookups give null, number lookups 0 and list
            // lookups empty. The four level numbers are added into one assertion.
            Assert.Null(game.lvlManager.getLevelByName("Level 91"));
            Assert.Equal(0, game.lvlManager.getNumberOfBallsByID(91) + game.lvlManager.getWorldIDByID(91)
                + game.lvlManager.getLevelTimeByID(91) + game.lvlManager.getTutorialIDByLevelID(91));
            Assert.Empty(game.lvlManager.getLevelsByWorldID(9));
            Assert.Null(game.wrldManager.getWorldByName("Moon"));
            Assert.Null(game.wrldManager.getWorldByID(9));
            Assert.Equal(0, game.wrldManager.getStarsToUnlockByID(9));
            var collectables = new CollectablesManager();
            // The name lookup is case-sensitive: "old map" gives null though "Old Map" is found in
            // the catalogue test.
            Assert.Null(collectables.getCollectableByName("old map"));
            Assert.Null(collectables.getCollectableByID(9));
            Assert.Empty(collectables.getCollectablesByLevelID(1));
            Assert.Null(new TutorialManager().getTutorialNameByID(0));
        }

        [Fact]
        public void AFinishedLevelKeepsOnlyABetterStarCountAndUnlocksTheNext()
        {
            GameManager game = StartGame();
            game.currentLevel = 4;
            game.numberOfStars = 2;
            // UpdateStars saves 2 for level 4 and resets numberOfStars to 0. The later 1 is not
            // kept, so the stored Stars stays 2.
            game.UpdateStars();
            // With currentLevel 4, UnlockLevel(1) opens only level 5. Levels 4 and 6 stay locked,
            // and UnlockSpecialLevel(31) opens 31.
            game.UnlockLevel(1);
            Assert.Equal(0, game.numberOfStars);
            game.numberOfStars = 1;
            game.UpdateStars();
            Assert.Equal(0, game.numberOfStars);
            game.UnlockSpecialLevel(31);

            Assert.Equal(2, ReadInt("SELECT * FROM Levels WHERE LevelID=4", "Stars"));
            Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { game.db.isLevelUnlocked(4), game.db.isLevelUnlocked(5), game.db.isLevelUnlocked(6), game.db.isLevelUnlocked(31) });
        }

        [Theory]
        [InlineData(5, 0)]
        [InlineData(6, 1)]
        public void TheNextWorldOpensWhenTheTokensReachItsPrice(int tokens, int unlocked)
        {
            // The two rows bracket world 2's price: 5 tokens leave it locked, 6 open it. World 3
            // stays locked in both rows.
            PlayerPrefs.SetInt("Tokens", tokens);
            GameManager game = StartGame();
            game.currentLevel = 30;
            game.UnlockWorld();
            Assert.Equal(unlocked, ReadInt("SELECT * FROM World WHERE WorldID=2", "Unlocked"));
            Assert.Equal(0, ReadInt("SELECT * FROM World WHERE WorldID=3", "Unlocked"));
        }

        [Fact]
        public void TokensAndNinjasAreCountedAcrossRuns()
        {
            GameManager game = StartGame();
            Assert.Equal(0, game.GetTokens() + game.GetNinjas() + game.GetTokensByWorldId(1));
            game.AddTokens();
            game.AddTokens();
            // Worlds 1, 2, 2, 3, 4 give per-world counts 1, 2, 1 after Restart, and world 4 reads
            // 0. tokenWorld1 to tokenWorld3 hold the same three counts.
            foreach (int world in new[] { 1, 2, 2, 3, 4 }) game.AddTokensByWorld(world);
            // 3 added, 1 used and 5 purchased give GetNinjas 7 after Restart (3 - 1 + 5).
            // PurchasedNinjas separately keeps 5.
            game.AddNinjas(3);
            game.UseNinja();
            game.UpdatePurchasedNinjas(5);

            game = Restart();
            Assert.Equal(2, game.GetTokens());
            Assert.Equal(new[] { 1, 2, 1, 0 }, new[] { game.GetTokensByWorldId(1), game.GetTokensByWorldId(2), game.GetTokensByWorldId(3), game.GetTokensByWorldId(4) });
            Assert.Equal(new[] { 1, 2, 1 }, new[] { game.tokenWorld1, game.tokenWorld2, game.tokenWorld3 });
            Assert.Equal(7, game.GetNinjas());
            Assert.Equal(5, PlayerPrefs.GetInt("PurchasedNinjas"));
        }

        [Fact]
        public void PurchasesAreRecordedAndKeptAcrossRuns()
        {
            GameManager game = StartGame();
            Assert.False(game.isRemovedAds());
            game.RemoveAds();
            // Three purchase flags are set through GameManager and kept across Restart, each read
            // back as 1.
            game.GetNerdsGame();
            game.GetDejaVuGame();
            // After updateIAP(2), the IAPIDs of the unlocked InAppPurchase rows sum to 2.
            game.db.updateIAP(2);
            // UnlockWorld3Purchased opens world 3 only. World 2 stays locked until
            // UnlockWorld2Purchased, which takes effect without a restart.
            game.UnlockWorld3Purchased();

            game = Restart();
            Assert.True(game.isRemovedAds());
            Assert.Equal(new[] { 1, 1, 1 }, new[] { game.adsRemovedPurchased, game.getNerds, game.getDejaVu });
            Assert.Equal(2, ReadInt("SELECT SUM(IAPID) AS N FROM InAppPurchase WHERE Unlocked=1", "N"));
            Assert.Equal(new[] { 0, 1 }, new[] { ReadInt("SELECT * FROM World WHERE WorldID=2", "Unlocked"), ReadInt("SELECT * FROM World WHERE WorldID=3", "Unlocked") });
            game.UnlockWorld2Purchased();
            Assert.Equal(1, ReadInt("SELECT * FROM World WHERE WorldID=2", "Unlocked"));
        }
    }
}
