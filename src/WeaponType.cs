/// <summary>
/// The weapons a soldier, sidekick or enemy can carry. The order is the saved "weaponSelected"
/// number, so new weapons go at the end.
/// </summary>
public enum WeaponType
{
    Gun,
    Shotgun,
    MachineGun,
    Knife,
    NinjaStar,
    Flamethrower,
    ThrowingAxe,
    Grenade,
    RocketLauncher,
    HeavyMachineGun,
    SuperShotgun,
    SuperMachineGun,
    Lightning
}
