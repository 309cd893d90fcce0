/*
 * Holds three text fields for one entry: segment, symbol and ISIN. Each setter skips the
 * assignment when the value is unchanged. No other logic, defaults or registration is attached.
 */
using RMS.Global;
namespace RMS.Rate
{
    public class illiquied
    {
        #region Variables User By Position
        private string _Segment;
        public string Segment
        {
            get
            {
                return _Segment;
            }

            set
            {
                if (_Segment == value) return;
                _Segment = value;
            }
        }
        private string _Symbol;
        public string Symbol
        {
            get
            {
                return _Symbol;
            }

            set
            {
                if (_Symbol == value) return;
                _Symbol = value;
            }
        }
        private string _Isin;
        public string Isin
        {
            get
            {
                return _Isin;
            }

            set
            {
                if (_Isin == value) return;
                _Isin = value;
            }
        }
        #endregion
    }
}
