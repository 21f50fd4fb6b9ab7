/*
 * Nested enumerations with explicit integer values, referenced as CommonEnums.Name.
 * AnchorPosition, DeploymentMode and EmailTemplates start at 0, ScheduleDeviationTypes holds only
 * 3, and the others start at 1.
 */
namespace MelnoLio.Repository.Common
{
    public class CommonEnums
    {
        /// <summary>
        /// No member is 0, so an unset AgeGroup field or default(AgeGroup) holds a value with no
        /// name.
        /// </summary>
        public enum AgeGroup
        {
            YoungerMinor = 1,
            OlderMinor = 2,
            Adult = 3,
        }

        public enum AnchorPosition
        {
            Top = 0,
            Center = 1,
            Bottom = 2,
            Left = 3,
            Right = 4,
        }

        public enum DeploymentMode
        {
            /// <summary>
            /// Full is 0, so an unset DeploymentMode reads as Full rather than Kiosk.
            /// </summary>
            Full = 0,
            Kiosk = 1
        }

        public enum EmailTemplates
        {
            ScheduleProposal = 0,
            ApproveSchedule = 1,
            RejectSchedule = 2,
            WeeklyOverage = 3,
            DailyOverage = 4,
            DoubleShiftAttempt = 5,
            PrematureCheckIn = 6,
            OverdueCheckOut = 7,
            ForgotPassword = 8,
            SyncServiceError = 9,
            SyncServiceSuccess = 10,
            NotPunchWithin15Minutes = 11
        }

        public enum ProcessStatus
        {
            Started = 1,
            InPogress = 2,
            Error = 3,
            Completed = 4,
        }

        public enum Roles
        {
            Administrator = 1,
            HR = 2,
            Executive = 3,
            Director = 4,
            TeamLead = 5,
            CounterRep = 6
        }

        public enum ScheduleDeviationTypes
        {
            /// <summary>
            /// A deviation of this type takes the scheduled shift off the day.
            /// </summary>
            DeletedSchedule = 3
        }

        public enum ShiftTypes
        {
            StartShift = 1,
            EndShift = 2,
            /// <summary>
            /// Aliases share values 1 and 2 with StartShift and EndShift, so they compare equal,
            /// and ToString may return either name.
            /// </summary>
            CheckInType = StartShift,
            CheckOutType = EndShift
        }

        public enum TaskDescription
        {
            GetDepartmentDataFromAdpServer = 1,
            PushDepartmentIntoAdpStagingDepartment = 2,
            CopyAdpStagingDepartmentToDepartment = 3,
            GetEmployeesDataFromAdpServer = 4,
            PushEmployeeIntoAdpStagingEmployee = 5,
            CopyAdpStagingEmployeeToEmployee = 6
        }
    }
}
