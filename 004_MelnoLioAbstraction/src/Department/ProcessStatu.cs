/*
 * Lookup pair of a process status ID and its text.
 */
namespace MelnoLio.Abstraction.Department
{
    public class ProcessStatu : IProcessStatu
    {
        public int ProcessStatusId { get; set; }
        public string ProcessStatus { get; set; }
    }
}
