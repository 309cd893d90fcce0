/*
 * Sign and zero tests for double, int and decimal, written as extension methods so callers can
 * write value.IsPositive() or value.Sign().
 */
namespace RMS.Reports
{
    public static class AwesomeExtensions
    {
        public static bool IsPositive(this double number)
        {
            return number > 0;
        }
        public static bool IsNegative(this double number)
        {
            return number < 0;
        }
        /// <summary>
        /// Returns -1 only for values below zero, so zero gives 1. For double, -0.0 and NaN also
        /// give 1, because neither compares below zero.
        /// </summary>
        public static double Sign(this double number)
        {
            if (number < 0)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// Exact comparison: -0.0 counts as zero, but a tiny rounding leftover such as 1e-17 does
        /// not.
        /// </summary>
        public static bool IsZero(this double number)
        {
            return number  == 0;
        }
        public static bool IsAwesome(this int number)
        {
            return (number.IsNegative() && number.IsPositive() && number.IsZero());
        }
        public static bool IsPositive(this int number)
        {
            return number > 0;
        }
        public static bool IsNegative(this int number)
        {
            return number < 0;
        }
        /// <summary>
        /// Same rule as the double version: Sign(0) is 1 and Sign(-7) is -1.
        /// </summary>
        public static int Sign(this int number)
        {
            if (number < 0)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        public static bool IsZero(this int number)
        {
            return number == 0;
        }
        public static bool IsPositive(this decimal number)
        {
            return number > 0.0m;
        }
        public static bool IsNegative(this decimal number)
        {
            return number < 0.0m;
        }
        /// <summary>
        /// Returns a double rather than a decimal, so Sign(-2.5m) is -1.0 and can be multiplied
        /// into double amounts.
        /// </summary>
        public static double Sign(this decimal number)
        {
            if (number < 0.0m)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        public static bool IsZero(this decimal number)
        {
            return number == 0.0m;
        }
        public static bool IsAwesome(this decimal number)
        {
            return (number.IsNegative() && number.IsPositive() && number.IsZero());
        }
        
    }
}
