using UnityEngine;

/// <summary>
/// Holds no members.
/// </summary>
public class EnumClass : MonoBehaviour
{
    
}

/// <summary>
/// The vegetable types; each value is the slot of that vegetable in every inventory.
/// </summary>
public enum EVegetebyo
{
    ONYO,
    TOMATYO,
    CARROTYO,
    POTATYO,
    PEPPERYO,
    EGGPLANTYO,
    BROCCOLYO,
    CORNYO
}

/// <summary>
/// The four sides as 0 to 3, then None.
/// </summary>
public enum EDirection
{
    Up,
    Down,
    Left,
    Right,
    None
}

/// <summary>
/// The five rhythm lanes, left to right.
/// </summary>
public enum KeyPressId
{
    Lane0,
    Lane1,
    Lane2,
    Lane3,
    Lane4
}
