// The example: the host's part for the game's scene, played with the mouse over the elected score zone.
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static GameScene;

// Set to false only by the quitting event. The game-over quit button raises that event after
// twenty simulated seconds, and the loop ends on its next check.
bool running = true;
Application.quitting += () => running = false;
// LoadScene destroys every existing object and then runs Build. The static fields of GameScene are
// therefore filled by the time LoadScene returns.
SceneManager.Add("Game", Build);
SceneManager.LoadScene("Game");
// Each pass advances the engine by a fixed 1/60 s. frame counts passes from 1, so frame 60 closes
// the first simulated second.
for (int frame = 1; running; frame++) {
    Engine.Frame(1f / 60);
    var camera = Camera.main;
    // Turns the zone's world offset from the camera into pixels. Half the screen height spans
    // orthographicSize units, so with height 720 and size 5 one unit is 72 pixels. A zone 3 units
    // right of the camera gives offset.x = 216.
    var offset = (ScoreZone.Elect.transform.position - camera.transform.position) * (Screen.height / 2f / camera.orthographicSize);
    // Pixels count from the lower-left corner, so the screen centre (640, 360) stands for the
    // camera position. The example zone above ends at x = 640 + 216 = 856. The player turns toward
    // this mouse position each frame, as a user holding it on the zone would.
    Input.mousePosition = new Vector3(Screen.width / 2f + offset.x, Screen.height / 2f + offset.y, 0);
    if (frame % 60 == 0) {
        // Runs once per simulated second. Guy tests false once the player object is destroyed, so
        // after death the line prints gone instead of a position.
        Console.WriteLine($"{Time.time:F0}s {(DayNightCycle.IsDay ? "day" : "night")} score {ScoreText.text} {HealthBar.sprite.name} player {(Guy ? Guy.position : "gone")} high score {GameController.highscore}");
    }
    // Frame 1200 is twenty simulated seconds. The quit button is called directly, even while the
    // game-over screen is still inactive.
    if (frame == 60 * 20) { Quit.Quit(); }
}

/// <summary>
/// Builds the scene in code and keeps the pieces the host and tests need in static fields. Each
/// Build or Player call overwrites them, so after a reload they point at the new objects while the
/// old ones compare equal to null.
/// </summary>
public static class GameScene
{
    public static Image HealthBar;
    public static TMP_Text ScoreText, HighScoreText;
    public static GameObject GameOver, PauseMenu;
    public static QuitButton Quit;
    public static Transform Guy;
    public static Light2D Light;
    public static ActivityPeriod Firefly;

    /// <summary>
    /// Creates the hidden corpse, the hidden game-over screen and the health indicator before the
    /// player, so they exist when Engine.Set stores them in its fields. Those fields are written
    /// after the player's Awake has already run inside AddComponent.
    /// </summary>
    public static PlayerController Player(Vector3 position)
    {
        var corpse = Add<Rigidbody2D>("Corpse").gameObject;
        corpse.SetActive(false);

        HighScoreText = Add<TMP_Text>("Game Over");
        GameOver = HighScoreText.gameObject;
        GameOver.AddComponent<HighScoreDisplay>();
        GameOver.AddComponent<RestartButton>();
        Quit = GameOver.AddComponent<QuitButton>();
        GameOver.SetActive(false);

        // Ordered from full health down: index 0 is three hit points, and the indicator picks
        // health 2 for 2 of 3 and the dead sprite at 0.
        var sprites = new[] { "health 3", "health 2", "health 1" }.Select(name => new Sprite { name = name }).ToList();
        HealthBar = Add<Image>("Health Bar");
        HealthBar.sprite = sprites[0];
        var indicator = HealthBar.gameObject.AddComponent<HealthIndicator>();
        // Engine.Set writes a field by its name, private fields included. A name with no matching
        // field makes it throw.
        Engine.Set(indicator, "ImageList", sprites);
        Engine.Set(indicator, "DeadImage", new Sprite { name = "dead" });

        var player = Body<PlayerController>("Little Guy", position);
        Guy = player.transform;
        player.gameObject.AddComponent<CircleCollider2D>();
        player.gameObject.AddComponent<SpriteRenderer>();
        Engine.Set(player, "GameOverScreen", GameOver);
        Engine.Set(player, "HealthBar", indicator);
        Engine.Set(player, "Corpse", corpse);

        // The camera sits at z -10, and GuyFollower keeps it on the player until the player is
        // gone.
        Add<Camera>("Main Camera", new Vector3(0, 0, -10)).gameObject.AddComponent<GuyFollower>().LittleGuy = Guy;
        return player;
    }

    public static T Add<T>(string name, Vector3 position = default) where T : Component, new()
    {
        var thing = new GameObject(name);
        thing.transform.position = position;
        return thing.AddComponent<T>();
    }

    /// <summary>
    /// T is added before the Rigidbody2D, so an Awake or OnEnable on T cannot find the body yet.
    /// Its Start, which runs on the next frame, can.
    /// </summary>
    public static T Body<T>(string name, Vector3 position = default) where T : Component, new()
    {
        var body = Add<T>(name, position);
        body.gameObject.AddComponent<Rigidbody2D>();
        return body;
    }

    /// <summary>
    /// Default radius 0.5 and no rigidbody. Contacts are only reported against objects that carry a
    /// body.
    /// </summary>
    public static T Trigger<T>(string name, Vector3 position) where T : Component, new()
    {
        var trigger = Add<T>(name, position);
        trigger.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        return trigger;
    }

    public static void Build()
    {
        Engine.Set(Player(default), "RecoilStrength", 0.3f);
        // The second zone and the radius-3 hurtbox share the point (0, 15), so reaching that zone
        // means entering the hurtbox.
        Trigger<ScoreZone>("Score Zone", new Vector3(0, 5, 0)).MinimumScore = 500;
        Trigger<ScoreZone>("Score Zone", new Vector3(0, 15, 0)).MinimumScore = 500;
        Trigger<Hurtbox>("Hurtbox", new Vector3(0, 15, 0)).GetComponent<CircleCollider2D>().radius = 3;
        Add<ScoreGuide>("Score Guide");
        ScoreText = Add<TMP_Text>("Score");
        ScoreText.gameObject.AddComponent<ScoreCounter>();

        PauseMenu = new GameObject("Pause Menu");
        PauseMenu.AddComponent<ResumeButton>().PauseMenu = PauseMenu;
        PauseMenu.SetActive(false);
        Add<PauseListener>("Pause Listener").PauseMenu = PauseMenu;

        // With CycleLength 5, night falls after about five simulated seconds.
        Add<DayNightCycle>("Day Night Cycle").CycleLength = 5;
        Light = Add<Light2D>("Night Light");
        Light.gameObject.AddComponent<NightLight>();
        Firefly = Body<ActivityPeriod>("Firefly");
        Firefly.gameObject.AddComponent<SpriteRenderer>();
        // Listing the Snowflake in Components lets the night switch it off together with the
        // firefly's renderer and body.
        Engine.Set(Firefly, "Components", new List<Behaviour> { Firefly.gameObject.AddComponent<Snowflake>() });
    }
}
