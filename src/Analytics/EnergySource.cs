/*
 * Where energy came from: a race, a purchase, a chest or a level-up.
 */
namespace Analytics
{
    public enum EnergySource
    {
        Race,
        BuyEnergy,
        Chest,
        LevelUp
    }
}
