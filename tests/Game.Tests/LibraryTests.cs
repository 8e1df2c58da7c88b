/*
 * Builds a minimal library of a BasicBall and three block prefabs, Block1, Block4 and Fire, then
 * runs one frame and reads back what each prefab became. OpenLevel is the only setup. Each test
 * first changes PlayerPrefs or the database, then calls OpenLevel and asserts. Info looks a block
 * up by name and returns its BlockInfo, which may by then be a subclass.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // SQLiteManager gives the library's block and ball prefabs what the database says.
    public class LibraryTests : PlayTest
    {
        BlockLibrary blocks;
        BallInfo ball;

        void OpenLevel()
        {
            var prefabs = new List<Block>();
            using (Host.Prefabs())
            {
                ball = new GameObject("BasicBall").AddComponent<BallInfo>();
                foreach (string name in new[] { "Block1", "Block4", "Fire" })
                {
                    var block = new GameObject(name);
                    block.AddComponent<BlockInfo>();
                    // Each prefab gets BlockInfo before OrientedBlock, and the library list holds
                    // the OrientedBlock components.
                    prefabs.Add(block.AddComponent<OrientedBlock>());
                }
            }
            using (Host.Scene())
            {
                var library = new GameObject("BlockLibrary");
                blocks = library.AddComponent<BlockLibrary>();
                blocks.blocks = prefabs;
                library.AddComponent<SQLiteManager>();
                new GameObject("BallLibrary").AddComponent<BallLibrary>().balls.Add(ball);
            }
            Host.Step();
        }

        BlockInfo Info(string name) { return blocks.GetBlockByName(name).GetComponent<BlockInfo>(); }

        [Fact]
        public void TheLibraryTakesTagsBehavioursIdsAndAttributesFromTheDatabase()
        {
            // Balls_Shot starts at 40; the test expects 0 once the database is first created,
            // while the installed-database test below expects the 40 kept.
            PlayerPrefs.SetInt("Balls_Shot", 40);
            OpenLevel();
            Assert.True(File.Exists(PlayerDatabase));
            Assert.Equal(0, PlayerPrefs.GetInt("Balls_Shot"));

            Assert.IsType<RockBlock>(Info("Block1"));
            Assert.IsType<WoodBlock>(Info("Block4"));
            // blockID compares as an int, but NumberOfHits compares as a string: Block1 expects
            // "3", Block4 "2".
            Assert.Equal(new object[] { "RockObstacle", 1, "3" }, new object[] { Info("Block1").tag, Info("Block1").blockID, Info("Block1").NumberOfHits });
            Assert.Equal(new object[] { "WoodBlock", 4, "2" }, new object[] { Info("Block4").tag, Info("Block4").blockID, Info("Block4").NumberOfHits });
            Assert.Equal(new object[] { typeof(BlockInfo), "Fire", 25 }, new object[] { Info("Fire").GetType(), Info("Fire").tag, Info("Fire").blockID });
            // Block1's plain BlockInfo is replaced, not joined, by the RockBlock: exactly one
            // BlockInfo remains on it and its children, inactive ones included.
            Assert.Single(blocks.GetBlockByName("Block1").GetComponentsInChildren<BlockInfo>(true));
            Assert.Equal(new[] { "Player", "1" }, new[] { ball.tag, ball.ballID });
        }

        [Fact]
        public void AnInstalledDatabaseIsReadAsItIsKeepsTheCountersAndOnlyLogsUnknownAttributes()
        {
            // These edits go into the database before OpenLevel. The changed tag turns Block1 into
            // an IceBlock. The extra 'Colour' attribute and the renamed ball attribute leave
            // NumberOfHits at "3" and ballID at "1".
            Sql("UPDATE Block SET BlockTag='IceObstacle' WHERE BlockID=1");
            Sql("INSERT INTO BlockAttributes VALUES (1, 'Colour', 'red')");
            Sql("UPDATE BallAttributes SET Attrib='Weight'");
            PlayerPrefs.SetInt("Balls_Shot", 40);
            OpenLevel();
            Assert.Equal(40, PlayerPrefs.GetInt("Balls_Shot"));
            Assert.IsType<IceBlock>(Info("Block1"));
            Assert.Equal(new[] { "IceObstacle", "3" }, new[] { Info("Block1").tag, Info("Block1").NumberOfHits });
            Assert.Equal("1", ball.ballID);
        }
    }
}
