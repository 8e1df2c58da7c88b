/*
 * Builds a whole level scene in code. Open sets the level on GameManager.instance, then creates
 * the ball and one block prefab per BlockShapes entry inside the Host.Prefabs() scope. It
 * registers the ball and two clips with Resources, then creates the scene objects inside
 * Host.Scene() and wires each script's fields to nodes made for it. Last, it takes one Host.Step.
 * Every object goes through Node, which names, parents and adds components in argument order.
 * BlockPrefab gives each block root OrientedBlock, BoxCollider and BlockInfo, then lets its
 * BlockShapes builder add children or swap components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tests
{
    // The level scene and its prefabs as Unity would have loaded them: the block and ball
    // libraries (block prefabs with the children each block script looks for), the CharacterPanel
    // with its map, shuttle and the objects BallController points at, the counters, the level
    // loader with its result panels, the sound manager, labels and a MainCamera. Opening it runs
    // the first frame: SQLiteManager dresses the library, LevelLoader builds the map, BallController
    // loads its first ball.
    public class LevelScene
    {
        public BlockLibrary library;
        public BlockMap map;
        public BallController controller;
        public BallsCounter counter;
        public LevelLoader loader;
        public SoundManager sounds;
        public ScoreLabelScript score;
        public TimerLabelScript timer;
        /// <summary>
        /// These are the same objects Open assigns to LevelLoader or BallController fields, so a
        /// test reads exactly what those scripts toggle.
        /// </summary>
        public GameObject winMenu, loseMenu, pauseButton, character, parachute, fire;
        public StarsManager stars;
        public OilScoreScript oilScore;
        public UILabel oilLabel;
        /// <summary>
        /// Holds BallController's oilCounterStar1 to 3, not the MeterStar children that
        /// OilCounterStars gets under the win menu's meter.
        /// </summary>
        public GameObject[] meterStars;

        /// <summary>
        /// currentLevel is set before anything is built, so the frame run by the final Host.Step
        /// sees the requested level. The scene is returned only after that step.
        /// </summary>
        public static LevelScene Open(int level)
        {
            GameManager.instance.currentLevel = level;
            var s = new LevelScene();
            var prefabs = new List<Block>();
            GameObject ball;
            using (Host.Prefabs())
            {
                // The ball is tagged Player with gravity off. The same object later gets the
                // BallInfo that BallLibrary lists, and it is registered as the ball prefab.
                ball = Node("BasicBall", null, typeof(Rigidbody), typeof(SphereCollider), typeof(CollisionDetector));
                ball.tag = "Player";
                ball.rigidbody.useGravity = false;
                Node("BallDestroyed", ball.transform, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken), typeof(Animation));
                // One prefab per BlockShapes entry, 25 in all; each goes into the list later
                // assigned to library.blocks.
                foreach (var pair in BlockShapes) prefabs.Add(BlockPrefab(pair.Key, pair.Value));
            }
            // Registered after the Prefabs scope closes, under the Resources path the ball is
            // loaded from.
            Resources.Register("Prefabs/BasicBall", ball);
            // Both clips are empty and are registered only by name.
            Resources.Register("FanAnimation", new AnimationClip { name = "FanAnimation" });
            Resources.Register("BlockHit", new AnimationClip { name = "BlockHit" });

            using (Host.Scene())
            {
                var camera = Node("Main Camera", null, typeof(Camera), typeof(AudioListener));
                // Tagged MainCamera so Camera.main finds it.
                camera.tag = "MainCamera";
                camera.transform.rotation = Quaternion.Euler(0, 180, 0);

                // BlockLibrary and SQLiteManager share one object. blocks is filled here, inside
                // the Scene scope and before Host.Step, so the first frame finds the prefabs.
                GameObject libraryObject = Node("BlockLibrary", null, typeof(BlockLibrary), typeof(SQLiteManager));
                s.library = libraryObject.GetComponent<BlockLibrary>();
                s.library.blocks = prefabs;
                // BallInfo is added to the ball only now, and BallLibrary's list holds just that
                // one component.
                Node("BallLibrary", null, typeof(BallLibrary)).GetComponent<BallLibrary>().balls.Add(ball.AddComponent<BallInfo>());

                s.sounds = Node("SoundManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
                // Reflection gives each public AudioSource field of SoundManager its own child
                // named after the field, so added AudioSource fields are covered without editing
                // this loop.
                foreach (var field in typeof(SoundManager).GetFields())
                    if (field.FieldType == typeof(AudioSource)) field.SetValue(s.sounds, Node(field.Name, s.sounds.transform, typeof(AudioSource)).audio);
                // Assigned by hand because freeOilRandomSounds is a GameObject, which the
                // AudioSource loop skips. Its script gets a one-clip list.
                GameObject free = Node("FreeOilRandomSounds", s.sounds.transform, typeof(AudioSource), typeof(FreeRandomSoundEffects));
                free.GetComponent<FreeRandomSoundEffects>().sounds = new List<AudioClip> { new AudioClip { name = "oil" } };
                s.sounds.freeOilRandomSounds = free;

                s.score = Node("ScoreLabel", null, typeof(UILabel), typeof(ScoreLabelScript)).GetComponent<ScoreLabelScript>();
                s.timer = Node("TimerLabel", null, typeof(UILabel), typeof(TimerLabelScript)).GetComponent<TimerLabelScript>();
                GameObject counterObject = Node("BallCounter", null, typeof(BallsCounter));
                // BallCounter gets a Balls child holding one Ball. The same counter object is
                // handed to BallController.BallCounter below.
                Node("Ball", Node("Balls", counterObject.transform).transform);
                s.counter = counterObject.GetComponent<BallsCounter>();

                s.loader = Node("LevelLoader", null, typeof(LevelLoader)).GetComponent<LevelLoader>();
                // Each chained assignment stores one object in both the scene and LevelLoader.
                // Both result menus start inactive.
                s.pauseButton = s.loader.pauseButton = Node("PauseButton", null, typeof(BoxCollider));
                s.winMenu = s.loader.winMenu = Inactive(Node("WinMenu", null));
                s.loseMenu = s.loader.loseMenu = Inactive(Node("LoseMenu", null));
                // Stars and OilScore are children of WinMenu, so they stay inactive in the
                // hierarchy while the menu is inactive.
                s.stars = Node("Stars", s.winMenu.transform, typeof(StarsManager)).GetComponent<StarsManager>();
                s.stars.Star1 = Star(1, s.stars.transform);
                s.stars.Star2 = Star(2, s.stars.transform);
                s.stars.Star3 = Star(3, s.stars.transform);
                s.stars.StarSound = new AudioClip { name = "star" };
                s.oilScore = s.loader.oilScore = Node("OilScore", s.winMenu.transform, typeof(OilScoreScript)).GetComponent<OilScoreScript>();
                // The meter carries both the TweenScale that OilScoreScript drives and
                // OilCounterStars, whose three stars are children of the meter.
                GameObject meter = Node("OilMeter", s.oilScore.transform, typeof(TweenScale), typeof(OilCounterStars));
                s.oilScore.oilCounterTweenScale = meter.GetComponent<TweenScale>();
                s.oilScore.waveBlockTweenPosition = Node("Wave", s.oilScore.transform, typeof(TweenPosition)).GetComponent<TweenPosition>();
                var meterStarsScript = meter.GetComponent<OilCounterStars>();
                meterStarsScript.star1 = Node("MeterStar1", meter.transform);
                meterStarsScript.star2 = Node("MeterStar2", meter.transform);
                meterStarsScript.star3 = Node("MeterStar3", meter.transform);

                s.map = Node("BlockMap", null, typeof(BlockMap)).GetComponent<BlockMap>();
                GameObject panel = Node("CharacterPanel", null, typeof(BlocksManager), typeof(BoxCollider), typeof(TweenRotation));
                // BlocksManager on the CharacterPanel points at the BlockMap made just before it.
                panel.GetComponent<BlocksManager>().map = s.map;
                panel.GetComponent<TweenRotation>().enabled = false;
                GameObject shuttle = Node("Shuttle", panel.transform, typeof(Animation));
                GameObject shooter = Node("ShuttleShooter", shuttle.transform);
                // ballPos is this shooter node, placed 0.5 below the shuttle's origin.
                shooter.transform.localPosition = new Vector3(0, -0.5f, 0);
                // BallController is added only after the shuttle and shooter exist. All its fields
                // are set in this same Scene scope, before the first step.
                s.controller = panel.AddComponent<BallController>();
                BallController c = s.controller;
                c.myTransform = shuttle.transform;
                c.ballPos = shooter;
                s.fire = c.fire = Inactive(Node("Fire", panel.transform));
                c.goLeftParticles1 = Node("GoLeftParticles", panel.transform, typeof(ParticleSystem));
                c.goRightParticles1 = Node("GoRightParticles", panel.transform, typeof(ParticleSystem));
                c.shootParticles = Node("ShootParticles", panel.transform, typeof(ParticleSystem));
                c.shootSound = Node("ShootSound", panel.transform, typeof(AudioSource)).audio;
                c.reloadSound = Node("ReloadSound", panel.transform, typeof(AudioSource)).audio;
                // Both reload fields share one AudioSource.
                c.reloadSound2 = c.reloadSound;
                c.shipSound = Node("ShipSound", panel.transform, typeof(AudioSource)).audio;
                // The oil counter, its label and its three stars sit at the scene root, not under
                // the panel. The counter's tween starts disabled.
                c.oilCounter = Node("OilCounter", null, typeof(TweenScale)).GetComponent<TweenScale>();
                c.oilCounter.enabled = false;
                s.oilLabel = c.oilCounterLabel = Node("OilCounterLabel", null, typeof(UILabel)).GetComponent<UILabel>();
                c.oilCounterStar1 = Inactive(Node("OilCounterStar1", null));
                c.oilCounterStar2 = Inactive(Node("OilCounterStar2", null));
                c.oilCounterStar3 = Inactive(Node("OilCounterStar3", null));
                s.meterStars = new[] { c.oilCounterStar1, c.oilCounterStar2, c.oilCounterStar3 };
                c.oilCounterStar = new AudioClip { name = "star" };
                c.BounceTutorial = Node("BounceTutorial", null);
                s.character = c.Character = Node("Character", null);
                s.parachute = c.Parachute = Inactive(Node("Parachute", null, typeof(AudioSource)));
                // The counter object built earlier is shared with BallsCounter rather than
                // duplicated.
                c.BallCounter = counterObject;
                c.LoseBallMessage = Inactive(Node("LoseBallMessage", null, typeof(TweenPosition)));
                c.RightControl = Node("RightControl", null, typeof(BoxCollider));
                c.LeftControl = Node("LeftControl", null, typeof(BoxCollider));
            }
            Host.Step();
            return s;
        }

        /// <summary>
        /// Deactivates and returns the object, so creation and deactivation fit in one expression.
        /// </summary>
        static GameObject Inactive(GameObject g) { g.SetActive(false); return g; }

        // Each star pops with its tween, which then calls PlaySound1-3 on the StarsManager.
        static GameObject Star(int n, Transform parent)
        {
            GameObject star = Inactive(Node("Star" + n, parent, typeof(TweenScale)));
            var pop = star.GetComponent<TweenScale>();
            // The delay grows with n: Star1 waits 0.1 s, Star2 0.2 s and Star3 0.3 s, and each pop
            // lasts 0.3 s.
            pop.delay = 0.1f * n;
            pop.duration = 0.3f;
            pop.eventReceiver = parent.gameObject;
            // Names the receiver method PlaySound1 to PlaySound3 by concatenating n; the receiver
            // is the parent StarsManager object.
            pop.callWhenFinished = "PlaySound" + n;
            Node("Particles", star.transform, typeof(ParticleSystem));
            return star;
        }

        /// <summary>
        /// With a null parent the object stays at the root. Parenting happens before any component
        /// is added, and components are added in the order given.
        /// </summary>
        public static GameObject Node(string name, Transform parent, params Type[] components)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.parent = parent;
            foreach (Type t in components) g.AddComponent(t);
            return g;
        }

        // The library: each block prefab's children, as its script looks for them.
        static readonly Dictionary<string, Action<GameObject>> BlockShapes = new Dictionary<string, Action<GameObject>>
        {
            { "Block1", Plain }, { "Block2", Plain }, { "Block3", Plain }, { "Block4", Plain }, { "Block5", Plain },
            { "Block6", Oil }, { "Block7", Plain }, { "Block8", Plain }, { "Block9", Bomb }, { "Block10", Plain },
            { "Block11", Plain }, { "Block12", Jumper }, { "Block13", b => Node("MultiBlock", b.transform, typeof(Animation), typeof(BoxCollider)) },
            { "Block14", Plain }, { "Block15", Plain }, { "Block16", Fan }, { "Block17", Portal }, { "Block18", Plain },
            { "Block19", Laser }, { "Block20", Ground }, { "Block21", Flower }, { "Block22", b => Node("Plant", b.transform, typeof(Animation)) },
            { "Block23", Plain }, { "EmptyBlock", b => { } }, { "Fire", Plain },
        };

        static Block BlockPrefab(string name, Action<GameObject> shape)
        {
            // Every root starts with these three components; the shape then runs before the Block
            // lookup, so a builder that replaces components does so first.
            GameObject b = Node(name, null, typeof(OrientedBlock), typeof(BoxCollider), typeof(BlockInfo));
            shape(b);
            return b.GetComponent<Block>();
        }

        /// <summary>
        /// 14 of the 25 entries use this shape: a single Sprite child carrying its own UISprite and
        /// BoxCollider.
        /// </summary>
        static void Plain(GameObject b) { Node("Sprite", b.transform, typeof(UISprite), typeof(BoxCollider)); }

        static void Oil(GameObject b)
        {
            // All oil parts are nested under OilContainer, not the block root. The
            // OilCharacterController character is a grandchild of the block, and its Helicopter
            // and Fan children start inactive.
            Transform container = Node("OilContainer", b.transform, typeof(SphereCollider)).transform;
            Node("Sprite (oilcontainer)", container, typeof(UISprite));
            Node("OilBlockParticles", container, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
            Inactive(Node("boom", container, typeof(UISprite)));
            GameObject character = Node("Character", container, typeof(Rigidbody), typeof(SphereCollider), typeof(OilCharacterController));
            character.rigidbody.useGravity = false;
            Inactive(Node("Helicopter", character.transform, typeof(AudioSource)));
            Inactive(Node("Fan", character.transform));
        }

        static void Bomb(GameObject b)
        {
            // The sprite is a grandchild through block33, which holds the collider. The smoke
            // explosion starts inactive.
            Node("Sprite", Node("block33", b.transform, typeof(BoxCollider)).transform, typeof(UISprite));
            Inactive(Node("CFX_SmokeExplosionAlt", b.transform, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken)));
        }

        static void Jumper(GameObject b)
        {
            Transform pad = Node("Jumper", b.transform, typeof(TweenScale)).transform;
            // The pad's scale tween starts disabled, and its sprite starts as Jumper_Green.
            pad.GetComponent<TweenScale>().enabled = false;
            Node("Sprite", pad, typeof(UISprite)).GetComponent<UISprite>().spriteName = "Jumper_Green";
        }

        static void Fan(GameObject b)
        {
            Node("FanHead", Node("FanBlock", b.transform).transform, typeof(Animation));
            // Adds four particle children named "zFan Particles " plus the direction, in Right,
            // Down, Left, Up order.
            foreach (string way in new[] { "Right", "Down", "Left", "Up" }) Node("zFan Particles " + way, b.transform, typeof(ParticleSystem));
        }

        static void Portal(GameObject b)
        {
            // The animated PortalBlock child has the collider, and the Portal particles are a
            // separate sibling.
            Node("PortalBlock", b.transform, typeof(Animation), typeof(BoxCollider));
            Node("Portal", b.transform, typeof(ParticleSystem));
        }

        static void Laser(GameObject b)
        {
            Node("LaserBlock1", b.transform, typeof(UISprite));
            Node("LaserCollision", b.transform);
            // Only the beam child is tagged LaserBeam; it carries the LineRenderer and collider.
            // LaserCollision is an empty child.
            Node("LaserBeam", b.transform, typeof(LineRenderer), typeof(BoxCollider)).tag = "LaserBeam";
        }

        // Ground keeps its own GroundBlock: the Block table does not list it.
        static void Ground(GameObject b)
        {
            // The tag is set on the root itself.
            b.tag = "GroundBlock";
            // DestroyImmediate removes BlockInfo at once, unlike Destroy, so it is already gone
            // when GroundBlock is added and when BlockPrefab looks up the Block component.
            UnityEngine.Object.DestroyImmediate(b.GetComponent<BlockInfo>());
            b.AddComponent<GroundBlock>();
            Node("GroundUp", b.transform, typeof(Animation), typeof(UISprite), typeof(GroundUpHandler));
            Node("ParticlesBlockHit", b.transform, typeof(ParticleSystem));
        }

        static void Flower(GameObject b)
        {
            // FlowerBall is a gravity-free rigidbody child with its own collider and collision
            // script. Its particles start inactive, and ShootParticles sits under the separate
            // FlowerBlock.
            GameObject flowerBall = Node("FlowerBall", b.transform, typeof(Rigidbody), typeof(UISprite), typeof(TweenScale), typeof(SphereCollider), typeof(FlowerCollision));
            flowerBall.rigidbody.useGravity = false;
            Inactive(Node("FlowerBallParticles", flowerBall.transform));
            Node("ShootParticles", Node("FlowerBlock", b.transform, typeof(Animation)).transform, typeof(ParticleSystem));
        }
    }
}
