/*
 * Empty class with no members and no interface.
 */
namespace MelnoLio.Abstraction.Reports
{
   public  class Reports
    {
    }
}
