namespace MelnoLio.Abstraction.Reports
{
    /// <summary>
    /// Kind of shift item; the values follow the declared order from zero.
    /// </summary>
    public enum ShiftItemType
    {
        /// <summary>
        /// Zero is the default, so an unset item reads as Original.
        /// </summary>
        Original = 0,
        Deviation,
        Override
    }
}
