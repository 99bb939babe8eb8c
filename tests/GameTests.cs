/*
 * Tests the game scripts by building small scenes with the GameScene helpers, stepping the engine
 * frame by frame and asserting on positions, sprites, texts and static scores. The constructor
 * resets all shared static state and loads an empty scene, so each test starts with no objects and
 * a fresh prefs file. Tests run one at a time because the engine lists, time and game state are
 * static. Tracer records where an object was when Start ran, which exposes spawned copies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using Xunit;
using Object = UnityEngine.Object;
using static GameController;
using static GameScene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tracer : MonoBehaviour
{
    public static List<Tracer> Started = new();
    public Vector3 StartPosition;

    void Start()
    {
        StartPosition = transform.position;
        Started.Add(this);
    }
}

public class GameTests
{
    /// <summary>
    /// A new temporary file per test, so high scores saved by one test are never read by another.
    /// </summary>
    string prefs = Path.GetTempPath() + Guid.NewGuid();

    public GameTests()
    {
        PlayerPrefs.path = prefs;
        score = highscore = 0;
        IsPaused = false;
        Tracer.Started.Clear();
        SceneManager.Add("Game", Build);
        SceneManager.Add("Empty", () => { });
        SceneManager.LoadScene("Empty");
    }

    static void Frames(int count)
    {
        // 0.02 s equals fixedDeltaTime, so each frame runs exactly one physics step: fixedTime
        // reaches 0.02, one step runs, and it drops back to 0.
        for (int i = 0; i < count; i++) { Engine.Frame(0.02f); }
    }

    [Fact]
    public void SwimmerTurnsTowardTheMouseAndSwims()
    {
        Player(default);
        // Mouse at the right edge, mid-height. The player starts facing up, so after ten steps it
        // should lean right and have moved up.
        Input.mousePosition = new Vector3(Screen.width, Screen.height / 2f, 0);
        Frames(10);
        Assert.True(Guy.up.x > 0 && Guy.position.y > 0);
    }

    [Fact]
    public void HurtboxCostsAHitPointAndKnocksThePlayerAwayThenSparesItAWhile()
    {
        Player(default);
        // Centres 0.8 apart with radii 0.5 each, so the two overlap from the first step.
        Trigger<Hurtbox>("Hurtbox", new Vector3(0.8f, 0, 0));
        Frames(1);
        var look = Guy.GetComponent<SpriteRenderer>();
        Assert.True(look.color == Color.red && Guy.GetComponent<Rigidbody2D>().velocity.x < 0);
        Trigger<Hurtbox>("Hurtbox", default);
        // After 52 frames (1.04 s) only one hit point is gone, though a second hurtbox sits on the
        // player's origin, and the red tint has worn off.
        Frames(51);
        Assert.True(look.color == Color.white && HealthBar.sprite.name == "health 2");
    }

    [Fact]
    public void LastHitPointEndsTheGameAndLeavesAMovingCorpse()
    {
        Engine.Set(Player(default), "MaxHP", 1);
        Trigger<Hurtbox>("Hurtbox", new Vector3(0, 0.8f, 0));
        score = 500;
        Guy.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 3);
        Frames(20);
        // Guy compares equal to null once destroyed. The camera still climbs, so it follows
        // something moving upward after death.
        Assert.True(Guy == null && Camera.main.transform.position.y > 1);
        // Score 500 is shown with eleven digits.
        Assert.Equal("High Score: 00000000500", HighScoreText.text);
    }

    [Theory]
    [InlineData(1000f, "health 3", 5f)]
    [InlineData(100000f, "health 2", 0f)]
    [InlineData(1000f, "health 3", 0f)]
    public void ScoreZonePaysForASidewaysPassAndOnceItPaidEnoughHealsAndMoves(float minimum, string health, float x)
    {
        // At -0.95 the player already overlaps the zone at 0 (0.95 < 0.5 + 0.5). Zero speed and
        // turning keep only the velocity set below.
        var player = Player(new Vector3(-0.95f, 0, 0));
        player.ForwardSpeed = player.TurnFactor = 0;
        var zone = Trigger<ScoreZone>("Zone", default);
        zone.MinimumScore = minimum;
        var other = x > 0 ? Trigger<ScoreZone>("Zone", new Vector3(x, 0, 0)) : null;
        // A zero-length frame runs Start without a physics step, since fixedTime stays below 0.02.
        Engine.Frame(0);
        player.Damage(Vector2.zero);
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
        // One step at velocity 3 moves the player 0.06. By then 120 points are paid, and a second
        // zone at x 5 has been destroyed.
        Frames(1);
        Assert.True(score == 120 && other == null);
        Frames(40);
        // Per case, the health sprite and the zone's final x show whether its minimum was paid,
        // which heals, and where the zone ended up.
        Assert.True(HealthBar.sprite.name == health && zone.transform.position.x == x);
    }

    [Fact]
    public void ScoreGuidePointsAtTheElectedZone()
    {
        Player(default);
        Trigger<ScoreZone>("Zone", new Vector3(3, 3, 0));
        var guide = Add<ScoreGuide>("Guide");
        Engine.Frame(0);
        // A zone at (3, 3) gives a 45 degree heading. Vector3 == allows 1e-5, which absorbs
        // rounding.
        Assert.True(guide.transform.up == new Vector3(0.70710677f, 0.70710677f, 0));
    }

    [Fact]
    public void ScoreAndHighScoreShowElevenDigits()
    {
        SceneManager.LoadScene("Game");
        (score, highscore) = (1234, 99);
        Engine.Frame(0);
        GameOver.SetActive(true);
        Assert.Equal("00000001234 High Score: 00000000099", $"{ScoreText.text} {HighScoreText.text}");
    }

    [Fact]
    public void OnlyAHigherScoreIsKeptAndSaved()
    {
        foreach (var points in new[] { 200, 50 }) {
            score = points;
            SaveHighScore();
        }
        // Resetting the path drops the cached values, so the check reads back what Save wrote.
        PlayerPrefs.path = prefs;
        Assert.True(highscore == 200 && PlayerPrefs.GetFloat("HighScore", 0) == 200);
    }

    [Fact]
    public void EscapePausesTheGameAndResumeRunsItOn()
    {
        SceneManager.LoadScene("Game");
        Input.Press("escape");
        // The first frame reads the escape press, which the engine clears at the end of that
        // frame. The position is taken only after pausing has begun.
        Frames(2);
        var position = Guy.position;
        Frames(10);
        Assert.True(PauseMenu.activeSelf && Guy.position == position);
        PauseMenu.GetComponent<ResumeButton>().Resume();
        Frames(10);
        Assert.True(!PauseMenu.activeSelf && Guy.position != position);
    }

    [Fact]
    public void RestartResetsTheScoreAndBuildsTheSceneAgain()
    {
        SceneManager.LoadScene("Game");
        var oldScore = ScoreText;
        score = 500;
        GameOver.GetComponent<RestartButton>().Restart();
        Engine.Frame(0);
        // Restart reloaded the scene, so the old score text was destroyed and compares equal to
        // null.
        Assert.True(oldScore == null && ScoreText.text == "00000000000");
    }

    [Fact]
    public void QuitButtonQuitsTheApplication()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Player(default);
        Quit.Quit();
        Assert.True(quit);
    }

    [Fact]
    public void NightFallsAfterCycleLengthAndPutsTheDiurnalToSleep()
    {
        SceneManager.LoadScene("Game");
        var second = Add<DayNightCycle>("Cycle");
        // 255 frames are 5.1 s, past the five-second cycle. The extra cycle has destroyed itself
        // by then.
        Frames(255);
        Assert.True(second == null && !DayNightCycle.IsDay && Light.intensity == 1);
        Assert.False(Firefly.GetComponent<Renderer>().enabled || Firefly.GetComponent<Snowflake>().enabled || Firefly.GetComponent<Rigidbody2D>().simulated);
    }

    [Fact]
    public void CameraFollowsItsTargetUntilItIsGone()
    {
        Player(new Vector3(2, 3, 0));
        Engine.Frame(0);
        var camera = Camera.main;
        Object.Destroy(Guy.gameObject);
        Engine.Frame(0);
        // The camera holds the player's last x and y at z -10 and removes its follower once the
        // target is gone.
        Assert.True(camera.transform.position == new Vector3(2, 3, -10) && camera.GetComponent<GuyFollower>() == null);
    }

    [Fact]
    public void CrystalTakesInALaserAndFiresItOnFromItsRimThroughItself()
    {
        var laser = Trigger<Tracer>("Laser", default).gameObject;
        laser.AddComponent<Rigidbody2D>();
        laser.AddComponent<CrystalLaser>().Speed = 10;
        laser.SetActive(false);
        var crystal = Trigger<Crystal>("Crystal", default);
        crystal.Target = Trigger<Hurtbox>("Target", new Vector3(0, 5, 0)).transform;
        crystal.Laser = laser;
        // Rotated 90 degrees, up points toward -x, so the copy flies from (3, 0) toward the
        // crystal at the origin.
        var first = Object.Instantiate(laser, new Vector3(3, 0, 0), Quaternion.Euler(0, 0, 90));
        Frames(25);
        var fired = Tracer.Started[^1];
        // The last Tracer to start is the fired laser. It began on the crystal's rim at (0, 0.5),
        // toward the target at (0, 5), and has passed y 2.
        Assert.True(first == null && fired.StartPosition == new Vector3(0, 0.5f, 0) && fired.transform.position.y > 2);
    }

    [Fact]
    public void ProjectileFliesAlongItsUpUntilItsLifetimeEnds()
    {
        var shot = Body<Projectile>("Shot");
        (shot.Speed, shot.Lifetime) = (2, 1);
        // -90 degrees about z turns up from (0, 1) to (1, 0).
        shot.transform.rotation = Quaternion.Euler(0, 0, -90);
        Frames(10);
        // Speed 2 for ten 0.02 s steps covers 0.4 along x.
        Assert.True(shot.transform.position == new Vector3(0.4f, 0, 0));
        Frames(45);
        // 55 frames are 1.1 s, past the 1 s lifetime.
        Assert.True(shot.gameObject == null);
    }

    [Fact]
    public void SnowflakeDriftsAtItsStartingAngle()
    {
        var flake = Body<Snowflake>("Snowflake");
        (flake.Speed, flake.StartingAngle) = (2, 30);
        Frames(10);
        // 2 × 0.2 s = 0.4 along 30 degrees gives (0.4 cos 30, 0.4 sin 30) = (0.3464, 0.2).
        Assert.True(flake.transform.position == new Vector3(0.34641016f, 0.2f, 0));
    }

    [Fact]
    public void ProteinChainMovesItsHeadTowardANewTargetInsideItsBounds()
    {
        var chain = Add<ProteinChain>("Chain");
        (chain.ChangeRate, chain.ValidPositions) = (1, new Rect(4, 4, 1, 1));
        var spline = chain.gameObject.AddComponent<SpriteShapeController>().spline;
        spline.InsertPointAt(0, new Vector3(1, 1, 0));
        // 445 frames are 8.9 s. The Rect (4, 4, 1, 1) spans 4 to 5 on both axes.
        Frames(445);
        Assert.InRange(spline.GetPosition(0).x, 4, 5);
        Assert.InRange(spline.GetPosition(0).y, 4, 5);
    }

    [Fact]
    public void DebugScriptsLogCollisionsDrawTheirAxesAndSpewFireUntilDisabled()
    {
        var stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // The shouter and the wall both sit at the origin, so the first step reports a collision,
        // which is logged as the Collision2D object.
        Body<CollisionShouter>("Shouter").gameObject.AddComponent<CircleCollider2D>();
        Add<CircleCollider2D>("Wall");
        Add<DirectionGizmo>("Gizmo").size = 2;
        var spewer = Add<FireSpewer>("Spewer");
        spewer.Fireball = Add<Tracer>("Fireball").gameObject;
        // The template is inactive, so only spawned fireballs ever start a Tracer.
        spewer.Fireball.SetActive(false);
        Frames(105);
        spewer.enabled = false;
        Frames(100);
        Console.SetOut(stdout);
        Assert.Contains("UnityEngine.Collision2D", log.ToString());
        Assert.Contains($"(0.00, 2.00, 0.00) {Color.green}", log.ToString());
        Assert.Contains($"(2.00, 0.00, 0.00) {Color.red}", log.ToString());
        // Two fireballs were fired in 2.1 s, none in the two seconds after disabling, and the
        // second is turned 40 degrees.
        Assert.True(Tracer.Started.Count == 2 && Tracer.Started[1].transform.up == Quaternion.Euler(0, 0, 40) * Vector3.up);
    }

    [Fact]
    public void HealthBarShowsASpriteForEachHitPointAndTheDeadImageAtZero()
    {
        Player(default);
        Engine.Frame(0);
        var shown = new[] { 3, 2, 1, 0 }.Select(hitpoints => {
            // Each call passes a hit-point level out of 3 and reads back the sprite the indicator
            // chose.
            HealthBar.GetComponent<HealthIndicator>().SetHealthLevel(hitpoints, 3);
            return HealthBar.sprite.name;
        });
        Assert.Equal(new[] { "health 3", "health 2", "health 1", "dead" }, shown);
    }
}
