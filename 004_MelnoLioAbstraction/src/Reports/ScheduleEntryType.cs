namespace MelnoLio.Abstraction.Reports
{
	/// <summary>
	/// Relation of a schedule entry to the original schedule; the stored numbers follow the
	/// declared order from zero.
	/// </summary>
	public enum ScheduleEntryType
	{
		/// <summary>
		/// Zero is the default value, so an unset entry type reads as Original.
		/// </summary>
		Original = 0,
		Deviation,
		NewChange,
		Deletion,
		/// <summary>
		/// A scheduled row with no change, as the roll call names it.
		/// </summary>
		Scheduled
	}
}
