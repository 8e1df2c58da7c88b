/*
 * Checks each kind of map block by faking the ball's contact instead of running physics. Open
 * starts the game, opens a level, lifts the shuttle and steps once. At reads the block in a map
 * cell. Collide and Enter send the ball the collision or trigger message for a block's collider.
 * The tests then step or run time and read block names, tags, colliders, sprites, velocities and
 * the GameManager counters.
 */
using System.Linq;
using DopplerInteractive.TidyTileMapper.Utilities;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Each block kind's reaction, from the ball's contact or the block's own loop.
    public class BlockReactionTests : PlayTest
    {
        LevelScene scene;
        GameObject ball;

        // The level with the shuttle above its map (out of the magnets' reach); the blocks start.
        void Open(int level)
        {
            StartGame();
            scene = LevelScene.Open(level);
            scene.controller.transform.position = new Vector3(4, 12, 0);
            // The loaded ball; tests compare this field with null, which under Unity's null rule
            // means the ball was destroyed.
            ball = GameObject.Find("BasicBall(Clone)");
            Host.Step();
        }

        GameObject At(int x, int y)
        {
            // A missing block, or one that has been destroyed, gives null through Unity's bool
            // conversion.
            Block b = BlockUtilities.GetBlockAt(scene.map, x, y);
            return b ? b.gameObject : null;
        }

        /// <summary>
        /// Sent straight to the ball's scripts with a Collision built from the block's collider, so
        /// no physics step is needed for the contact.
        /// </summary>
        void Collide(GameObject block) { ball.SendMessage("OnCollisionEnter", new Collision(block.collider)); }
        void Enter(GameObject block) { ball.SendMessage("OnTriggerEnter", block.collider); }

        // The balls in play: the loaded one and those shot or split off.
        static int Balls()
        {
            int n = 0;
            // Each ball found is renamed so the next Find skips it, so three balls give n of 3.
            // Afterwards no ball answers to its old name, so count only once per test.
            for (GameObject g; (g = GameObject.Find("BasicBall(Clone)")) != null; n++) g.name = "Counted";
            return n;
        }

        [Fact]
        public void RockDropsAStageAHitAndEmptiesOnTheLast()
        {
            Open(1);
            // At is read again each round, so each check sees what the map holds at (1,4) after
            // the step: Block2, then Block3, then EmptyBlock.
            foreach (string stage in new[] { "Block2", "Block3", "EmptyBlock" })
            {
                Collide(At(1, 4));
                Host.Step();
                Assert.Equal(stage, At(1, 4).name);
            }
            Assert.False(At(1, 4).collider.enabled);
        }

        [Fact]
        public void ABurningBallEmptiesRockAtOnceAndTurnsTheOilRowIntoFire()
        {
            Open(1);
            // With the fire object on, one hit empties the rock, and entering the oil at (4,6)
            // turns the row from x 3 to 5 into Fire.
            scene.fire.SetActive(true);
            Collide(At(1, 4));
            Enter(At(4, 6));
            Host.Step();
            Assert.Equal("EmptyBlock", At(1, 4).name);
            Assert.All(new[] { 3, 4, 5 }, x => Assert.Equal("Fire", At(x, 6).tag));
        }

        [Fact]
        public void WoodDropsAStageAHitAndCountsItsBanner()
        {
            // One under the 50 of achievement 9. Each of the two hits adds one, giving 51 in both
            // the game's count and PlayerPrefs, and the banner shows after 1.1 seconds.
            PlayerPrefs.SetInt("Wood_Destroyed", 49);
            RegisterBanner();
            Open(1);
            Collide(At(7, 4));
            Host.Step();
            Assert.Equal("Block5", At(7, 4).name);
            Collide(At(7, 4));
            Host.Step();
            Assert.Equal("EmptyBlock", At(7, 4).name);
            Assert.Equal(51, GameManager.instance.WoodBlocks);
            Assert.Equal(51, PlayerPrefs.GetInt("Wood_Destroyed"));
            Host.Run(1.1f);
            Assert.Equal("You destroyed 50 wood blocks!", BannerText());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnlyFireMeltsMetalAndIceAndIceThenDestroysTheBall(bool fire)
        {
            Open(2);
            // With fire, the metal at (5,8), the ice at (6,8) and the ball are all expected to be
            // gone after one step; without it, all three stay.
            scene.fire.SetActive(fire);
            Collide(At(5, 8));
            Collide(At(6, 8));
            Host.Step();
            Assert.Equal(fire, At(5, 8) == null);
            Assert.Equal(fire, At(6, 8) == null);
            Assert.Equal(fire, ball == null);
        }

        [Fact]
        public void ABombClearsItsSquareSetsOffTheNextAndBurstingOilEndsATimedLevel()
        {
            Open(5);
            Enter(At(4, 4));
            Host.Step();
            // The second step lets the bomb that the first one sets off act too, which the
            // BombsDestroyed count of 2 covers.
            Host.Step();
            // Expected afterwards: (4,5) and (5,4) emptied, (3,5) still Block23, the oil at (3,4)
            // burst but not the oil at (6,6), and the timed level finished, with the lose menu up
            // a second later.
            Assert.Equal("EmptyBlock", At(4, 5).name);
            Assert.Equal("Block23", At(3, 5).name);
            Assert.True(At(3, 4).GetComponent<OilBlock>().destroyed);
            Assert.False(At(6, 6).GetComponent<OilBlock>().destroyed);
            Assert.Equal("EmptyBlock", At(5, 4).name);
            Assert.Equal(2, GameManager.instance.BombsDestroyed);
            Assert.True(GameManager.instance.didLevelFinished);
            Host.Run(1f);
            Assert.True(scene.loseMenu.activeSelf);
        }

        [Fact]
        public void BurstingOilDoesNotEndALevelOfBalls()
        {
            Open(1);
            // A bomb is placed at (4,5), under the oil row, and stepped once so it starts like the
            // map's own blocks.
            Block bomb = (Block)Object.Instantiate(scene.library.GetBlockByName("Block9"));
            BlockUtilities.AddBlockToMap(scene.map, bomb, false, 0, false, 4, 5, 0, true, true);
            Host.Step();
            Enter(At(4, 5));
            Host.Step();
            Assert.All(new[] { 3, 4, 5 }, x => Assert.True(At(x, 6).GetComponent<OilBlock>().destroyed));
            Assert.False(GameManager.instance.didLevelFinished);
        }

        [Fact]
        public void APortalSendsTheBallToItsColourAndClosesForTwoSeconds()
        {
            Open(2);
            GameObject from = At(2, 2), to = At(8, 8);
            // The ball moves at once to the portal of the same colour at (8,8). Both colliders are
            // off at 1.9 seconds and back on at 2.1, along with the portal at (2,8).
            Enter(from);
            Assert.Equal(to.transform.position, ball.transform.position);
            Host.Run(1.9f);
            Assert.False(from.collider.enabled || to.collider.enabled);
            Host.Run(0.2f);
            Assert.True(from.collider.enabled && to.collider.enabled && At(2, 8).collider.enabled);
            Assert.Equal(1, GameManager.instance.PortalsUsed);
        }

        [Theory]
        [InlineData(0, 1, 0, -100)]
        [InlineData(1, 0, -100, 0)]
        public void AMultiballBlockSplitsTheBallOnceSendingItBackTheWayItCame(int dx, int dy, int vx, int vy)
        {
            Open(1);
            GameObject moving = At(4, 8).GetComponent<MultiBallBlock>().blockChild;
            // The ball is placed one unit from the moving part. Placed above it with (0,1), it
            // expects a velocity of (0,-100,0); placed to its right with (1,0), it expects
            // (-100,0,0).
            ball.transform.position = moving.transform.position + new Vector3(dx, dy, 0);
            Enter(moving);
            // The second entry must not split the ball again. Three balls means the loaded one
            // plus the two split off, and Multiball counts one.
            Enter(moving);
            Assert.Equal(3, Balls());
            Assert.Equal(new Vector3(vx, vy, 0), ball.rigidbody.velocity);
            Assert.Equal(1, GameManager.instance.Multiball);
        }

        [Fact]
        public void AJumperBouncesTheBallAndFlashes()
        {
            Open(2);
            ball.rigidbody.velocity = new Vector3(1, -4, 0);
            // A fall of -4 becomes an upward 15 while x keeps its 1. The pad shows orange and is
            // green again 0.2 seconds later.
            Collide(At(3, 3));
            Assert.Equal(new Vector3(1, 15, 0), ball.rigidbody.velocity);
            UISprite pad = At(3, 3).GetComponentsInChildren<UISprite>()[0];
            Assert.Equal("Jumper_Orange", pad.spriteName);
            Host.Run(0.2f);
            Assert.Equal("Jumper_Green", pad.spriteName);
        }

        [Fact]
        public void AFanPushesTheBallWhileItIsInside()
        {
            Open(2);
            GameObject fan = At(5, 5);
            ball.transform.position = fan.transform.position + new Vector3(-2, 0, 0);
            ball.rigidbody.velocity = Vector3.zero;
            // One stay message, sent from two units left of the fan, adds one fixed step of a
            // 100-units-a-second push to the left.
            ball.SendMessage("OnTriggerStay", fan.collider);
            Assert.Equal(new Vector3(-100 * Time.fixedDeltaTime, 0, 0), ball.rigidbody.velocity);
        }

        [Fact]
        public void ALaserCyclesAndItsBeamDestroysTheBall()
        {
            Open(2);
            UISprite laser = At(1, 8).GetComponentsInChildren<UISprite>()[0];
            // The true argument also finds the beam while its object is inactive.
            GameObject beam = At(1, 8).GetComponentsInChildren<LineRenderer>(true)[0].gameObject;
            Assert.Equal("laser", laser.spriteName);
            // The sprite goes from laser to laserwarmup by 1 second and to laseron by 1.5;
            // entering the beam then destroys the ball within one step.
            Host.Run(1f);
            Assert.Equal("laserwarmup", laser.spriteName);
            Host.Run(0.5f);
            Assert.Equal("laseron", laser.spriteName);
            Enter(beam);
            Host.Step();
            Assert.True(ball == null);
            Assert.Equal(1, GameManager.instance.LaserPopped);
        }

        [Fact]
        public void ALasersBeamEndsAtTheFirstBlockInItsWay()
        {
            // Turns the laser at column and row 1,8 of map 2 to face down before the level loads.
            Sql("UPDATE MapBlocks SET LaserRotation=? WHERE MapID=2 AND ColumnRow=?", (int)LaserBlock.LaserRotaion.Down, "1,8");
            Open(2);
            GameObject laser = At(1, 8);
            BoxCollider beam = laser.GetComponentsInChildren<BoxCollider>(true).First(c => c.tag == "LaserBeam");
            // Centred at 3, half of its length of 6, the beam starts at the laser; LaserCollision
            // is expected at (1,1.5,0), where the first block in its way is.
            Assert.Equal(new Vector3(6, 0.2f, 1), beam.size);
            Assert.Equal(new Vector3(3, 0, 0), beam.center);
            Assert.Equal(new Vector3(1, 1.5f, 0), laser.transform.Find("LaserBlock1/LaserCollision").position);
        }

        [Fact]
        public void AFlowerCyclesAndFiresAndHittingTheBallCostsOne()
        {
            Open(2);
            GameObject flowerBall = At(6, 2).GetComponentsInChildren<FlowerCollision>()[0].gameObject;
            Host.Run(0.6f);
            Assert.True(flowerBall.rigidbody.velocity.y > 0);
            // The hit shows the lose message and plays the ball's first child's animation. 0.12
            // seconds later one ball counts as shot and 9 are left; two seconds after that, the
            // message is gone and the flower's ball has stopped.
            flowerBall.SendMessage("OnCollisionEnter", new Collision(ball.collider));
            Assert.True(scene.controller.LoseBallMessage.activeSelf);
            Assert.True(ball.transform.GetChild(0).animation.isPlaying);
            Host.Run(0.12f);
            Assert.Equal(1, scene.controller.ballsShot);
            Assert.Equal(9, scene.counter.ballsArray.Count);
            Host.Run(2f);
            Assert.False(scene.controller.LoseBallMessage.activeSelf);
            Assert.Equal(Vector3.zero, flowerBall.rigidbody.velocity);
        }

        [Fact]
        public void AFlowerHittingTheLastBallEndsTheLevelAndTheNextLevelsFlowerFires()
        {
            Open(2);
            while (scene.counter.ballsArray.Count > 1) scene.counter.DecreaseBalls();
            At(6, 2).GetComponentsInChildren<FlowerCollision>()[0].SendMessage("OnCollisionEnter", new Collision(ball.collider));
            Host.Run(0.12f);
            Assert.True(GameManager.instance.didLevelFinished);
            Assert.True(ball == null);

            // Reloads the scene and reopens level 2 without StartGame, moving the shuttle up as
            // Open does, to check that the new flower fires too.
            Application.LoadLevel("Level");
            scene = LevelScene.Open(2);
            scene.controller.transform.position = new Vector3(4, 12, 0);
            Host.Run(0.6f);
            Assert.True(At(6, 2).GetComponentsInChildren<FlowerCollision>()[0].rigidbody.velocity.y > 0);
        }

        [Fact]
        public void AMagnetPlusPushesTheBallAway()
        {
            Open(2);
            Vector3 magnet = At(8, 3).transform.position;
            // Detached first, so that its position is its own and no longer follows a parent.
            ball.transform.parent = null;
            ball.transform.position = magnet + new Vector3(-1, 0, 0);
            ball.rigidbody.velocity = new Vector3(0, -2, 0);
            Host.Step();
            // Starting one unit left of the magnet and falling at 2, the ball should head further
            // left and upwards after one step.
            Assert.True(ball.rigidbody.velocity.x < 0 && ball.rigidbody.velocity.y > 0);
        }

        // Two balls either side of the minus magnet (the second drifting, so it is not taken for
        // asleep): each is captured once and goes round its own way, and the one left keeps being
        // pulled round when the other is gone.
        [Fact]
        public void AMagnetMinusCapturesEachBallOnceIntoAnOrbitAndPullsItRound()
        {
            Open(2);
            Vector3 magnet = At(1, 1).transform.position;
            GameObject other = (GameObject)Object.Instantiate(Resources.Load("Prefabs/BasicBall"));
            ball.transform.parent = null;
            ball.transform.position = magnet + new Vector3(2, 0, 0);
            other.transform.position = magnet + new Vector3(-2, 0, 0);
            other.rigidbody.velocity = new Vector3(0, 0.1f, 0);
            Host.Step();
            Host.Step();
            float[] swept = Orbits(magnet, ball, other);
            // Negative degrees mean clockwise: the first ball must turn at least a full circle one
            // way and the other ball at least a full circle the other way.
            Assert.True(swept[0] <= -360 && swept[1] >= 360, "swept " + swept[0] + ", " + swept[1]);
            Object.Destroy(other);
            swept = Orbits(magnet, ball);
            Assert.True(swept[0] <= -360, "swept " + swept[0]);
        }

        // The angle each ball sweeps round the magnet in 60 frames, staying in its orbit.
        static float[] Orbits(Vector3 magnet, params GameObject[] balls)
        {
            System.Func<GameObject, float> angle = b => (float)(System.Math.Atan2(
                b.transform.position.y - magnet.y, b.transform.position.x - magnet.x) * 180 / System.Math.PI);
            var swept = new float[balls.Length];
            float[] last = balls.Select(angle).ToArray();
            for (int i = 0; i < 60; i++)
            {
                Host.Step();
                for (int j = 0; j < balls.Length; j++)
                {
                    // On every frame, each ball must stay between 0.95 and 2.05 units from the
                    // magnet.
                    Assert.InRange((balls[j].transform.position - magnet).magnitude, 0.95f, 2.05f);
                    float now = angle(balls[j]), step = now - last[j];
                    // Unwraps the jump across 180 degrees: going from 170 to -170 gives -340,
                    // which is counted as +20.
                    swept[j] += step > 180 ? step - 360 : step < -180 ? step + 360 : step;
                    last[j] = now;
                }
            }
            return swept;
        }

        [Fact]
        public void APowerUpAddsFiveSecondsToTheLevelTimer()
        {
            Open(5);
            Block powerUp = (Block)Object.Instantiate(scene.library.GetBlockByName("Block10"));
            BlockUtilities.AddBlockToMap(scene.map, powerUp, false, 0, false, 1, 1, 0, true, true);
            Host.Step();
            Collide(At(1, 1));
            Host.Run(0.04f);
            Assert.True(At(1, 1) == null && ball == null);
            // After 0.04 seconds the block and the ball are gone, and the timer's original time is
            // 65, the level's 60 plus five.
            Assert.Equal(65f, scene.timer.originalTime);
            Assert.Equal("64", scene.timer.GetComponent<UILabel>().text);
        }

        [Fact]
        public void GroundBouncesAndCountsThePlantUnderIt()
        {
            PlayerPrefs.SetInt("PlantsHit", 199);
            RegisterBanner();
            Open(1);
            // The hit plays the ground's bounce animation and the animation of the plant at (4,1)
            // below it. It takes PlantsHit from 199 to 200, whose banner shows after 1.1 seconds.
            Collide(At(4, 2));
            Assert.True(At(4, 2).GetComponentsInChildren<GroundUpHandler>()[0].animation.isPlaying);
            Assert.True(At(4, 1).GetComponentsInChildren<Animation>()[0].isPlaying);
            Assert.Equal(200, PlayerPrefs.GetInt("PlantsHit"));
            Host.Run(1.1f);
            Assert.Equal("You hit 200 plants!", BannerText());
        }
    }
}
