/*
 * Drives the shuttle and the shooter through real levels and checks movement, shooting, reloading,
 * ball counts and ball destruction. Each test starts a level with Play, then sends the
 * controller's button messages or touch sequences and advances time with Host.Step or Host.Run.
 * Speeds are read through StepX, the x change across one step. A loaded ball shows as the
 * shooter's single child, and shooting detaches it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The shuttle, shooting and reloading.
    public class ShootingTests : LevelTest
    {
        // One frame, one physics step: how far the shuttle moved.
        float StepX()
        {
            // Reading x before stepping makes the result signed, so a move to the left comes out
            // negative.
            float x = s.controller.transform.position.x;
            Host.Step();
            return s.controller.transform.position.x - x;
        }

        [Fact]
        public void HoldingRightSpeedsTheShuttleUpAndReleasingBrakesIt()
        {
            Play(1);
            ParticleSystem flame = s.controller.goLeftParticles1.particleSystem;
            s.controller.SendMessage("GoRightButton");
            // Pressing right lights the left-hand flame at its thrust settings; releasing drops it
            // back to 2 and 0.2.
            Assert.Equal((25f, 3f), (flame.emissionRate, flame.startSpeed));
            Assert.True(s.controller.shipSound.isPlaying);
            // Speed builds from rest: 0.001 on the first step, then 0.026 per step after another
            // 0.48 s of holding.
            Assert.Equal(0.001f, StepX(), 4);
            Host.Run(0.48f);
            float fast = StepX();
            Assert.Equal(0.026f, fast, 4);

            s.controller.SendMessage("ReleaseGoRight");
            Assert.Equal((2f, 0.2f), (flame.emissionRate, flame.startSpeed));
            Assert.False(s.controller.shipSound.isPlaying);
            // Braking keeps 97% of the last step, so with fast at 0.026 the next step moves about
            // 0.0252.
            Assert.Equal(fast * 0.97f, StepX(), 4);
        }

        [Fact]
        public void WithSoundOffTheShipIsSilentAndTheOtherFlameFollowsTheLeftButton()
        {
            // Sound is off before the level starts, so the engine must stay silent while the flame
            // still responds.
            StartGame().SetAudioSettings(false);
            Play(1);
            ParticleSystem flame = s.controller.goRightParticles1.particleSystem;
            s.controller.SendMessage("GoLeftButton");
            Assert.False(s.controller.shipSound.isPlaying);
            Assert.Equal((25f, 3f), (flame.emissionRate, flame.startSpeed));
            Assert.True(StepX() < 0);
            s.controller.SendMessage("ReleaseGoLeft");
            Assert.Equal((2f, 0.2f), (flame.emissionRate, flame.startSpeed));
        }

        [Theory]
        [InlineData("GoRightButton", 1)]
        [InlineData("GoLeftButton", -1)]
        public void TheShuttleIsCappedAndTurnsBackAtTheScreenBound(string button, int way)
        {
            Play(1);
            s.controller.SendMessage(button);
            float far = 0, fastest = 0;
            bool back = false;
            // 300 steps are enough to reach top speed, hit the bound and turn back; way flips the
            // sign so both directions share the same checks.
            for (int i = 0; i < 300; i++)
            {
                float dx = StepX() * way;
                far = Mathf.Max(far, s.controller.transform.position.x * way);
                fastest = Mathf.Max(fastest, Mathf.Abs(dx));
                back |= dx < 0;
            }
            // The cap is 0.05 per step, and far, the furthest reach, must lie between 5.6 and
            // 5.75.
            Assert.Equal(0.05f, fastest, 4);
            Assert.True(back);
            Assert.InRange(far, 5.6f, 5.75f);
        }

        [Fact]
        public void ATapFiresTheLoadedBallAndAnotherIsLoadedHalfASecondLater()
        {
            Play(1);
            Transform shooter = s.controller.ballPos.transform;
            GameObject ball = Shoot();
            Assert.Null(ball.transform.parent);
            Assert.True(ball.rigidbody.useGravity);
            // A fired ball is unparented, falls under gravity and leaves downward faster than 20
            // units per second.
            Assert.True(ball.rigidbody.velocity.y < -20);
            Assert.Equal(1, PlayerPrefs.GetInt("Balls_Shot"));
            // Level 1 starts with five balls, so one shot leaves four icons.
            Assert.Equal(4, s.counter.ballsArray.Count);
            Assert.Equal(0, shooter.childCount);
            Host.Run(0.5f);
            Assert.Equal(1, shooter.childCount);
        }

        [Fact]
        public void ADragOrASecondTapBeforeTheReloadDoesNotShoot()
        {
            Play(1);
            // A touch that moves before it ends counts as a drag, so the ball stays loaded.
            Touches(TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended);
            Assert.Equal(1, s.controller.ballPos.transform.childCount);
            Shoot();
            // This tap comes before the half-second reload, so the shot count stays at 1.
            Touches(TouchPhase.Began, TouchPhase.Ended);
            Assert.Equal(1, PlayerPrefs.GetInt("Balls_Shot"));
        }

        [Theory]
        [InlineData(299, "You shot 300 balls!")]
        [InlineData(499, "You shot 500 balls!")]
        [InlineData(300, null)]
        public void TheThreeHundredthAndFiveHundredthShotQueueTheirBanner(int before, string banner)
        {
            InstallDatabase();
            // The seeded count puts the next shot on a milestone: 299 becomes 300 and 499 becomes
            // 500, while 300 becomes 301 and shows no banner.
            PlayerPrefs.SetInt("Balls_Shot", before);
            RegisterBanner();
            Play(1);
            Shoot();
            Assert.Equal(before + 1, PlayerPrefs.GetInt("Balls_Shot"));
            Host.Run(1.1f);
            Assert.Equal(banner, BannerText());
        }

        // Level 1 (type "1") allows its five balls plus those purchased; level 5 (type "2") has no end.
        [Theory]
        [InlineData(1, 0, false)]
        [InlineData(1, 1, true)]
        [InlineData(5, 0, true)]
        public void NoBallIsLoadedOnceTheAllowanceIsShot(int level, int purchased, bool loaded)
        {
            StartGame().purchasedBalls = purchased;
            Play(level);
            // Each shot is followed by the reload wait, so five shots use up level 1's allowance
            // when nothing was purchased.
            for (int i = 0; i < 5; i++)
            {
                Shoot();
                Host.Run(0.5f);
            }
            Assert.Equal(5, PlayerPrefs.GetInt("Balls_Shot"));
            Assert.Equal(loaded, s.controller.ballPos.transform.childCount == 1);
        }

        [Fact]
        public void TheCounterShowsTheBallsLeftSevenAtMost()
        {
            Play(2);
            // Level 2 has ten icons but shows seven; after four shots six remain and all six show.
            Assert.Equal((10, 7), (s.counter.ballsArray.Count, s.counter.ballsArray.Count(icon => icon.activeSelf)));
            for (int i = 0; i < 4; i++)
            {
                Shoot();
                Host.Run(0.5f);
            }
            Assert.Equal((6, 6), (s.counter.ballsArray.Count, s.counter.ballsArray.Count(icon => icon.activeSelf)));
        }

        [Theory]
        [InlineData("border", 1, 0.02f)]
        [InlineData("spikes", 2, 0.02f)]
        [InlineData("laser", 2, 0.02f)]
        [InlineData("sleep", 1, 0.04f)]
        [InlineData("stall", 1, 2.1f)]
        public void ABallThatLeavesMeetsSpikesOrALaserOrStopsIsDestroyed(string end, int level, float seconds)
        {
            Play(level);
            GameObject ball = Shoot();
            if (end == "border") Hit(ball, Border());
            if (end == "spikes") Hit(ball, At(7, 7));
            if (end == "laser") Hit(ball, At(1, 8).transform.Find("LaserBlock1/LaserBeam").gameObject);
            // The sleep case stops the ball by hand; the stall case does nothing to it and waits
            // 2.1 s.
            if (end == "sleep") ball.rigidbody.useGravity = false;
            if (end == "sleep") ball.rigidbody.velocity = Vector3.zero;
            Transform burst = ball.transform.Find("BallDestroyed");
            Host.Run(seconds);
            // Unity's bool conversion reports a destroyed object as false.
            Assert.False(ball);
            // The burst is detached and still playing, so it outlives the ball.
            Assert.Null(burst.parent);
            Assert.True(burst.particleSystem.isPlaying);
        }
    }
}
