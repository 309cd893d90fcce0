/*
 * Disposable sequence of text lines, so dispose it once reading Lines is finished.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Win.Projects.Design {
    public interface ICodePreprocessor : IDisposable {
        IEnumerable<string> Lines { get; }
    }
}
