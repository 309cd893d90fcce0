/*
 * Tests a source line, then reads its owner name and dependency names from it.
 */
namespace DevExpress.Win.Projects.Design {
    public interface ICodeExpression {
        bool IsMatch(string line);
        string GetOwner(string line);
        string[] GetDependentOn(string line);
    }
}
