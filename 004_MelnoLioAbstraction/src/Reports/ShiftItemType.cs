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
        Override,

        // The names the labor analysis report gives its shifts: an approved proposed entry is the
        // original shift, an issue-desk deviation replaces it, and a weather delay overrides it.
        Proposed = Original,
        Issue = Deviation,
        Weather = Override
    }
}
