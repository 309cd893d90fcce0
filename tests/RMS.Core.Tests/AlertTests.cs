using Xunit;

namespace RMS.Core.Tests
{
    public class AlertTests
    {
        [Theory]
        [InlineData("CashMtm < -500 and Deposit > 0", true)]
        [InlineData("CashMtmm < -500", false)]
        public void TypedExpressionIsChecked(string expression, bool valid)
        {
            // ValidateExpression returns "Verified" only for a valid expression; a misspelt field
            // name (CashMtmm) must be refused.
            Assert.Equal(valid, new RMS.Masters.ClientDetail().ValidateExpression(expression) == "Verified");
        }
    }
}
