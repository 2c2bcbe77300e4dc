/// <summary>
/// Enumerations of damage, armour and resistance kinds and of effect types.
/// </summary>
public enum DamageType
{
    Fire, Earth, Water, Arcane
}

public enum ArmourType
{
    Light, Medium, Heavy
}

public enum RezistanceType
{
    Fire, Earth, Water, None
}

public enum EffectType
{
    Ignite, Dust, Splash
}
