/*
 * Three event-argument types carry byte counts and a whole-number progress percentage for
 * downloads, uploads and finished FTP transfers. Each constructor stores the counts and computes
 * the percentage as bytes times 100 divided by the total, rounded down. Any exception is logged
 * through the download log instead of being thrown, so properties not yet set keep their default
 * values.
 */
using System;

namespace RMS.Communication
{
    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(long totalbyte, long recvbyte, string message)
        {
            try
            {
                this.BytesReceived = recvbyte;
                this.Message = message;
                // A zero total becomes 1, so with nothing received the percentage is 0 instead of
                // a division by zero. For example, 50 of 200 bytes gives 5000 / 200 = 25.
                if (totalbyte == 0)
                {
                    totalbyte = 1;
                }
                this.TotalBytesToReceive = totalbyte;
                if (totalbyte != 0)
                {
                    this.ProgressPercentage = Convert.ToInt32(recvbyte * 100 / totalbyte);
                }
                else
                    this.ProgressPercentage = 0;
            }
            catch (Exception ex)
            {
                RMS.Logs.LogWriter.WriteLogDownload(ex);
            }
        }
        public long BytesReceived { get; set; }
        public long TotalBytesToReceive { get; set; }
        public int ProgressPercentage { get; set; }
        public string Message { get; set; }
    }

    public class UploadProgressEventArgs : EventArgs
    {
        public UploadProgressEventArgs(long totalbyte, long sendbyte)
        {
            try
            {
                this.BytesSended = sendbyte;
                this.TotalBytesToSend = totalbyte;
                // A zero total throws here and the exception is logged, so both byte counts stay
                // set while ProgressPercentage remains 0.
                this.ProgressPercentage = Convert.ToInt32(sendbyte * 100 / totalbyte);
            }
            catch (Exception ex)
            {
                RMS.Logs.LogWriter.WriteLogDownload(ex);
            }
        }
        public long BytesSended { get; set; }
        public long TotalBytesToSend { get; set; }
        public int ProgressPercentage { get; set; }
    }

    public class FTPOperationCompletedEventArgs : EventArgs
    {
        public FTPOperationCompletedEventArgs(long totalbyte, long sendReceivedbyte, string file)
        {
            try
            {
               
                    this.BytesSendRecived = sendReceivedbyte;
                this.TotalBytesToSendRecieved = totalbyte;
                if (totalbyte != 0)
                {
                    this.ProgressPercentage = Convert.ToInt32(sendReceivedbyte * 100 / totalbyte);
                }
                else
                    this.ProgressPercentage = 0;
                // This is set after the percentage, so if Convert.ToInt32 overflows because the
                // transferred bytes far exceed the total, Filename stays null.
                this.Filename = file;
            }
            catch (Exception ex)
            {
                RMS.Logs.LogWriter.WriteLogDownload(ex);
            }


        }
        public string Filename { get; set; }
        public long BytesSendRecived { get; set; }
        public long TotalBytesToSendRecieved { get; set; }
        public int ProgressPercentage { get; set; }
    }
}
