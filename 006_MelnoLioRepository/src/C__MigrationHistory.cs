namespace MelnoLio.Repository
{
    using System;

    /// <summary>
    /// Migration history table kept by Entity Framework; no code here reads it.
    /// </summary>
    public class C__MigrationHistory
    {
        public string MigrationId { get; set; }
        public string ContextKey { get; set; }
        public byte[] Model { get; set; }
        public string ProductVersion { get; set; }
    }
}
