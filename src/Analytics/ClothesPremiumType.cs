/*
 * Two kinds of cloth, common and premium, as analytics values.
 */
namespace Analytics
{
    public enum ClothesPremiumType
    {
        Common,
        Premium
    }
}
