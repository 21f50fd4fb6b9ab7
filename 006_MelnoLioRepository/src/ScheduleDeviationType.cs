/*
 * Names a kind of schedule deviation and holds the deviations of that kind, in a set the
 * constructor starts empty.
 */
namespace MelnoLio.Repository
{
    using System.Collections.Generic;
    
public class ScheduleDeviationType
{

    public ScheduleDeviationType()
    {

        this.ScheduleDeviations = new HashSet<ScheduleDeviation>();

    }


    public int ScheduleDeviationTypeID { get; set; }

    public string Name { get; set; }



    public virtual ICollection<ScheduleDeviation> ScheduleDeviations { get; set; }

}

}
