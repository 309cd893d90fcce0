/*
 * Plain settable holder for a segment, database name and password.
 */
namespace RMS.DataAccess
{
    public class Databaselink
    {
        public string Segment{ get; set; }
        public string DatabaseName { get; set; }
        public string Password { get; set; }
    }
}
