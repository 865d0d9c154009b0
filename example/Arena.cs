using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using static System.FormattableString;

// Does Unity's part: builds what the arena scene would hold, with the game's own scripts, and plays
// it from lines of input on the stand-in engine.
public class Arena
{
    public readonly playerController player;
    public readonly Sensor_Bandit sensor;
    public readonly BoxCollider2D sword;
    public readonly Slider dashBar;
    public readonly PlatformEffector2D platform;
    public readonly TilemapCollider2D platformCollider;
    public readonly TurretController turretLeft, turretRight;
    public readonly punishmentPlayer zone;
    public readonly SpriteRenderer warning;
    /// <summary>
    /// The only bare words Play accepts besides left and right; any other word that is not a valid
    /// contact skips the line.
    /// </summary>
    private static readonly string[] buttons = { "Jump", "Fire1", "Fire2", "Fire3" };
    private readonly Dictionary<string, Collider2D> playerTouches, bulletTouches;

    public Arena()
    {
        // Must come first: every new GameObject appends itself to Engine.Objects, so it clears an
        // earlier arena's objects first.
        Engine.Reset();
        dashBar = new GameObject("dash bar").AddComponent<Slider>();
        dashBar.gameObject.AddComponent<UiProgressBar>().slider = dashBar;

        BoxCollider2D floor = Box("floor", false, "Floor");
        // The platform has no box; its TilemapCollider2D is what the word "platform" touches, and
        // disabling it ends that contact on the next step.
        platform = new GameObject("platform") { tag = "Platform" }.AddComponent<PlatformEffector2D>();
        platformCollider = platform.gameObject.AddComponent<TilemapCollider2D>();
        BoxCollider2D wall = Box("wall", true, "Wall");

        // Floor and player are both solid, so while they touch, Engine.Step holds the player's
        // vertical velocity at zero or above instead of applying gravity.
        BoxCollider2D body = Box("player", false, "Player");
        body.gameObject.AddComponent<Rigidbody2D>();
        Animator animator = body.gameObject.AddComponent<Animator>();
        // 0.3 s is about 18 steps of 1/60 s, after which the played state reads as over.
        animator.clipLength = 0.3f;
        player = body.gameObject.AddComponent<playerController>();
        Engine.Set(player, "platform", platform);
        Engine.Set(player, "coliderPlatform", platformCollider);
        Engine.Set(player, "cooldownDashUI", dashBar.GetComponent<UiProgressBar>());
        // Hitbox, dash, sword and sensor are separate trigger objects, not parts of the player's
        // GameObject, so each contact must name its own collider.
        BoxCollider2D hitbox = Box("hitbox", true);
        Engine.Set(hitbox.gameObject.AddComponent<hitboxHandler>(), "player", player);
        BoxCollider2D dash = Box("dash", true);
        Engine.Set(dash.gameObject.AddComponent<dashColliderHandler>(), "player", player);
        sword = Box("sword", true);
        Engine.Set(sword.gameObject.AddComponent<AttackScript>(), "animePlayer", animator);
        sensor = Box("sensor", true).gameObject.AddComponent<Sensor_Bandit>();

        GameObject bullet = Box("bullet", true, "Bullet").gameObject;
        Engine.Objects.Remove(bullet); // a prefab: the scene does not run it
        // Gravity scale 0 keeps Engine.Step from pulling copies down, so fired bullets keep a
        // vertical speed of 0.
        Rigidbody2D bulletBody = bullet.AddComponent<Rigidbody2D>();
        bulletBody.gravityScale = 0;
        Animator explosion = bullet.AddComponent<Animator>();
        explosion.clipLength = 0.5f;
        BulletScript bulletScript = bullet.AddComponent<BulletScript>();
        Engine.Set(bulletScript, "rigidBodyBullet", bulletBody);
        Engine.Set(bulletScript, "transformBullet", bullet.transform);
        Engine.Set(bulletScript, "animeBullet", explosion);
        Engine.Set(bulletScript, "spriteActive", bullet.AddComponent<SpriteRenderer>());
        Engine.Set(bulletScript, "newSprite", new Sprite()); // blank placeholder for the art
        // Yaw 90 gives a forward of (sin 90°, 0, cos 90°) ≈ (1, 0, 0); -90 wraps to 270 and gives
        // about (-1, 0, 0), so the turrets face opposite ways along x.
        turretLeft = Turret("turret left", 90, bullet);
        turretRight = Turret("turret right", -90, bullet);

        BoxCollider2D zoneArea = Box("zone", true);
        zone = zoneArea.gameObject.AddComponent<punishmentPlayer>();
        warning = new GameObject("warning").AddComponent<SpriteRenderer>();
        warning.color = new Color(1, 0, 0, 0);
        Engine.Set(zone, "turretOpLeft", turretLeft);
        Engine.Set(zone, "turretOpRight", turretRight);
        Engine.Set(zone, "warningColor", warning);

        playerTouches = new Dictionary<string, Collider2D> { ["floor"] = floor, ["platform"] = platformCollider, ["zone"] = zoneArea };
        bulletTouches = new Dictionary<string, Collider2D> { ["hitbox"] = hitbox, ["dash"] = dash, ["sword"] = sword, ["wall"] = wall };
    }

