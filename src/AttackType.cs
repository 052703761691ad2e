/// <summary>
/// Kind of attack a hitbox deals; the sandbag tutorial counts hits per kind.
/// </summary>
public enum AttackType
{
    Vertical,
    Horizontal,
    Both
}
