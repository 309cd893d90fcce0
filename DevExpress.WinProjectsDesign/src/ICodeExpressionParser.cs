/*
 * Turns one source line into an ICodeExpression for that line.
 */
namespace DevExpress.Win.Projects.Design {
    public interface ICodeExpressionParser {
        ICodeExpression Parse(string line);
    }
}