    /// <summary>
    /// Engine.Objects keeps creation order, so [0] is the oldest live bullet and the last is the
    /// newest; the removed prefab never appears.
    /// </summary>
    public List<GameObject> Bullets() => Engine.Objects.Where(o => o.tag == "Bullet").ToList();

    // "FRAMES word…": runs FRAMES steps of 1/60 s with the words held, and returns the status after them,
    // or null when the line is skipped.
    public string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A count of 0 or less still parses and runs no step. "1 +sword" with no bullet live fails
        // here, since Target then returns null for it.
        if (words.Length == 0 || !int.TryParse(words[0], out int frames) || !words.Skip(1).All(w => w == "left" || w == "right" || buttons.Contains(w) || Target(w) != null))
        {
            Console.Error.WriteLine("skipped: " + line);
            return null;
        }
        // With both words present, right wins: "1 left right" sets the axis to 1.
        Input.SetAxis("Horizontal", words.Contains("right") ? 1 : words.Contains("left") ? -1 : 0);
        // Replaces the whole held set, so buttons not on this line are released; a button held
        // over several frames is down only on the first step.
        Input.SetButtons(words.Where(buttons.Contains).ToArray());
        foreach (string word in words.Skip(1).Where(w => Target(w) != null))
        {
            Collider2D target = Target(word);
            bool touching = word[0] == '+';
            if (bulletTouches.ContainsValue(target))
            {
                Engine.Touch(Bullets()[0].GetComponent<Collider2D>(), target, touching);
                continue;
            }
            Engine.Touch(player.GetComponent<Collider2D>(), target, touching);
            // The zone is a player-only contact; the ground sensor sees floor and platform but not
            // it.
            if (target != playerTouches["zone"])
            {
                Engine.Touch(sensor.GetComponent<Collider2D>(), target, touching);
            }
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(1 / 60f);
        }
        return Status();
    }

    // What "+name" or "-name" touches: a player's contact, or the oldest bullet's when there is one.
    private Collider2D Target(string word)
    {
        string name = word.Substring(1);
        if (word[0] != '+' && word[0] != '-')
        {
            return null;
        }
        // Player names are looked up first; bullet names resolve only while at least one bullet is
        // in the scene.
        return playerTouches.GetValueOrDefault(name) ?? (Bullets().Count > 0 ? bulletTouches.GetValueOrDefault(name) : null);
    }

    private string Status()
    {
        Vector2 velocity = player.GetComponent<Rigidbody2D>().velocity;
        Animator animator = player.GetComponent<Animator>();
        Vector2 last = Bullets().LastOrDefault()?.GetComponent<Rigidbody2D>().velocity ?? new Vector2();
        // Invariant keeps '.' as the decimal point in every culture; "destroyed" is appended once
        // the player's object has left Engine.Objects, and a negative x scale reads as facing
        // right.
        return string.Join(" ",
            Invariant($"t={Time.time:F2} health={player.health}{(Engine.Objects.Contains(player.gameObject) ? "" : " destroyed")}"),
            Invariant($"vel=({velocity.x:F2},{velocity.y:F2}) facing={(player.transform.localScale.x < 0 ? "right" : "left")}"),
            Invariant($"running={animator.GetBool("running")} grounded={animator.GetBool("grounded")} onGround={player.isPlayerOnGround()}"),
            Invariant($"dash={player.dashState} bar={dashBar.value:F2}/{dashBar.maxValue:F2} attack={animator.GetCurrentAnimatorStateInfo(0).IsName("LightBandit_Attack")}"),
            Invariant($"sword={sword.enabled} arc={platform.surfaceArc} platformSolid={platformCollider.enabled} zoneTime={zone.timeOn:F2}"),
            Invariant($"warning={warning.color.a:F3} sensor={sensor.State()} bullets={Bullets().Count} last=({last.x:F2},{last.y:F2})"));
    }

    private static BoxCollider2D Box(string name, bool trigger, string tag = "Untagged")
    {
        BoxCollider2D box = new GameObject(name) { tag = tag }.AddComponent<BoxCollider2D>();
        box.isTrigger = trigger;
        return box;
    }

    private static TurretController Turret(string name, float turn, GameObject prefabBullet)
    {
        TurretController turret = new GameObject(name).AddComponent<TurretController>();
        turret.transform.rotation = Quaternion.Euler(0, turn, 0);
        Engine.Set(turret, "prefabBullet", prefabBullet);
        return turret;
    }
}
