/*
 * Builds level 15 with a hand-made waypoint path and boss, then checks the order of the boss's
 * patrol and how three ball hits wear it down. Open must run first in each test. It starts the
 * game and opens the level, then adds the waypoint holder with three points and a collider object
 * tagged Boss whose fade is disabled, and attaches BossMovement to that object with the level's
 * ball controller. The tests step the host frame by frame and read positions, the reload count,
 * the fade and the collider.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The boss of level 15 walks its waypoints back and forth and takes three hits.
    public class BossTests : GameTest
    {
        /// <summary>
        /// Three points of an L, first along x and then down along y; the patrol test records
        /// indexes into this array, so their order matters.
        /// </summary>
        static readonly Vector3[] points = { new Vector3(0, 10, 0), new Vector3(3, 10, 0), new Vector3(3, 7, 0) };
        LevelScene scene;
        BossMovement boss;

        // Level 15 with the boss scene's "Boss1Waypoints" and its boss, a long fade ready on it.
        void Open()
        {
            StartGame();
            scene = LevelScene.Open(15);
            Waypoints waypoints = LevelScene.Node("Boss1Waypoints", null, typeof(Waypoints)).GetComponent<Waypoints>();
            foreach (Vector3 p in points)
            {
                Transform point = LevelScene.Node("Waypoint", waypoints.transform).transform;
                point.position = p;
                waypoints.waypoints.Add(point);
            }
            GameObject b = LevelScene.Node("Boss", null, typeof(BoxCollider), typeof(TweenAlpha));
            b.tag = "Boss";
            // Disabled so a test can tell that a hit turned it on; ten seconds is longer than the
            // five-second wait, so a fade found off at 5.1 seconds was ended by the boss and not
            // by the tween.
            b.GetComponent<TweenAlpha>().enabled = false;
            b.GetComponent<TweenAlpha>().duration = 10f;
            boss = b.AddComponent<BossMovement>();
            boss.ballController = scene.controller.gameObject;
        }

        [Fact]
        public void TheBossWalksItsWaypointsBackAndForth()
        {
            Open();
            var reached = new List<int>();
            for (int frame = 0; frame < 300; frame++)
            {
                Host.Step();
                // A waypoint counts as reached when the boss is within a thousandth of it, and
                // frames that stay at the same point are recorded once.
                int at = System.Array.FindIndex(points, p => Vector3.Distance(p, boss.transform.position) < 1e-3f);
                if (at >= 0 && (reached.Count == 0 || reached[reached.Count - 1] != at)) reached.Add(at);
            }
            // Within 300 frames the boss goes out to the end, comes back through the middle to the
            // start and heads out again.
            Assert.Equal(new[] { 1, 2, 1, 0, 1 }, reached);
        }

        [Fact]
        public void EachHitReloadsABallAndFadesTheBossForFiveSecondsAndTheThirdDestroysIt()
        {
            Open();
            // One frame lets the level load the BasicBall(Clone) before it is looked up.
            Host.Step();
            int reloads = 0;
            // Counts reload callbacks, and each hit must add exactly one.
            scene.controller.ballReloader += b => reloads++;
            GameObject ball = GameObject.Find("BasicBall(Clone)");
            TweenAlpha fade = boss.GetComponent<TweenAlpha>();
            for (int hit = 1; hit <= 3; hit++)
            {
                ball.SendMessage("OnCollisionEnter", new Collision(boss.collider));
                Assert.Equal(hit, reloads);
                if (hit == 3) break;
                // After hits one and two the boss fades with its collider off, is still so at 4.9
                // seconds and recovers by 5.1, which brackets a five-second recovery.
                Assert.True(fade.enabled && !boss.collider.enabled);
                Host.Run(4.9f);
                Assert.True(fade.enabled && !boss.collider.enabled);
                Host.Run(0.2f);
                Assert.True(!fade.enabled && boss.collider.enabled);
            }
            Assert.True(boss.bossDestroyed);
            // The boss is gone one frame after the third hit; Unity's overloaded equality makes a
            // destroyed object compare equal to null.
            Host.Step();
            Assert.True(boss == null);
        }
    }
}
