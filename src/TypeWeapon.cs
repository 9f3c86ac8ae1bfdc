/// <summary>
/// Weapon kinds: melee is the default value 0, ranged is 1.
/// </summary>
public enum TypeWeapon { melee, ranged }
