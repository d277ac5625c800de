// The power-ups as a level holds them: a pickup in a room that the player's attack sets free.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>What each PowerUp.SubWeaponType shows: 0 axe, 1 dagger, 2 fire shield, 3 saw (2 and 3
    /// cross over as the player's pools and HUD keys do), 4 ammo, 5 big ammo, 6 health, 7 full heal.</summary>
    public static readonly string[] PowerUpArt = { "AxePickup", "DaggerPickup", "FireShieldPickup", "SawPickup", "Ammo", "BigAmmo", "Health", "FullHeal" };

    /// <summary>A power-up in the scene: a trigger tagged PowerUp that falls on the ground layer. The
    /// sub-weapons (types 0-3) carry the ammo sprite they turn into when the player already holds them;
    /// the others have none.</summary>
    public static PowerUp PowerUp(int type, Vector3 position)
    {
        var go = Make(PowerUpArt[type], position, null, "PowerUp");
        go.Box(0.8f, 0.8f, true);
        go.Draw(PowerUpArt[type], 0.8f, 0.8f);
        go.AddComponent<Animator>();
        go.Add<Controller2D>(c => c.collisionMask = GroundMask);
        return go.Add<PowerUp>(p =>
        {
            p.SubWeaponType = type;
            p.pickUpFx = Clip("PickUpFx");
            p.powerUpSprite = Art(PowerUpArt[type], 0.8f, 0.8f);
            if (type < 4) p.AmmoSprite = Art("Ammo", 0.6f, 0.6f);
        });
    }
}
