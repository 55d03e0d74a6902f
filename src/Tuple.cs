using System;

/// <summary>
/// The project's own pair. Second is settable so BoostersChest can change a count in place; it
/// is serializable because the inventory save holds these pairs.
/// </summary>
[Serializable]
public class Tuple<TFirst, TSecond> {
    public TFirst First { get; set; }
    public TSecond Second { get; set; }

    public Tuple(TFirst first, TSecond second) {
        First = first;
        Second = second;
    }
}
