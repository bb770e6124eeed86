/// <summary>
/// Holder of the planting effects; ShopPlant only looks it up.
/// </summary>
public class EffectSprite : MonoSingleton<EffectSprite>
{
}
