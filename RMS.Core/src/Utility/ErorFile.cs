using System;

namespace RMS.Utility
{
    /// <summary>
    /// Error file record.
    /// </summary>
    public class ErorFile
    {
        /// <summary>
        /// Id of the error file. This can be used to find record in Database.
        /// </summary>
        public int FileId { get; set; }

        /// <summary>
        /// FileName of the Erorfiles. This can be used to find error file in Database.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Error Message of the error file.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Error Date of the error file.
        /// </summary>
        public DateTime ErrorDate { get; set; }
    }
}
