/*
 * Plays levels from the bundled database through LevelScene and checks the map build, the block
 * settings, moving blocks, hits, oil collection, stars and the win or lose result. LevelTest holds
 * the shared steps. A test may first edit the player's database with Sql, or start the game and
 * set GameManager fields. Play then opens the level with swipe controls. Shoot taps to fire the
 * loaded ball, and Hit sends the trigger contact that physics would. After that a test steps or
 * runs the host and reads the scene, PlayerPrefs and the database. s stays null until Play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A level opened with swipe controls, ready to shoot. Before Play a test may change the
    // player's database (Sql) or start the game to set its fields.
    public abstract class LevelTest : PlayTest
    {
        protected LevelScene s;

        protected void Play(int level)
        {
            (GameManager.instance ?? StartGame()).controllerType = GameManager.ControllerType.Swipe;
            s = LevelScene.Open(level);
            // A fifth of a second lets the level build its map and load the first ball before a
            // test reads blocks or shoots.
            Host.Run(0.2f);
        }

        /// <summary>
        /// Layer 0 of the map at column x and row y, the same order as the database's ColumnRow
        /// text, so '4,8' is At(4, 8).
        /// </summary>
        protected GameObject At(int x, int y) { return s.map.GetBlockAt(x, y, 0).gameObject; }

        // One frame per phase of a touch.
        protected void Touches(params TouchPhase[] phases)
        {
            foreach (TouchPhase phase in phases)
            {
                // Each phase holds for one frame, and the touch list is cleared afterwards so no
                // touch carries into later frames.
                Input.SetTouches(new Touch { phase = phase });
                Host.Step();
            }
            Input.SetTouches();
        }

        // A tap; returns the ball that was loaded.
        protected GameObject Shoot()
        {
            // The ball is read before the tap, as the first child of the launch point.
            GameObject ball = s.controller.ballPos.transform.GetChild(0).gameObject;
            Touches(TouchPhase.Began, TouchPhase.Ended);
            return ball;
        }

        // The contact Unity's physics would report to the ball.
        protected static void Hit(GameObject ball, GameObject other) { ball.SendMessage("OnTriggerEnter", other.collider); }

        protected static GameObject Border()
        {
            // Tagged Borders, it gives a ball something to be lost on.
            var border = LevelScene.Node("Border", null, typeof(BoxCollider));
            border.tag = "Borders";
            return border;
        }
    }

    // The map build, moving blocks, oil and the level result.
    public class LevelPlayTests : LevelTest
    {
        [Fact]
        public void TheMapHoldsEachRowOfTheLevelsMapAtItsCell()
        {
            Play(1);
            // The blocks of level 1 in hierarchy order, as name and cell; 4,8 is the moving
            // multiball.
            Assert.Equal(new[] { "Block6 3,6", "Block6 4,6", "Block6 5,6", "Block1 1,4", "Block4 7,4", "Block20 4,2", "Block22 4,1", "Block13 4,8" },
                s.map.GetComponentsInChildren<OrientedBlock>().Select(b => b.name + " " + b.x + "," + b.y));
            BlockInfo moving = At(4, 8).GetComponent<BlockInfo>();
            // The movement of 4,8 as read from its row: two cells each way along X at speed 1.
            Assert.Equal((2, 2, PatrollingEntity.PatrolAxis.X, 1f), (moving.MovingLeft, moving.MovingRight, moving.patrolAxis, moving.Speed));
        }

        [Fact]
        public void EachBlockTakesTheFieldsOfItsRow()
        {
            // Offsets and speeds are stored as text and must reach the blocks as floats, so 0.5
            // becomes 0.5f.
            Sql("UPDATE MapBlocks SET MoveLeft=1, MoveRight=3, PatrolAxis=1, XOffset='0.5', YOffset='-0.25', Speed='1.5' WHERE MapID=2 AND ColumnRow IN ('8,1', '6,8', '5,8', '8,3', '2,6')");
            Sql("UPDATE MapBlocks SET SpikeRotation=3, LaserRotation=2, FlowerOff='0.4', FlowerOn='1.5', FlowerHeat='0.6' WHERE MapID=2");
            Play(2);
            BlockInfo slope = At(8, 1).GetComponent<BlockInfo>();
            Assert.Equal((1, 3, PatrollingEntity.PatrolAxis.Y, 0.5f, -0.25f, 1.5f), (slope.MovingLeft, slope.MovingRight, slope.patrolAxis, slope.xOffset, slope.yOffset, slope.Speed));
            Assert.All(new[] { At(8, 1), At(6, 8), At(5, 8), At(8, 3), At(2, 6) },
                block => Assert.True(block.GetComponent<BlockInfo>().blockChild.GetComponent<OCDPatrollingEntity>().enabled));
            Assert.Equal(FanBlock.FanRotaion.Right, At(5, 5).GetComponent<FanBlock>().fanRotation);
            Assert.Equal(PortalBlock.PortalColor.Orange, At(2, 8).GetComponent<PortalBlock>().portalColor);
            LaserBlock laser = At(1, 8).GetComponent<LaserBlock>();
            Assert.Equal((1f, 1f, 0.5f, LaserBlock.LaserRotaion.Left), (laser.offTime, laser.onTime, laser.heatTime, laser.laserRotation));
            FlowerBlock flower = At(6, 2).GetComponent<FlowerBlock>();
            Assert.Equal((0.4f, 1.5f, 0.6f), (flower.offTime, flower.onTime, flower.heatTime));
            // SpikeRotation=3 gives Right.
            Assert.Equal(SpikeBlock.SpikeRotaion.Right, At(7, 7).GetComponent<SpikeBlock>().spikeRotation);
        }

        [Theory]
        [InlineData(false, 4, 2, 6, 1f)]
        [InlineData(true, 8, 7, 11, 2f)]
        public void AMovingBlocksChildPatrolsItsCellsAlongItsAxis(bool vertical, int start, int low, int high, float speed)
        {
            // The vertical case moves the block one cell down and three up along Y at speed 2,
            // giving 8-1=7 to 8+3=11; the horizontal case keeps the default of two each way from
            // 4, giving 2 to 6.
            if (vertical) Sql("UPDATE MapBlocks SET MoveLeft=1, MoveRight=3, PatrolAxis=1, Speed='2' WHERE MapID=1 AND ColumnRow='4,8'");
            Play(1);
            var patrol = At(4, 8).GetComponent<MultiBallBlock>().child.GetComponent<OCDPatrollingEntity>();
            Assert.Same(At(4, 8), patrol.parentBlock.gameObject);
            Assert.Same(s.map, patrol.parentMap);
            System.Func<float> along = () => vertical ? patrol.transform.position.y : patrol.transform.position.x;
            float before = along();
            Host.Run(1f);
            // After one second the child has moved speed units along its axis, to three decimals,
            // so speed counts cells per second.
            Assert.Equal(before + speed, along(), 3);
            float min = start, max = start;
            var cells = new System.Collections.Generic.SortedSet<int>();
            // Over 500 frames, the rounded extremes and every reported cell must cover low to
            // high, and the other coordinate never changes.
            for (int i = 0; i < 500; i++)
            {
                Host.Step();
                min = Mathf.Min(min, along());
                max = Mathf.Max(max, along());
                cells.Add(vertical ? patrol.y : patrol.x);
                Assert.Equal(vertical ? 4 : 8, vertical ? patrol.x : patrol.y);
            }
            Assert.Equal((low, high), ((int)Mathf.Round(min), (int)Mathf.Round(max)));
            Assert.Equal(Enumerable.Range(low, high - low + 1), cells);
        }

        [Fact]
        public void AHitOnTheMovingMultiballReachesItsBlockAndTheReloadRearmsIt()
        {
            Play(1);
            var multiball = At(4, 8).GetComponent<MultiBallBlock>();
            // The ball hits the moving child and not the block, yet the block is marked hit and
            // the Multiball counter goes up.
            Hit(Shoot(), multiball.child);
            Assert.True(multiball.wasHit);
            Assert.Equal(1, PlayerPrefs.GetInt("Multiball"));
            // Half a second later the reload has cleared wasHit.
            Host.Run(0.5f);
            Assert.False(multiball.wasHit);
        }

        [Fact]
        public void AHitOnAMovingBombBlowsUpAroundTheCellItsChildIsOver()
        {
            // Adds to level 15 a bomb at 2,5 that moves two cells right at one cell per second.
            Sql("INSERT INTO MapBlocks (BlockName, MapID, ColumnRow, MoveRight, Speed) VALUES ('Block9', 15, '2,5', 2, '1')");
            Play(15);
            var bomb = At(2, 5).GetComponent<ExplosionBlock>();
            // After 0.8 seconds the child is over column 3, so the blast reaches 4,6 but not 5,6,
            // which shows it centres on the child's cell and not on 2,5.
            Host.Run(0.8f);
            Assert.Equal(3, bomb.child.GetComponent<OCDPatrollingEntity>().x);
            Hit(Shoot(), bomb.child);
            Host.Step();
            Assert.True(At(4, 6).GetComponent<OilBlock>().destroyed);
            Assert.False(At(5, 6).GetComponent<OilBlock>().destroyed);
        }

        [Fact]
        public void AHitOnAMovingPortalSendsTheBallOnAndClosesTheMovingChild()
        {
            // The portal at 2,2 is made to move, so it has a separate child to hit.
            Sql("UPDATE MapBlocks SET MoveRight=1 WHERE MapID=2 AND ColumnRow='2,2'");
            Play(2);
            var portal = At(2, 2).GetComponent<PortalBlock>();
            GameObject ball = Shoot();
            Hit(ball, portal.blockChild);
            // The ball lands on the child of the paired portal at 8,8; the child that was hit
            // turns its collider off, while the block's own collider stays on.
            Assert.Equal(At(8, 8).GetComponent<PortalBlock>().blockChild.transform.position, ball.transform.position);
            Assert.False(portal.blockChild.collider.enabled);
            Assert.True(portal.collider.enabled);
        }

        [Fact]
        public void ABallInTheOilCollectsTheRowAndTheEmptyMapWinsThreeStars()
        {
            Play(1);
            // Hitting 4,6 collects level 1's row of three, which is all its oil, so the label
            // reads 100 and every meter star shows.
            Hit(Shoot(), At(4, 6));
            Host.Step();
            Assert.Equal(3, PlayerPrefs.GetInt("Oil_Collected"));
            Assert.Equal(3, s.score.totalScore);
            Assert.Equal("100", s.oilLabel.text);
            Assert.All(s.meterStars, star => Assert.True(star.activeSelf));
            // The character of a collected container rises with its helicopter showing and its
            // collider off.
            Transform character = At(3, 6).transform.Find("OilContainer/Character");
            Assert.True(character.Find("Helicopter").gameObject.activeSelf);
            Assert.True(character.rigidbody.velocity.y > 0);
            Assert.False(character.collider.enabled);

            // The win menu comes after one second and the result stars 1.5 seconds later; the
            // stars and the next level's unlock are then in the database.
            Host.Run(1f);
            Assert.True(s.winMenu.activeSelf);
            Assert.Equal(100, s.oilScore.percentage);
            Host.Run(1.5f);
            Assert.Equal(3, Shown(s.stars.Star1, s.stars.Star2, s.stars.Star3));
            Assert.Equal(3, Shown(MeterStars()));
            Assert.Equal(3, ReadInt("SELECT Stars FROM Levels WHERE LevelID=1", "Stars"));
            Assert.Equal(1, ReadInt("SELECT Unlocked FROM Levels WHERE LevelID=2", "Unlocked"));
        }

        // Twelve oil blocks: the row of three and nine alone; one ball, lost at the border.
        [Theory]
        [InlineData(8, "66", 0, 0, 0, 0)]
        [InlineData(9, "75", 1, 1, 75, 0)]
        [InlineData(10, "83", 2, 2, 83, 1)]
        [InlineData(11, "91", 3, 3, 92, 2)]
        public void TheLastBallEndsTheLevelWithStarsFromTheOilLeft(int collected, string label, int meterStars, int stars, int oil, int resultMeterStars)
        {
            Sql("UPDATE Levels SET NumberOfBalls=1 WHERE LevelID=1");
            // Nine more oil blocks in column 9, rows 9 to 17, on top of the row of three.
            for (int y = 9; y < 18; y++) Sql("INSERT INTO MapBlocks (BlockName, MapID, ColumnRow) VALUES (?, ?, ?)", "Block6", 1, "9," + y);
            Play(1);
            GameObject ball = Shoot();
            Hit(ball, At(3, 6));
            // Rows 9 to 5+collected: with 10 collected this hits rows 9 to 15, seven blocks plus
            // the row of three.
            for (int y = 9; y < 6 + collected; y++) Hit(ball, At(9, y));
            Host.Step();
            // The label truncates the share of twelve: 11 of 12 reads 91.
            Assert.Equal(label, s.oilLabel.text);
            Assert.Equal(meterStars, Shown(s.meterStars));

            // Losing the only ball on the border ends the level, and the parachute shows only when
            // no star was earned.
            Hit(ball, Border());
            Host.Step();
            Assert.Equal(stars == 0, s.parachute.activeSelf);
            Host.Run(1f);
            Assert.Equal(stars > 0, s.winMenu.activeSelf);
            Assert.Equal(stars == 0, s.loseMenu.activeSelf);
            // The result percentage rounds, so 11 of 12 gives 92 where the label read 91.
            Assert.Equal(oil, s.oilScore.percentage);
            Host.Run(1.5f);
            Assert.Equal(stars, Shown(s.stars.Star1, s.stars.Star2, s.stars.Star3));
            // Each earned star plays its particle effect, and when any star is earned the camera's
            // clip is the star sound.
            Assert.Equal(stars, new[] { s.stars.Star1, s.stars.Star2, s.stars.Star3 }.Count(star => star.transform.GetChild(0).particleSystem.IsAlive()));
            Assert.Equal(stars > 0, Camera.main.audio != null && Camera.main.audio.clip == s.stars.StarSound);
            Assert.Equal(resultMeterStars, Shown(MeterStars()));
            Assert.Equal(stars, ReadInt("SELECT Stars FROM Levels WHERE LevelID=1", "Stars"));
            Assert.Equal(stars == 0 ? 1 : 0, PlayerPrefs.GetInt("LoseGames"));
        }

        // Level 5 as a level of two balls: the first sets off the bombs, which burst one oil; the
        // last collects the other, which ends the level once, lost with half the oil burst.
        [Fact]
        public void TheLastBallCollectingTheLastOilEndsTheLevelOnce()
        {
            Sql("UPDATE Levels SET Type='1', NumberOfBalls=2 WHERE LevelID=5");
            Play(5);
            Hit(Shoot(), At(4, 4));
            Host.Run(0.5f);
            Hit(Shoot(), At(6, 6));
            // The lose menu shows without the win menu, and LoseGames is 1 rather than 2, so the
            // level ended once.
            Host.Run(1.1f);
            Assert.Equal((true, false), (s.loseMenu.activeSelf, s.winMenu.activeSelf));
            Assert.Equal(1, PlayerPrefs.GetInt("LoseGames"));
        }

        [Theory]
        [InlineData(89, "You collected 90 oil!")]
        [InlineData(149, "You collected 150 oil!")]
        [InlineData(1999, "You collected 2000 oil!")]
        [InlineData(90, null)]
        public void CollectingOilQueuesTheBannerOfTheAmountReached(int before, string banner)
        {
            InstallDatabase();
            // The stored total before the hit. One more oil takes it to a threshold such as 90,
            // 150 or 2000, while 90 to 91 crosses none and queues no banner.
            PlayerPrefs.SetInt("Oil_Collected", before);
            RegisterBanner();
            Play(2);
            Hit(Shoot(), At(4, 6));
            Host.Step();
            Assert.Equal(before + 1, PlayerPrefs.GetInt("Oil_Collected"));
            Host.Run(1.1f);
            Assert.Equal(banner, BannerText());
        }

        [Fact]
        public void ANinjaCollectsAllOilAndFinishesOnce()
        {
            // Set on the started GameManager before Play, which reuses it.
            StartGame().ninjaOn = true;
            Play(5);
            int icons = s.counter.ballsArray.Count;
            // Collecting everything at once takes level 5's two oils and removes one ball icon,
            // and 1.1 seconds later no win menu shows.
            s.controller.GetAllOilBlocks();
            s.controller.StartCoroutine(s.controller.DestroyAllOilBlocks());
            Host.Step();
            Assert.Equal(2, PlayerPrefs.GetInt("Oil_Collected"));
            Assert.Equal("100", s.oilLabel.text);
            Assert.Equal(icons - 1, s.counter.ballsArray.Count);
            Host.Run(1.1f);
            Assert.False(s.winMenu.activeSelf);
        }

        GameObject[] MeterStars()
        {
            // Inactive children are included so the meter is found even while hidden, and the
            // first one found is used.
            OilCounterStars meter = s.oilScore.GetComponentsInChildren<OilCounterStars>(true)[0];
            return new[] { meter.star1, meter.star2, meter.star3 };
        }

        /// <summary>
        /// Counts only stars active in the hierarchy, so a star under an inactive parent counts as
        /// hidden.
        /// </summary>
        static int Shown(params GameObject[] stars) { return stars.Count(star => star.activeInHierarchy); }
    }
}
