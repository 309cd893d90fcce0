namespace RMS.Communication
{
    /// <summary>
    /// One text message for one mobile number, handed to SMSSender.SendSMS.
    /// </summary>
    public class SMS
    {
        public SMS(string mobile, string text)
        {
            this.Mobile = mobile;
            this.Text = text;
        }
        public string Mobile { get; set; }
        public string Text { get; set; }
    }
}
