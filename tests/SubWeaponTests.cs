// The player's sub-weapons and power-ups, in a level room: the player at x=1 on a floor, a wall at x=8,
// and the enemies and pickups each test places.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SubWeaponTests : GameTest
{
    /// <summary>
    /// The floor's top is at y 0 (centre -0.5, height 1) across x -10 to 60, and the wall spans x
    /// 7.5 to 8.5 and y 0 to 5; place runs inside the builder so its objects exist as the scene
    /// loads, and one second lets the player settle.
    /// </summary>
    static Player Room(Action place = null)
    {
        Host.RegisterScene("Room", () =>
        {
            Scenes.LevelBase("1", new Rect(-10, -2, 70, 14));
            Scenes.Ground("Floor", new Vector3(25, -0.5f, 0), 70, 1);
            Scenes.Ground("Wall", new Vector3(8, 2.5f, 0), 1, 5);
            place?.Invoke();
        });
        Load("Room");
        Host.Run(1f);
        return Find<Player>();
    }

    /// <summary>
    /// With the default y of 0.8 and height 1.6 the box spans y 0 to 1.6, standing on the floor;
    /// its Struck records each hit.
    /// </summary>
    static Struck Enemy(float x, float y = 0.8f, float height = 1.6f)
    {
        var go = Scenes.Make("Enemy", new Vector3(x, y, 0), null, "enemy");
        go.Box(0.8f, height);
        return go.AddComponent<Struck>();
    }

    /// <summary>
    /// Each helper holds its input for one frame, or for Walk the given time, then releases it.
    /// </summary>
    static void Tap(string button) { Input.SetButton(button, true); Host.Step(); Input.SetButton(button, false); }
    static void TapN() { Input.SetKey(KeyCode.N, true); Host.Step(); Input.SetKey(KeyCode.N, false); }
    static void Walk(float x, float seconds) { Input.SetAxis("Horizontal", x); Host.Run(seconds); Input.SetAxis("Horizontal", 0); }
    static string AmmoText => GameObject.Find("AmmoCount").GetComponent<Text>().text;
    static Image Hud => GameObject.Find("CurrentSubWeapon").GetComponent<Image>();
    static Vector3 FirePoint => GameObject.Find("PlayerFirePoint").transform.position;
    /// <summary>
    /// FindObjectsOfType returns only active objects, so inactive pooled or spent weapons are left
    /// out.
    /// </summary>
    static T[] Live<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();

    [Fact]
    public void PowerUpShowsWithItsRoomIsSetFreeByAnAttackAndGivesItsWeaponOnTouch()
    {
        PowerUp dagger = null, elsewhere = null;
        // The power-up at x 70 is past the floor's end, outside the first room, so it is
        // registered but inactive.
        var player = Room(() => { dagger = Scenes.PowerUp(1, new Vector3(2.4f, 1.5f, 0)); elsewhere = Scenes.PowerUp(0, new Vector3(70, 1.5f, 0)); });
        Assert.Equal(new[] { dagger.gameObject, elsewhere.gameObject }, MainGameManager.instance.AllPowerUpsPlatforms);
        Assert.True(dagger.gameObject.activeSelf);
        Assert.False(elsewhere.gameObject.activeSelf);

        // Walking over the dagger before it is freed takes nothing: the weapon stays at its
        // starting value of 600.
        Walk(1, 0.2f);
        Walk(-1, 0.2f);
        Walk(1, 1 / 60f);
        Assert.True(dagger.gameObject.activeSelf);
        Assert.Equal(600, player.currentSubWeapon);

        // An attack frees it and it grows past 1.2 scale; walking into it then gives weapon 1,
        // shows that weapon's sprite in white on the HUD and plays the pickup sound.
        Tap("Fire1");
        Host.Run(0.3f);
        Assert.True(dagger.transform.localScale.x > 1.2f);
        Walk(1, 0.4f);
        Assert.False(dagger.gameObject.activeSelf);
        Assert.Equal(1, player.currentSubWeapon);
        Assert.Same(player.subWeaponList[1].GetComponent<SpriteRenderer>().sprite, Hud.sprite);
        Assert.Equal(Color.white, Hud.color);
        Assert.Contains(BetterSoundManager.instance.effectsSource.Played, c => c.name == "PickUpFx");

        // Restarting the first room does not bring a taken power-up back.
        Find<CheckLevelBounds>().StartingRoom();
        Host.Step();
        Assert.False(dagger.gameObject.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void PowerUpOfTheWeaponHeldTurnsIntoThreeAmmo()
    {
        PowerUp dagger = null;
        var player = Room(() => dagger = Scenes.PowerUp(1, new Vector3(2.4f, 1.5f, 0)));
        // Already holding weapon 1, the freed dagger shows the "Ammo" sprite and gives 3 ammo
        // instead.
        player.ChangeSubWeapon(1);
        Tap("Fire1");
        Host.Run(0.3f);
        Assert.Equal("Ammo", dagger.GetComponent<SpriteRenderer>().sprite.name);
        Walk(1, 0.4f);
        Assert.False(dagger.gameObject.activeSelf);
        Assert.Equal(1, player.currentSubWeapon);
        Assert.Equal("3", AmmoText);
        NoScriptErrors();
    }

    [Fact]
    public void PowerUpNotTakenGoesAwayAfterFourSecondsForGood()
    {
        PowerUp health = null;
        var player = Room(() => health = Scenes.PowerUp(6, new Vector3(2.4f, 1.5f, 0)));
        // Freed and left alone, the health pickup is still there at 3.8 s and gone by 4.1 s.
        Tap("Fire1");
        Host.Run(3.8f);
        Assert.True(health.gameObject.activeSelf);
        Host.Run(0.3f);
        Assert.False(health.gameObject.activeSelf);
        // It stays gone after the room restarts, and walking over its place heals nothing.
        Find<CheckLevelBounds>().StartingRoom();
        Walk(1, 0.4f);
        Assert.False(health.gameObject.activeSelf);
        Assert.Equal(100, player.hitPoints);
        NoScriptErrors();
    }

    [Fact]
    public void HealthPickupsHealUpToTheMaximumAndBigAmmoGivesSix()
    {
        var player = Room();
        // 10 damage then pickup 6 heals back to 100 and no higher.
        player.Damage(10);
        player.ChangeSubWeapon(6);
        Assert.Equal(100, player.hitPoints);
        // 1.2 s lets the hit guard end so the next damage lands.
        Host.Run(1.2f);
        // 60 damage leaves 40; pickup 6 adds 25 for 65; pickup 7 fills to 100 and the bar to 1;
        // pickup 5 gives 6 ammo.
        player.Damage(60);
        player.ChangeSubWeapon(6);
        Assert.Equal(65, player.hitPoints);
        player.ChangeSubWeapon(7);
        Assert.Equal(100, player.hitPoints);
        Assert.Equal(1, GameObject.FindGameObjectWithTag("LifeBarFill").transform.localScale.x);
        player.ChangeSubWeapon(5);
        Assert.Equal("6", AmmoText);
        NoScriptErrors();
    }

    [Fact]
    public void ThrowingTakesTheWeaponFromItsPoolAtTheFirePointAndSpendsItsCost()
    {
        var player = Room();
        // Pickups 5 and 4 give 9 ammo, and the one-frame step left makes each thrown weapon face
        // left; costs traced below: dagger 9 to 8, axe 8 to 7, saw 7 to 5, weapon 2 5 to 2.
        player.ChangeSubWeapon(5);
        player.ChangeSubWeapon(4);
        Walk(-1, 1 / 60f);

        player.ChangeSubWeapon(1);
        Tap("Project");
        var dagger = Live<PlayerFireBall>().Single();
        Assert.Equal(FirePoint, dagger.transform.position);
        Assert.Equal(-1, dagger.transform.localScale.x);
        Assert.Equal("8", AmmoText);
        Host.Run(0.3f);
        // An N tap 0.3 s after the dagger throw spends nothing.
        TapN();
        Assert.Equal("8", AmmoText);

        Host.Run(0.3f);
        player.ChangeSubWeapon(0);
        TapN();
        var axe = Live<AxeMovment>().Single();
        Assert.Equal(FirePoint, axe.transform.position);
        Assert.Equal(-1, axe.transform.localScale.x);
        Assert.Equal("7", AmmoText);

        Host.Run(0.6f);
        player.ChangeSubWeapon(3);
        Tap("Project");
        Assert.Equal(-1, Live<PlayerSaw>().Single().transform.localScale.x);
        Assert.Equal("5", AmmoText);

        Host.Run(0.6f);
        player.ChangeSubWeapon(2);
        Tap("Project");
        Assert.Single(Live<BoomerRang>());
        Assert.Equal("2", AmmoText);
        NoScriptErrors();
    }

    [Fact]
    public void TooLittleAmmoForTheWeaponThrowsNothing()
    {
        var player = Room();
        player.ChangeSubWeapon(2);
        // Weapon 2 with 2 ammo and weapon 3 with 1 throw nothing, and the ammo is left as it was.
        player.subWeaponAmmo = 2;
        Tap("Project");
        Host.Run(0.6f);
        Assert.Empty(Live<BoomerRang>());
        player.ChangeSubWeapon(3);
        player.subWeaponAmmo = 1;
        Tap("Project");
        Host.Run(0.6f);
        Assert.Empty(Live<PlayerSaw>());
        Assert.Equal(1, player.subWeaponAmmo);
        NoScriptErrors();
    }

    [Fact]
    public void AxeArcsUpAndForwardHittingEveryEnemyItPassesThenLeavesOffScreen()
    {
        Struck high = null, low = null;
        var player = Room(() => { high = Enemy(4.6f, 8.6f); low = Enemy(8.4f); });
        // Pickup 4 stocks ammo for the axe, whose arc passes an enemy at height 8.6 and one at the
        // wall, each hit once for 20.
        player.ChangeSubWeapon(0);
        player.ChangeSubWeapon(4);
        Tap("Project");
        var axe = Live<AxeMovment>().Single();
        Assert.True(Host.RunUntil(() => !axe.gameObject.activeSelf, 4f));
        Assert.Equal(new float[] { 20 }, high.Hits);
        Assert.Equal(new float[] { 20 }, low.Hits);
        // The axe is inactive after falling more than 10 below the player.
        Assert.True(axe.transform.position.y < player.transform.position.y - 10);
        NoScriptErrors();
    }

    [Fact]
    public void DaggerFliesStraightAndHitsOnlyTheFirstEnemy()
    {
        Struck first = null, second = null;
        var player = Room(() => { first = Enemy(4); second = Enemy(5); });
        player.ChangeSubWeapon(1);
        player.ChangeSubWeapon(4);
        Tap("Project");
        // The dagger keeps the fire point's height; the enemy at x 4 takes a single 80 hit, the
        // one at x 5 none, and the dagger is gone after the first.
        var dagger = Live<PlayerFireBall>().Single();
        Host.Run(0.2f);
        Assert.Equal(FirePoint.y, dagger.transform.position.y);
        Host.Run(0.6f);
        Assert.Equal(new float[] { 80 }, first.Hits);
        Assert.Empty(second.Hits);
        Assert.False(dagger.gameObject.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void FireShieldCirclesThePlayerFliesOffOnTheNextThrowAndEnds()
    {
        Struck pillar = null;
        var player = Room(() => pillar = Enemy(6, 0.8f, 4f));
        // Pickup 5 gives 6 ammo and the throw spends 3, making three pieces that circle 2 units
        // from the player while the HUD icon is tinted.
        player.ChangeSubWeapon(2);
        player.ChangeSubWeapon(5);
        Tap("Project");
        Host.Run(1.5f);
        var pieces = Live<BoomerRang>();
        Assert.Equal(3, pieces.Length);
        Assert.All(pieces, b => Assert.Equal(2f, Vector3.Distance(b.transform.position, player.transform.position), 2));
        Assert.NotEqual(Color.white, Hud.color);

        // N sends the pieces off; each strikes the tall pillar once for 1, no projectile stays
        // counted, 3 ammo remain, and the HUD is white again 1.6 s later.
        TapN();
        Host.Run(0.5f);
        Assert.All(pieces, b => Assert.True(b.shootSheild));
        Assert.Equal(new float[] { 1, 1, 1 }, pillar.Hits);
        Assert.Equal(0, player.activeProjectiles);
        Assert.Equal("3", AmmoText);
        Host.Run(1.6f);
        Assert.Equal(Color.white, Hud.color);
        NoScriptErrors();
    }

    [Fact]
    public void FireShieldFliesOffWhenThePlayerIsHurt()
    {
        var player = Room();
        player.ChangeSubWeapon(2);
        player.ChangeSubWeapon(4);
        Tap("Project");
        Host.Run(1.5f);
        // Damage also launches the shield, and every piece is gone a second later.
        player.Damage(10);
        Host.Step();
        Assert.All(Live<BoomerRang>(), b => Assert.True(b.shootSheild));
        Host.Run(1f);
        Assert.Empty(Live<BoomerRang>());
        NoScriptErrors();
    }

    [Fact]
    public void SawRunsAlongTheFloorAndUpTheWallAndIsGoneAfterFiveSeconds()
    {
        Struck foe = null;
        var player = Room(() => foe = Enemy(5));
        player.ChangeSubWeapon(3);
        player.ChangeSubWeapon(4);
        Tap("Project");
        // Time.time at the throw marks the start of the saw's five-second life.
        float thrown = Time.time;
        var saw = Live<PlayerSaw>().Single();
        // The saw rolls along the floor, hitting the enemy once for 10, and climbs the wall's face
        // at x 7.5 past y 4.
        Assert.True(Host.RunUntil(() => saw.transform.position.y > 4, 4f));
        Assert.InRange(saw.transform.position.x, 7.3f, 7.5f);
        Assert.Equal(new float[] { 10 }, foe.Hits);
        // Still active just after 5.1 s, gone 0.2 s later.
        Host.RunUntil(() => Time.time > thrown + 5.1f, 6f);
        Assert.True(saw.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.False(saw.gameObject.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void PoolHandsOutItsCopiesInTurnAndReusesTheOldestWhenAllAreLive()
    {
        var player = Room(() =>
        {
            var list = Find<Player>().subWeaponList;
            // The pool is given the dagger prefab, list[1], and is added while the scene is built.
            Scenes.Make("ProjectilePool", Vector3.zero).Add<PlayerProjectileObjectPool>(p => p.prefab = list[1]);
        });
        player.ChangeSubWeapon(1);
        player.ChangeSubWeapon(5);
        var thrown = new List<PlayerFireBall>();
        // Six throws 0.6 s apart; each newest dagger is taken as the live one nearest the fire
        // point.
        for (int i = 0; i < 6; i++)
        {
            Tap("Project");
            thrown.Add(Live<PlayerFireBall>().OrderBy(d => Vector3.Distance(d.transform.position, FirePoint)).First());
            Host.Run(0.6f);
        }
        // The first five are distinct copies, the sixth reuses the first, and five are live at the
        // end, so the pool holds five.
        Assert.Equal(5, thrown.Take(5).Distinct().Count());
        Assert.Same(thrown[0], thrown[5]);
        Assert.Equal(5, Live<PlayerFireBall>().Length);
        NoScriptErrors();
    }
}
