/*
 * Pairs a numeric ProcessStatusId with its text label.
 */
namespace MelnoLio.Abstraction.Department
{
    public interface IProcessStatu
    {
        int ProcessStatusId { get; set; }
        string ProcessStatus { get; set; }
    }
}
