/*
 * Holds transaction charges and brokerage for one client and segment; both amounts start at zero,
 * and the setters only skip assigning an unchanged value.
 */
namespace RMS.Reports
{
        public class Charges
        {
            /// <summary>
            /// sClient and sSegment stay null until they are set.
            /// </summary>
            string _sClient;
            public string sClient
            {
                get { return _sClient; }
                set
                {
                    if (_sClient == value)
                        return;
                    _sClient = value;
                }
            }
            string _sSegment;
            public string sSegment
            {
                get { return _sSegment; }
                set
                {
                    if (_sSegment == value)
                        return;
                    _sSegment = value;
                }
            }
            /// <summary>
            /// The amounts are stored as double, so sums of many charges can carry binary rounding
            /// in the last digits.
            /// </summary>
            double _nTrx_charges=0;
            public double nTrx_charges
            {
                get { return _nTrx_charges; }
                set{
                    if (_nTrx_charges == value)
                        return;
                    _nTrx_charges = value;
                }
            }
            double _nBrokerage=0;
            public double nBrokerage
            {
                get { return _nBrokerage; }
                set{
                        if (_nBrokerage == value)
                            return;
                        _nBrokerage = value;
                }
             }
          }
}
