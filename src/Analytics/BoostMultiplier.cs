namespace Analytics
{
    /// <summary>
    /// How many brains one boost used. Stomach casts the eaten count straight to this enum and An
    /// sums the int values, so each value must equal its brain count (1 to 3).
    /// </summary>
    public enum BoostMultiplier
    {
        X1 = 1,
        X2 = 2,
        X3 = 3
    }
}
