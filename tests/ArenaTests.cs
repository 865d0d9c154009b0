/*
 * Drives the arena through Play lines and checks the scripts' effects through Arena's public
 * fields, the player's Rigidbody2D and Animator, and Engine.Objects. Frame counts in the lines are
 * tied to durations, such as the 0.3 s attack and 0.5 s explosion clips set in Arena, so changing
 * a timing means recounting steps of 1/60 s. Bullet words in a line need a live bullet, so tests
 * that hit bullets call FireBullet first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, each on a new arena built as the program builds it. The engine stand-in is static,
// so the tests stay in this one class, which xunit runs one at a time.
public class ArenaTests
{
    private readonly Arena arena = new Arena();

    private Rigidbody2D Body => arena.player.GetComponent<Rigidbody2D>();

    private Animator PlayerAnimator => arena.player.GetComponent<Animator>();

    // The zone's own call: the left turret fires its barrage, the first bullet at once.
    private GameObject FireBullet()
    {
        arena.turretLeft.getPlayerOutOfPlatform();
        // The copy is in Engine.Objects as soon as it is built, so a "+hitbox" or "+sword" line
        // right after this resolves instead of being skipped.
        return arena.Bullets()[0];
    }

    private static bool Exploding(GameObject bullet)
    {
        // A bullet counts as exploding when its Animator plays "Explosion" and its horizontal
        // speed has been cut to 0.
        return bullet.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Explosion") && bullet.GetComponent<Rigidbody2D>().velocity.x == 0;
    }

    [Fact]
    public void RunAndFace()
    {
        // Touching the floor keeps vertical velocity from going negative; a negative x scale means
        // the player faces right.
        arena.Play("1 +floor right");
        Assert.Equal(4, Body.velocity.x);
        Assert.True(arena.player.transform.localScale.x < 0);
        Assert.True(PlayerAnimator.GetBool("running"));
        arena.Play("1 left");
        Assert.Equal(-4, Body.velocity.x);
        Assert.True(arena.player.transform.localScale.x > 0);
        // After an attack starts, holding left on the next line leaves the player still and not
        // running.
        arena.Play("1 left Fire1");
        arena.Play("1 left");
        Assert.Equal(0, Body.velocity.x);
        Assert.False(PlayerAnimator.GetBool("running"));
    }

    [Fact]
    public void JumpAndDoubleJump()
    {
        arena.Play("1 +floor Jump");
        Assert.Equal(4, Body.velocity.y);
        arena.Play("10 -floor");
        // Ten steps off the floor, one air jump is still allowed and restores 4.
        arena.Play("1 Jump");
        Assert.Equal(4, Body.velocity.y);
        arena.Play("1");
        // Gravity runs before Update: 4 becomes 4 - 9.81/60 ≈ 3.84 on the free step and ≈ 3.67
        // here, and this refused jump leaves it below 4.
        arena.Play("1 Jump");
        Assert.True(Body.velocity.y < 4);
        // Touching the floor again gives back the air jump.
        arena.Play("1 +floor");
        arena.Play("10 -floor");
        arena.Play("1 Jump");
        Assert.Equal(4, Body.velocity.y);
    }

    [Fact]
    public void DropThroughPlatform()
    {
        arena.Play("20 +platform");
        Assert.True(arena.player.isPlayerOnGround());
        // Dropping through zeroes the arc and disables the collider, which ends the platform
        // contact; ten steps later both are restored.
        arena.Play("1 Fire2");
        Assert.Equal(0, arena.platform.surfaceArc);
        Assert.False(arena.platformCollider.enabled);
        Assert.False(arena.player.isPlayerOnGround());
        arena.Play("10");
        Assert.Equal(180, arena.platform.surfaceArc);
        Assert.True(arena.platformCollider.enabled);
    }

    [Fact]
    public void DashAndItsBar()
    {
        arena.Play("1 +floor right Fire3");
        Assert.Equal(playerController.DashState.dashing, arena.player.dashState);
        // The dash holds 18 for this step and the next 8, then cooldown sets speed to 0.
        Assert.Equal(18, Body.velocity.x);
        Assert.Equal(0, arena.dashBar.value);
        arena.Play("8");
        Assert.Equal(18, Body.velocity.x);
        arena.Play("1");
        Assert.Equal(playerController.DashState.cooldown, arena.player.dashState);
        Assert.Equal(0, Body.velocity.x);
        arena.Play("1 Fire3");
        Assert.Equal(playerController.DashState.cooldown, arena.player.dashState);
        Assert.Equal(0, Body.velocity.x);
        // The bar refills from 0 during cooldown; a few steps of 1/60 s land it between 0.01 and
        // 0.1, and 90 more fill it to 1.5.
        Assert.InRange(arena.dashBar.value, 0.01f, 0.1f);
        arena.Play("90");
        Assert.Equal(playerController.DashState.ready, arena.player.dashState);
        Assert.Equal(1.5f, arena.dashBar.value);
        Assert.Equal(1.5f, arena.dashBar.maxValue);
    }

    [Fact]
    public void SwordExplodesBullets()
    {
        GameObject bullet = FireBullet();
        arena.Play("1 Fire1");
        Assert.True(PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("LightBandit_Attack"));
        Assert.True(arena.sword.enabled);
        // The contact goes to the oldest bullet, the one FireBullet returned.
        arena.Play("1 +sword");
        Assert.True(Exploding(bullet));
        arena.Play("20");
        Assert.False(PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("LightBandit_Attack"));
        Assert.False(arena.sword.enabled);
        // 21 steps after the hit the bullet is still in the scene; 37 steps after it, it is gone.
        Assert.Contains(bullet, Engine.Objects);
        arena.Play("1 Fire1");
        Assert.False(PlayerAnimator.GetCurrentAnimatorStateInfo(0).IsName("LightBandit_Attack"));
        arena.Play("15");
        Assert.DoesNotContain(bullet, Engine.Objects);
    }

    [Fact]
    public void HitsAndDeath()
    {
        GameObject first = FireBullet();
        arena.Play("1 Fire3");
        // With a dash under way, a hit on both hitbox and dash costs no health yet still explodes
        // the bullet.
        arena.Play("1 +hitbox +dash");
        Assert.Equal(3, arena.player.health);
        Assert.True(Exploding(first));
        arena.Play("40");
        // 40 steps on, the oldest live bullet is taken again as the next target.
        GameObject second = arena.Bullets()[0];
        arena.Play("1 +hitbox");
        Assert.Equal(2, arena.player.health);
        Assert.True(Exploding(second));
        arena.player.health = 1;
        arena.Play("40");
        arena.Play("1 +hitbox");
        Assert.Equal(0, arena.player.health);
        // At 0 health the player's object is removed at the end of that same step.
        Assert.DoesNotContain(arena.player.gameObject, Engine.Objects);
    }

    [Fact]
    public void TurretsFireAlongTheirForward()
    {
        // 480 steps are 8 s, long enough for both turrets to have fired.
        arena.Play("480");
        List<Vector2> velocities = arena.Bullets().Select(b => b.GetComponent<Rigidbody2D>().velocity).ToList();
        Assert.Contains(velocities, v => v.x > 0);
        Assert.Contains(velocities, v => v.x < 0);
        Assert.All(velocities, v => Assert.InRange(Math.Abs(v.x), 9, 11));
        // Gravity scale 0 on the prefab keeps every copy's vertical speed at 0.
        Assert.All(velocities, v => Assert.Equal(0, v.y, 3));
    }

    [Fact]
    public void WallsRemoveBullets()
    {
        GameObject bullet = FireBullet();
        // One step is enough: the bullet is destroyed and removed at the end of it.
        arena.Play("1 +wall");
        Assert.DoesNotContain(bullet, Engine.Objects);
    }

    [Fact]
    public void ZonePunishesStandingStill()
    {
        // 299 steps are about 4.98 s in the zone; no bullet is faster than 20 yet.
        arena.Play("299 +zone");
        Assert.DoesNotContain(arena.Bullets(), b => Math.Abs(b.GetComponent<Rigidbody2D>().velocity.x) > 20);
        // Three more steps pass 5 s: the warning shows and bullets fly at ±28.
        arena.Play("3");
        Assert.True(arena.warning.color.a > 0);
        List<float> speeds = arena.Bullets().Select(b => b.GetComponent<Rigidbody2D>().velocity.x).ToList();
        Assert.Contains(speeds, x => Math.Abs(x - 28) < 0.01);
        Assert.Contains(speeds, x => Math.Abs(x + 28) < 0.01);
        arena.Play("1 -zone");
        Assert.Equal(0, arena.zone.timeOn);
    }

    [Fact]
    public void GroundSensor()
    {
        arena.Play("1 +floor");
        Assert.True(arena.sensor.State());
        arena.Play("1 -floor");
        Assert.False(arena.sensor.State());
        arena.Play("1 +floor");
        // Disable(0.1f) hides the floor even while it is touching; 7 steps, about 0.117 s, later
        // it is seen again.
        arena.sensor.Disable(0.1f);
        arena.Play("1");
        Assert.False(arena.sensor.State());
        arena.Play("6");
        Assert.True(arena.sensor.State());
    }
}
