/// <summary>
/// Lists the weapons the player can hold, with NONE for none.
/// </summary>
public enum PlayerWeapon{ NONE, PISTOL, SHOTGUN, AR };
