/// <summary>
/// 効果音の番号（AudioManagerのseClipsの並び順）
/// </summary>
public enum SeIndex
{
    TapBtn,
    Slide,
    Blip,
    Jump1,
    Jump2,
    BreakJail,
    Damage,
    DestroyBarricade,
    DestroyTruck,
    PowerUp,
    PowerDown,
    PowerKick,
    Siren,
    Cheer,
    GreatCheer,
    Escalater,
}
