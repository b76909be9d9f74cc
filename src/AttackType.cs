/// <summary>
/// Two-valued enum whose members, A and B, default to 0 and 1.
/// </summary>
public enum AttackType {
    A, 
    B, 
}
