namespace RMS.Communication
{
    /// <summary>
    /// The message kind the callers create; it is sent like MAPI.
    /// </summary>
    public class MAPI64 : MAPI
    {
    }
}
