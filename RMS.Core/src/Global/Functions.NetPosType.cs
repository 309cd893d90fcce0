/*
 * Declares a private two-member enum nested inside the partial Functions class.
 */
namespace RMS.Global
{
    public partial class Functions
    {
        private enum NetPosType
        {
            PS03,
            NORMAL
        }

    }
}
