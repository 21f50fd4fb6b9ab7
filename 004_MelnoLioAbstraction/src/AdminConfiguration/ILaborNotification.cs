using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public interface ILaborNotification
    {
        int LaborNotificationId { get; set; }
        int NotificationTypeId { get; set; }
        int ADPFileNo { get; set; }
        double ShiftHours { get; set; }
        Nullable<int> ScheduleId { get; set; }
        Nullable<int> ScheduleDeviationId { get; set; }
        Nullable<int> CreatedBy { get; set; }
        Nullable<System.DateTime> CreatedOn { get; set; }
    }
}
