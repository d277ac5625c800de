// The player in level 1: running, jumping, the melee attack, damage and the HUD, pausing with P.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// Steps use this fixed 0.02 s frame, 50 frames a second, unless a test passes its own.
    /// </summary>
    const float Frame = 0.02f;
    Player player;
    /// <summary>
    /// Read afresh on each access, so they follow the player as it moves.
    /// </summary>
    Controller2D Body => player.GetComponent<Controller2D>();
    float X => player.transform.position.x;
    float Y => player.transform.position.y;

    void Level1()
    {
        Load("1");
        player = Find<Player>();
        // One second lets the player drop onto the floor before a test begins.
        Host.Run(1f, Frame);
    }

    /// <summary>Holds a jump input for the given time (at most 1 s) and returns the highest point reached above the start.</summary>
    float Jump(System.Action<bool> hold, float holdFor)
    {
        // The loop always lasts 1.2 s, past the longest hold, so the peak is seen; with holdFor
        // 0.06 the input is down for about three frames, and the release is sent again on every
        // later frame.
        float start = Y, top = Y;
        hold(true);
        for (float t = 0; t < 1.2f; t += Frame)
        {
            if (t >= holdFor) hold(false);
            Host.Step(Frame);
            top = Mathf.Max(top, Y);
        }
        return top - start;
    }

    [Fact]
    public void Runs_Turns_JumpsAboutJumpHeight_CutsTheJump_AndLands()
    {
        Level1();
        Assert.True(Body.collisions.below);
        Assert.Equal(0.8f, Y, 3);   // standing on the floor, whose top is at 0

        Input.SetAxis("Horizontal", 1);
        float x0 = X;
        Host.Run(1f, Frame);
        // A full second at axis 1 must cover moveSpeed units to two decimals, so the run has no
        // slow start.
        Assert.Equal(player.moveSpeed, X - x0, 2);
        Input.SetAxis("Horizontal", -1);
        Host.Run(0.5f, Frame);
        // Reversing the axis turns the player by mirroring localScale.x to -1.
        Assert.Equal(-1, player.transform.localScale.x);
        Input.SetAxis("Horizontal", 0);

        // A full-second hold, by the Jump button or the Space key, rises 3.7 to 4.1 units; a 0.06
        // s tap cuts the rise to 1 to 1.6.
        Assert.InRange(Jump(down => Input.SetButton("Jump", down), 1f), 3.7f, 4.1f);
        Assert.InRange(Jump(down => Input.SetKey(KeyCode.Space, down), 1f), 3.7f, 4.1f);
        Assert.InRange(Jump(down => Input.SetButton("Jump", down), 0.06f), 1f, 1.6f);
        Assert.InRange(Jump(down => Input.SetKey(KeyCode.Space, down), 0.06f), 1f, 1.6f);
        Host.Run(0.5f, Frame);
        Assert.Equal(0.8f, Y, 3);
        Assert.True(Body.collisions.below);
        NoScriptErrors();
    }

    [Fact]
    public void ACeilingStopsTheRise_AndTheFallIsCapped()
    {
        Level1();
        Scenes.Ground("Ceiling", new Vector3(X, 3.5f, 0), 4, 1);   // its underside 2.2 above the floor
        float top = Jump(down => Input.SetButton("Jump", down), 1f);
        Assert.InRange(top, 1.3f, 1.4f);   // the head (0.8 above the middle) reaches 3 and no further
        Assert.Equal(0.8f, Y, 3);

        player.transform.position = new Vector3(X + 5, 60, 0);
        Host.Run(2f, Frame);
        // Two seconds of falling from y 60 reach the capped speed of -18.
        Assert.Equal(-18f, player.velocity.y);
        float y = Y;
        Host.Step(Frame);
        // At the cap one 0.02 s frame moves the player -18 × 0.02 = -0.36.
        Assert.Equal(-18f * Frame, Y - y, 3);
        NoScriptErrors();
    }

    [Fact]
    public void AtShortFrames_TheRunAndTheCappedFallCoverSpeedTimesTime()
    {
        // At 1/120 s frames the same distances must come out: moveSpeed in one second, and -18 ×
        // 0.5 = -9 in half a second of capped fall.
        const float Short = 1 / 120f;
        Level1();
        Input.SetAxis("Horizontal", 1);
        float x0 = X;
        Host.Run(1f, Short);
        Assert.Equal(player.moveSpeed, X - x0, 2);
        Input.SetAxis("Horizontal", 0);

        player.transform.position = new Vector3(X, 60, 0);
        Host.Run(2f, Short);
        float y = Y;
        Host.Run(0.5f, Short);
        Assert.Equal(-18f * 0.5f, Y - y, 2);
        NoScriptErrors();
    }

    /// <summary>
    /// Makes a tagged object with a 0.4 box and a Struck component that records each hit it
    /// receives.
    /// </summary>
    static Struck Target(string tag, Vector3 at)
    {
        var go = Scenes.Make(tag, at, null, tag);
        go.Box(0.4f, 0.4f);
        return go.AddComponent<Struck>();
    }

    [Fact]
    public void Attack_SendsDamage20WithTheHitEffectToEnemies_AndActivateToPowerUps()
    {
        Level1();
        // The true argument includes the inactive attack box, which stays off until an attack.
        var box = player.GetComponentInChildren<AttackTrigger>(true);
        var hitSprite = GameObject.Find("HitEffectSprite");
        Assert.False(box.gameObject.activeSelf);
        Assert.Null(hitSprite);   // hidden until a hit

        var enemy = Target("enemy", player.transform.position + new Vector3(1.5f, 0, 0));
        // An untagged target beside the enemy checks that only the enemy tag takes damage.
        var other = Target("Untagged", player.transform.position + new Vector3(1.5f, 0.4f, 0));
        // M is held for one frame and released, a single attack.
        Input.SetKey(KeyCode.M, true);
        Host.Step(Frame);
        Input.SetKey(KeyCode.M, false);
        Host.Step(Frame);
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal(20f, enemy.Hits.Sum());
        Assert.Equal(0f, other.Hits.Sum());
        Assert.True(box.HitEffectSprite.activeSelf);
        // The hit sprite is placed 0.5 above the struck enemy.
        Assert.Equal(enemy.transform.position.y + 0.5f, box.HitEffectSprite.transform.position.y, 3);
        Assert.True(box.HitEffectParticle.isPlaying);
        Assert.Contains(player.attackFx, BetterSoundManager.instance.effectsSource.Played);
        // After 0.25 s the box and effect are off and the enemy's total is still 20: one hit per
        // swing.
        Host.Run(0.25f, Frame);
        Assert.False(box.gameObject.activeSelf);
        Assert.False(box.HitEffectSprite.activeSelf);
        Assert.Equal(20f, enemy.Hits.Sum());

        var powerUp = Target("PowerUp", enemy.transform.position);
        // The enemy is removed so the Fire1 attack meets only the power-up, which must count one
        // activation.
        Object.Destroy(enemy.gameObject);
        Input.SetButton("Fire1", true);
        Host.Step(Frame);
        Input.SetButton("Fire1", false);
        Host.Step(Frame);
        Assert.Equal(1, powerUp.activated);
        Host.Run(0.5f, Frame);

        // A slash does the same as the attack box.
        enemy = Target("enemy", powerUp.transform.position);
        Scenes.Make("Slash", powerUp.transform.position).Box(1, 1, true).gameObject.AddComponent<PlayerSlash>();
        Host.Step(Frame);
        Assert.Equal(20f, enemy.Hits.Sum());
        Assert.Equal(2, powerUp.activated);
        NoScriptErrors();
    }

    [Fact]
    public void Damage_LowersHitPointsAndTheLifeBar_KnocksBack_Flashes_ThenGuardsFor1_15s()
    {
        Level1();
        var lifeBar = GameObject.FindGameObjectWithTag("LifeBarFill").GetComponent<Image>();
        var material = player.GetComponent<SpriteRenderer>().material;
        float x0 = X, y0 = Y;

        // SendMessage calls Damage by name; 20 off 100 leaves 80, and the life bar scales to 80 /
        // 100 = 0.8.
        player.SendMessage("Damage", 20);   // as enemies send it
        Assert.Equal(80f, player.hitPoints);
        Assert.Equal(0.8f, lifeBar.rectTransform.localScale.x, 3);
        Assert.Equal(1f, material.GetFloat("_FlashAmount"));
        Assert.Contains(player.hurtFx, BetterSoundManager.instance.effectsSource.Played);
        Host.Run(0.15f, Frame);
        // Within 0.15 s the player is knocked left and upward, away from the facing; the flash is
        // off again by 0.45 s.
        Assert.True(X < x0 - 1 && Y > y0, "knocked back, away from the facing");
        Host.Run(0.3f, Frame);
        Assert.Equal(0f, material.GetFloat("_FlashAmount"));

        Host.Run(0.6f, Frame);   // 1.05 s after the hit
        // A hit at 1.05 s is ignored and one at 1.2 s lands, so the guard ends between them; 60
        // left gives a 0.6 bar.
        player.Damage(20);
        Assert.Equal(80f, player.hitPoints);
        Host.Run(0.15f, Frame);
        player.Damage(20);
        Assert.Equal(60f, player.hitPoints);
        Assert.Equal(0.6f, lifeBar.rectTransform.localScale.x, 3);

        Host.Run(1.5f, Frame);
        // God mode ignores damage even after the guard has ended.
        player.GodMode = true;
        player.Damage(20);
        Assert.Equal(60f, player.hitPoints);
        NoScriptErrors();
    }

    [Fact]
    public void PausingWithP_PausesTheMusicAndThePlayer_AndPressingAgainResumes()
    {
        Level1();
        var music = BetterSoundManager.instance.musicSource;
        var anim = player.GetComponent<Animator>();
        Assert.True(music.isPlaying);

        // P is held for one frame; pausing stops time, the music and the player's animator.
        Input.SetKey(KeyCode.P, true);
        Host.Step(Frame);
        Input.SetKey(KeyCode.P, false);
        Assert.True(PauseManager.instance.gameIsPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.False(anim.enabled);
        // With time stopped, held input moves the player nowhere.
        Input.SetAxis("Horizontal", 1);
        float x = X;
        Host.Run(0.5f, Frame);
        Assert.Equal(x, X);

        // A second P press resumes all of it, and half a second of the held axis then moves the
        // player over 2 units.
        Input.SetKey(KeyCode.P, true);
        Host.Step(Frame);
        Assert.False(PauseManager.instance.gameIsPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.True(anim.enabled);
        Host.Run(0.5f, Frame);
        Assert.True(X > x + 2);
        NoScriptErrors();
    }
}
