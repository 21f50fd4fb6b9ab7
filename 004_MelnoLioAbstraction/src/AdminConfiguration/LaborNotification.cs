/*
 * Mutable implementation of ILaborNotification holding one notification row. NotificationTypeId is
 * a plain int, so a LaborNotificationType must be cast to store it. An alias such as LateArrival
 * stores the same number as LateCheckIn.
 */
using System;

namespace MelnoLio.Abstraction.AdminConfiguration
{
    public class LaborNotification : ILaborNotification
    {
        public int LaborNotificationId { get; set; }
        public int NotificationTypeId { get; set; }
        public int ADPFileNo { get; set; }
        public double ShiftHours { get; set; }
        public Nullable<int> ScheduleId { get; set; }
        public Nullable<int> ScheduleDeviationId { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedOn { get; set; }
    }
}
