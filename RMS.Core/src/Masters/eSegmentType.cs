/*
 * Internal to its assembly, the enum gives explicit values 1 to 14, so the default value 0 matches
 * no member.
 */
namespace RMS.Masters
{
    enum eSegmentType
    {
        NSEEQ = 1,
        NSEFO = 2,
        BSEEQ = 3,
        BSEFO = 4,
        NSECD = 5,
        MCXCD = 6,
        USECD = 7,
        NCDEX = 8,
        MCX = 9,
        MCXEQ = 10,
        MCXFO = 11,
        NMCE = 12,
        ICEX = 13,
        ACE = 14
    }
}
