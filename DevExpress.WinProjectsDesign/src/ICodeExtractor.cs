/*
 * Exposes extracted code sections in a dictionary keyed by string.
 */
using System.Collections.Generic;

namespace DevExpress.Win.Projects.Design {
    public interface ICodeExtractor {
        IDictionary<string, ICodeSection> Structure { get; }
    }
}
