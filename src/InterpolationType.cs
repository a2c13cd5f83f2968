/// <summary>
/// How SpriteFade moves between the start and the target alpha.
/// </summary>
public enum InterpolationType
{
    Hermite
}
