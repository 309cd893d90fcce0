/*
 * Base for code generators that fill a newly added project item. Create stores the options for
 * that call, then hands the item to the subclass's DoCreate. DoCreate can read those options
 * through Options and emit code through the language strategy given at construction.
 */
using System;
using EnvDTE;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [CLSCompliant(false)]
    public abstract class CustomObjectGenerationStrategyBase {
        private CustomObjectOptions options;
        private LanguageStrategyBase languageStrategy;
        public CustomObjectGenerationStrategyBase(LanguageStrategyBase languageStrategy) {
            this.options = null;
            this.languageStrategy = languageStrategy;
        }
        public void Create(ProjectItem item, CustomObjectOptions options) {
            this.options = options;
            DoCreate(item);
        }
        protected abstract void DoCreate(ProjectItem item);
        /// <summary>
        /// A depth-first, pre-order search: each element is tested before its children, so the
        /// first match in document order wins. Returns null when nothing in the tree has the
        /// requested kind.
        /// </summary>
        protected CodeElement FindElement(CodeElements codeElements, vsCMElement vsKind) {
            foreach (CodeElement item in codeElements) {
                if (item.Kind == vsKind)
                    return item;
                CodeElement codeElem = FindElement(item.Children, vsKind);
                if (codeElem != null)
                    return codeElem;
            }
            return null;
        }
        protected LanguageStrategyBase LanguageStrategy { get { return this.languageStrategy; } }
        protected CustomObjectOptions Options { get { return this.options; } }
    }
}
