/*
 * Checks how CopyDBFile treats the player's database against the copy in streaming assets. A first
 * install copies the bytes. A higher version number in the bundle merges new content while keeping
 * unlocks and stars, and an equal version leaves the player file alone. With no bundle, nothing is
 * installed. The constructor points streaming assets at a per-test folder holding a copy of the
 * built database, so each test can edit its own bundle; PreparePlayerAndBundle then makes the
 * player file from it and edits the two files apart before InstallDatabase runs the copier.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // CopyDBFile installs the bundled database and merges a newer one, keeping progress.
    public class DatabaseInstallTests : GameTest
    {
        readonly string bundled;

        /// <summary>
        /// Runs after GameTest's constructor has made dataPath, and replaces its streaming assets
        /// path with a folder inside dataPath, so Dispose deletes the bundle with the rest.
        /// </summary>
        public DatabaseInstallTests()
        {
            Application.streamingAssetsPath = Path.Combine(dataPath, "bundle");
            Directory.CreateDirectory(Application.streamingAssetsPath);
            bundled = Path.Combine(Application.streamingAssetsPath, "OilDB.db");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "OilDB.db"), bundled);
        }

        // The player's file at version 1 with progress, and a bundled file at the given version
        // whose content changed.
        void PreparePlayerAndBundle(int bundledVersion)
        {
            // Copied before the bundle is edited, so the player file keeps the old content and the
            // version number the copy had.
            File.Copy(bundled, PlayerDatabase);
            Run(PlayerDatabase, "UPDATE Levels SET Unlocked=1, Stars=3 WHERE LevelID=2");
            Run(PlayerDatabase, "UPDATE World SET Unlocked=1 WHERE WorldID=2");
            Run(PlayerDatabase, "UPDATE InAppPurchase SET Unlocked=1 WHERE IAPID=1");
            // The version row is what the installer compares: 2 leads to the merge, while 1
            // matches the player file.
            Run(bundled, "UPDATE Version SET VersionNumber=?", bundledVersion);
            Run(bundled, "UPDATE Levels SET LevelName='Renamed', NumberOfBalls=7 WHERE LevelID=2");
            Run(bundled, "UPDATE World SET Name='New Desert' WHERE WorldID=2");
            // Deleting a map's blocks checks that the merge takes rows removed from the bundle as
            // well as changed ones.
            Run(bundled, "DELETE FROM MapBlocks WHERE MapID=15");
            Run(bundled, "UPDATE Tutorials SET TutorialTitle='Shoot' WHERE TutorialID=1");
        }

        int Count(string table, string where, params object[] values)
        {
            // Table and condition are joined into the SQL text and only the values are bound, so
            // the condition needs one ? for each value.
            return ReadInt("SELECT COUNT(*) AS N FROM " + table + " WHERE " + where, "N", values);
        }

        [Fact]
        public void FirstRunCopiesTheBundledFile()
        {
            InstallDatabase();
            Assert.Equal(File.ReadAllBytes(bundled), File.ReadAllBytes(PlayerDatabase));
        }

        [Fact]
        public void AHigherBundledVersionBringsNewContentAndKeepsProgress()
        {
            PreparePlayerAndBundle(2);
            InstallDatabase();

            // Names and ball counts come from the bundle, while Stars and Unlocked come from the
            // player's file; level 3 was never unlocked and stays at 0.
            Assert.Equal(1, Count("Levels", "LevelID=? AND LevelName=? AND NumberOfBalls=?", 2, "Renamed", 7));
            Assert.Equal(3, ReadInt("SELECT * FROM Levels WHERE LevelID=2", "Stars"));
            Assert.Equal(1, ReadInt("SELECT * FROM Levels WHERE LevelID=2", "Unlocked"));
            Assert.Equal(0, ReadInt("SELECT * FROM Levels WHERE LevelID=3", "Unlocked"));
            Assert.Equal(1, Count("World", "WorldID=? AND Name=? AND Unlocked=?", 2, "New Desert", 1));
            Assert.Equal(1, ReadInt("SELECT * FROM InAppPurchase WHERE IAPID=1", "Unlocked"));
            Assert.Equal(0, Count("MapBlocks", "MapID=?", 15));
            Assert.Equal(1, Count("Tutorials", "TutorialTitle=?", "Shoot"));
            // The merge keeps all 90 levels.
            Assert.Equal(90, Count("Levels", "1=1"));
        }

        [Fact]
        public void AnEqualBundledVersionLeavesThePlayerFile()
        {
            PreparePlayerAndBundle(1);
            byte[] before = File.ReadAllBytes(PlayerDatabase);
            InstallDatabase();
            // The bytes are unchanged, so an equal version neither merges nor rewrites the file.
            Assert.Equal(before, File.ReadAllBytes(PlayerDatabase));
        }

        [Fact]
        public void AMissingBundledFileLeavesThePlayerFile()
        {
            File.Delete(bundled);
            InstallDatabase();
            // With no bundle there is nothing to copy, and no player file is made.
            Assert.False(File.Exists(PlayerDatabase));
        }
    }
}
