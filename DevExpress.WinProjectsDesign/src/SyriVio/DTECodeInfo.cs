/*
 * A value type that bundles a member's source text with an edit point at its start and a text
 * point at its end, so that exact range can be rewritten in place with EditPoint.ReplaceText.
 */
using System;
using EnvDTE;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [CLSCompliant(false)]
    public struct DTECodeInfo {
        private string code;
        private EditPoint editPoint;
        private TextPoint endPoint;
        public DTECodeInfo(string code, EditPoint editPoint, TextPoint endPoint) {
            this.code = code;
            this.editPoint = editPoint;
            this.endPoint = endPoint;
        }
        public string Code { get { return this.code; } }
        public EditPoint EditPoint { get { return this.editPoint; } }
        public TextPoint EndPoint { get { return this.endPoint; } }
    }
}
