using System.Collections.Generic;

/// <summary>
/// Anything that deals damage to colliders whose tag is listed.
/// </summary>
public interface IAttackAble
{
    int Damage { get; set; }
    List<string> DamagableTags { get; set; }
    float Cooldown { get; set; }
}
