namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Staging copy of a season.
    /// </summary>
    public class tmptbl_Season
    {
        public int SeasonID { get; set; }
        public System.DateTime StartDate { get; set; }
    }
}
