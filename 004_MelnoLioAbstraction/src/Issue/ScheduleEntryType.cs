namespace MelnoLio.Abstraction.Issue
{
    /// <summary>
    /// The kind of a schedule entry. If it is stored as a number, reordering these members changes
    /// what stored values mean.
    /// </summary>
    public enum ScheduleEntryType
    {
        Original,
        Deviation,
        NewChange,
        Deletion,
        PersonalEvent,
        /// <summary>
        /// A work shift of the approved schedule, as the weekly schedule report names it.
        /// </summary>
        Work = Original
    }
}
