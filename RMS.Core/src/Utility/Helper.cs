using RMS.Logs;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace RMS.Utility
{
    internal static class Helper
    {
        const int ERROR_SHARING_VIOLATION = 32;
        const int ERROR_LOCK_VIOLATION = 33;
        static bool IsFileLocked(Exception exception)
        {
            int errorCode = Marshal.GetHRForException(exception) & ((1 << 16) - 1);
            return errorCode == ERROR_SHARING_VIOLATION || errorCode == ERROR_LOCK_VIOLATION;
        }

        internal static bool CanReadFile(string filePath)
        {
            //try-catch so we dont crash the program and can check the exception
            try
            {
                //The "using" is important because FileStream implements IDisposable and
                //"using" will avoid a heap exhaustion situation when too many handles  
                //are left undisposed.
                using (FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) )
                {
                    if (fileStream != null) fileStream.Close();
                }
            }
            catch (IOException ex)
            {
                //check if message is for a File IO
                if (IsFileLocked(ex))
                {  
                    LogWriter.WriteLog(ex);
                    return false;
                }
                LogWriter.WriteLog(ex);
                return false;
            }
            return true;
        }
    }
}
