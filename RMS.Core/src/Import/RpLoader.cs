/*
 * Declares RpLoader, an internal class that defines no members or behavior.
 */
namespace RMS.Import
{
    class RpLoader
    {
    }
}
