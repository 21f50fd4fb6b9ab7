namespace MelnoLio.Repository
{
    /// <summary>
    /// Roles by their UserRole.RoleId. Approvers are the directors, who approve schedules.
    /// </summary>
    public enum HKUserRoles
    {
        Approver = (int)Common.CommonEnums.Roles.Director
    }
}
