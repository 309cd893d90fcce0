/*
 * Exception for a settings file in an unexpected format. The parameterless form carries an empty
 * message.
 */
namespace DevExpress.Projects.SyriVio {
    using System;

    public class InvalidSettingsFileFormatException : Exception {
        public InvalidSettingsFileFormatException() : base(string.Empty) { }
        public InvalidSettingsFileFormatException(string msg) : base(msg) { }
    }
}
