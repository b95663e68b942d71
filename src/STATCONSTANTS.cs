/// <summary>
/// Starting stats of the four air guns; upgrades only raise them.
/// </summary>
public class STATCONSTANTS
{
    public static float[] GunMinDamage = { 10f, 15f, 20f, 25f };
    public static float[] GunMinBarrel = { 1f, 1.2f, 1.4f, 1.6f };
    public static float[] GunMinEngine = { 6f, 8f, 10f, 12f };
    public static float[] GunMinArmor = { 5f, 10f, 15f, 20f };
}
