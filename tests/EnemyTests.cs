// The ground enemies in a level room with the player (who starts at x 1 and lands on the floor, top y 0):
// each does what its code says and dies to the player's sword.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>Loads the enemy level with what <paramref name="place"/> puts in it; the first frame has run.</summary>
    static T Level<T>(Func<Transform, T> place)
    {
        T placed = default;
        Host.RegisterScene("Enemies", () => Scenes.EnemyLevel("Enemies", g => placed = place(g)));
        Load("Enemies");
        return placed;
    }

    static Player Player => Find<Player>();
    static float Gap(GameObject enemy) => enemy.transform.position.x - Player.transform.position.x;
    static int State(GameObject go) => go.GetComponent<Animator>().GetInteger("State");

    /// <summary>Presses Fire1 and runs until the sword, out from that frame, has met what it reaches.</summary>
    static void Swing()
    {
        Input.SetButton("Fire1", true);
        Host.Step();
        Input.SetButton("Fire1", false);
        Host.Step();
    }

    static bool Played(string clip) => BetterSoundManager.instance.effectsSource.Played.Any(c => c.name == clip);

    [Fact]
    public void AnEnemyWaitsForItsRoomHurtsByTouchTakesOneHitAtATimeAndDiesBackToItsStart()
    {
        var (slime, runner) = Level(g => (g.Place(Scenes.GreenSkullSlime, 4, 0.3f), g.Place(Scenes.GreenSkullSlime, 58, 0.3f, -1)));
        var health = slime.GetComponent<EnemyHealthManager>();
        Assert.False(slime.activeSelf);
        Assert.Contains(slime, MainGameManager.instance.AllEnemies);
        Host.Step();
        Assert.True(slime.activeSelf && runner.activeSelf);
        // The slime running right leaves the room at x 60 though the ground goes on: the bounds turn it.
        Assert.True(Host.RunUntil(() => runner.transform.localScale.x == 1, 3));
        Assert.InRange(runner.transform.position.x, 60, 61);

        Assert.True(Host.RunUntil(() => Player.hitPoints == 80, 3));
        Host.Run(0.5f);
        Assert.True(Host.RunUntil(() => Gap(slime) < 1.9f, 3));
        Swing();
        Assert.Equal(5, health.CurrentenemyHealth);
        Assert.Equal(1, slime.GetComponent<SpriteRenderer>().material.GetFloat("_FlashAmount"));
        Assert.True(Played("EnemyHurtFx"));
        slime.SendMessage("Damage", 20f);
        Assert.Equal(5, health.CurrentenemyHealth);

        Host.Run(0.3f);
        Swing();
        Assert.True(health.WasKilled);
        Assert.True(slime.GetComponentInChildren<ParticleSystem>().gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => !slime.activeSelf, 2));
        Assert.True(Played("EnemyDeadFx"));
        Assert.Equal(new Vector3(4, 0.3f, 0), slime.transform.position);

        NoScriptErrors();
    }
}
