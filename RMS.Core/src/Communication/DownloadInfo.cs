namespace RMS.Communication
{
    /// <summary>
    /// One file to fetch for a segment (from RMSMAIN.XML or the database): where it comes from,
    /// where it goes and how far its download got.
    /// </summary>
    public class DownloadInfo
    {
        public int Fileid { get; set; }
        public string Segment { get; set; }
        public string FileName { get; set; }
        public string Description { get; set; }
        public string DownloadType { get; set; }
        public string Url { get; set; }
        public string Website { get; set; }
        public string apiurl { get; set; }
        public string SourceFolder { get; set; }
        public string DestFolder { get; set; }
        public string ExtractedFolder { get; set; }
        public string Memberid { get; set; }
        public string Userid { get; set; }
        public string Password { get; set; }
        public string FileKeyDecri { get; set; }
        public short Decri { get; set; }
        public int ScheduleTime { get; set; }
        public bool DownLoad { get; set; }
        public bool rRefresh { get; set; }
        public long DownloadSize { get; set; }
        public long DownloadedByte { get; set; }
        public int DownloadedPercentage { get; set; }
        public string Status { get; set; }
    }
}
