/// <summary>
/// Direction enum.  up through right are mapped to numbers 0-3 for easy correlation with storage
/// </summary>
public enum direction
{
    /// <summary>
    /// Values 0 to 3 match storage indices, so their order must not change. none sits outside that
    /// range.
    /// </summary>
    up = 0,
    down = 1,
    left = 2,
    right = 3,
    none = 4
}
