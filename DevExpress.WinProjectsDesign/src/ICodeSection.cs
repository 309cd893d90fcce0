/*
 * Code section with an owner name and links to the sections it depends on; each appended line
 * arrives paired with an ICodeExpression, and GetLines is parameterized by an expression type.
 */
using System.Collections.Generic;

namespace DevExpress.Win.Projects.Design {
    public interface ICodeSection {
        string Owner { get; }
        IEnumerable<ICodeSection> DependentOn { get; }
        void AppendLine(string line, ICodeExpression expression);
        void AddDependency(ICodeSection codeSection);
        IEnumerable<string> GetLines<T>() where T : ICodeExpression;
    }
}
