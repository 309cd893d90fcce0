// A small text-backed stand-in for the Visual Studio code model (EnvDTE FileCodeModel, CodeClass,
// CodeFunction, CodeProperty, EditPoint...), enough to run 003's code generators outside Visual
// Studio. Each interface call is routed by name to a node below; each member keeps its own text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using EnvDTE;

namespace DevExpress.WinProjectsDesign.Tests {
    /// <summary>
    /// A RealProxy that makes a plain node object look like whatever EnvDTE or VSLangProj interface
    /// the caller expects. Every call on the transparent proxy arrives in Invoke and is forwarded
    /// by method name to the node. Property accessors arrive as get_X or set_X, which is why the
    /// node classes declare methods with those names.
    /// </summary>
    class Fake : RealProxy, IRemotingTypeInfo {
        readonly object node;
        Fake(Type type, object node) : base(type) { this.node = node; }
        /// <summary>
        /// Wraps a node as interface T; the result can be handed straight to the generators as a
        /// ProjectItem or a CodeElement.
        /// </summary>
        public static T Of<T>(object node) { return (T)Wrap(typeof(T), node); }
        static object Wrap(Type type, object value) {
            // Only IFakeNode results are proxied, and strings, enums and nulls pass through
            // unchanged. When the declared type is not an interface (for example object),
            // CodeNamespace is used, because CanCastTo lets the caller cast the proxy to any
            // interface it needs.
            if(value is IFakeNode)
                return new Fake(type.IsInterface ? type : typeof(CodeNamespace), value).GetTransparentProxy();
            return value;
        }
        public object Node { get { return node; } }
        public string TypeName { get; set; }
        /// <summary>
        /// Answering true to every cast means a wrong cast is never refused here; a mismatch shows
        /// up only as NotSupportedException when the node lacks the called method.
        /// </summary>
        public bool CanCastTo(Type fromType, object o) { return true; }
        public override IMessage Invoke(IMessage msg) {
            var call = (IMethodCallMessage)msg;
            // The lookup is by name alone, so the node's public method must carry exactly the
            // interface member's name, such as get_Kind or AddFunction.
            var method = node.GetType().GetMethod(call.MethodName);
            if(method == null) throw new NotSupportedException(node.GetType().Name + "." + call.MethodName);
            // Optional COM parameters left out by the caller arrive as Missing and are passed to
            // the node as null.
            object[] args = call.Args.Select(x => x is System.Reflection.Missing ? null : x).ToArray();
            // MethodInfo.Invoke takes null for a parameterless method.
            object result = method.Invoke(node, args.Length == 0 ? null : args);
            // The result is wrapped again using the interface method's declared return type, so
            // chained calls such as element.Children or point.CreateEditPoint() stay proxied.
            return new ReturnMessage(Wrap(((System.Reflection.MethodInfo)call.MethodBase).ReturnType, result), null, 0, call.LogicalCallContext, call);
        }
    }
    interface IFakeNode { }
    /// <summary>
    /// Serves as the project, its Object and its References collection at once: get_Object and
    /// get_References both return this object.
    /// </summary>
    class FakeProject : IFakeNode {
        public readonly List<string> References = new List<string>();
        public object get_Object() { return this; }
        public object get_References() { return this; }
        /// <summary>
        /// Each reference name is handed out as a VSLangProj Reference proxy over a nameless-file
        /// Node whose name is that text.
        /// </summary>
        public IEnumerator GetEnumerator() { return References.Select(x => Fake.Of<VSLangProj.Reference>(new Node(null, x))).GetEnumerator(); }
        /// <summary>
        /// Records the reference name so a test can check what the generator added.
        /// </summary>
        public object Add(string name) { References.Add(name); return null; }
    }
    /// <summary>A project item holding one namespace with one template class.</summary>
    class CodeModelFile : IFakeNode {
        /// <summary>
        /// Chooses the VB or C# text forms for every node of this file.
        /// </summary>
        public readonly bool VB;
        public readonly FakeProject Project = new FakeProject();
        public readonly Node Namespace;
        public CodeModelFile(bool vb, string className) {
            VB = vb;
            Namespace = new Node(this, "Sample") { Kind = vsCMElement.vsCMElementNamespace };
            // The template class starts with no members and no text; generators fill it through
            // the Add methods.
            Namespace.Members.Add(new Node(this, className) { Kind = vsCMElement.vsCMElementClass, Parent = Namespace });
        }
        public object get_ContainingProject() { return Project; }
        public object get_FileCodeModel() { return this; }
        /// <summary>
        /// A new container each time, whose only member is the namespace, so enumerating the code
        /// elements yields just "Sample".
        /// </summary>
        public object get_CodeElements() { return new Node(this, null) { Members = { Namespace } }; }
        /// <summary>
        /// Renders the namespace's members (the classes) and not the namespace itself, so the text
        /// starts at the first class's attributes.
        /// </summary>
        public override string ToString() { return string.Concat(Namespace.Members.Select(x => x.Render())); }
    }
    /// <summary>
    /// One code element: a namespace or class, which holds Members and renders them, or a member
    /// that keeps its own Text. For a member, open and close mark the body's opening and closing
    /// text; edit points use them to find where the body starts and ends.
    /// </summary>
    class Node : IFakeNode {
        readonly CodeModelFile file;
        public readonly List<Node> Members = new List<Node>();
        readonly List<string> bases = new List<string>(), attributes = new List<string>();
        public vsCMElement Kind;
        public Node Parent;
        string name, open = "", close = "";
        public StringBuilder Text;
        vsCMFunction functionKind;
        public Node(CodeModelFile file, string name) { this.file = file; this.name = name; }
        bool VB { get { return file.VB; } }
        // elements and classes
        public IEnumerator GetEnumerator() { return Members.Select(x => Fake.Of<CodeElement>(x)).GetEnumerator(); }
        public vsCMElement get_Kind() { return Kind; }
        /// <summary>
        /// A copy of the member list, so that adding to the element while iterating over its
        /// children does not change the enumeration.
        /// </summary>
        public object get_Children() { var children = new Node(file, null); children.Members.AddRange(Members); return children; }
        public string get_Name() { return name; }
        public void set_Name(string value) { name = value; }
        public void set_Access(vsCMAccess access) { }
        public object get_Parent() { return Parent; }
        public object AddAttribute(string attrName, string value, object position) { attributes.Add(attrName + "(" + value + ")"); return null; }
        public object AddBase(object baseName, object position) { bases.Add((string)baseName); return null; }
        public object AddClass(string className, object position, object bases, object interfaces, vsCMAccess access) {
            return Insert(new Node(file, className) { Kind = vsCMElement.vsCMElementClass, Parent = this }, position);
        }
        Node Insert(Node member, object position) {
            // Position 0 puts the member first; any other value, including null, appends it.
            Members.Insert(position is int && (int)position == 0 ? 0 : Members.Count, member);
            return member;
        }
        public object AddFunction(string funcName, vsCMFunction kind, object type, object position, vsCMAccess access, object location) {
            // In VB, a function named "New" reports itself as a constructor, whatever kind was
            // requested.
            var m = new Node(file, funcName) { functionKind = VB && funcName == "New" ? vsCMFunction.vsCMFunctionConstructor : kind };
            // A vsCMTypeRef type means no return value: "void" in C#, and nothing in VB because it
            // becomes a Sub.
            string acc = Access(access), typeName = type is vsCMTypeRef ? (VB ? "" : "void") : (string)type;
            bool sub = kind == vsCMFunction.vsCMFunctionSub || type is vsCMTypeRef;
            if(VB) m.Start(acc + (sub ? "Sub " : "Function ") + funcName + "()" + (sub ? "" : " As " + typeName), "\n", sub ? "End Sub\n" : "End Function\n");
            else m.Start(acc + (kind == vsCMFunction.vsCMFunctionConstructor ? "" : typeName + " ") + funcName + "()", "\n{\n", "}\n");
            return Insert(m, position);
        }
        public object AddProperty(string getterName, string setterName, object type, object position, vsCMAccess access, object location) {
            var m = new Node(file, getterName);
            // The body opens inside the getter, so edit points on a property's body write the
            // getter's statements.
            if(VB) m.Start(Access(access) + "ReadOnly Property " + getterName + "() As " + type, "\nGet\n", "End Get\nEnd Property\n");
            else m.Start(Access(access) + type + " " + getterName, "\n{\nget\n{\n", "}\n}\n");
            return Insert(m, position);
        }
        public object AddVariable(string varName, object type, object position, vsCMAccess access, object location) {
            var m = new Node(file, varName);
            // A field has no opening text, so its body start is offset 0, and in C# its close is
            // ";\n".
            m.Start(VB ? Access(access) + varName + " As " + type : Access(access) + type + " " + varName, "", VB ? "\n" : ";\n");
            return Insert(m, position);
        }
        string Access(vsCMAccess access) {
            string text = access == vsCMAccess.vsCMAccessPublic ? "public " : access == vsCMAccess.vsCMAccessProtected ? "protected " : "";
            // Only public and protected produce a word; VB capitalises it, giving "Public " or
            // "Protected ". Any other access gives an empty prefix.
            return VB && text.Length > 0 ? char.ToUpper(text[0]) + text.Substring(1) : text;
        }
        /// <summary>
        /// Text begins as header, open and close with an empty body in between. For "public void
        /// F()\n{\n}\n", the body runs from 18, after "\n{\n" at 15, to 18, which is 20 minus the 2
        /// characters of "}\n".
        /// </summary>
        void Start(string header, string open, string close) { Text = new StringBuilder(header + open + close); this.open = open; this.close = close; }
        // members: text edits
        public vsCMFunction get_FunctionKind() { return functionKind; }
        /// <summary>
        /// A property's getter is the property node itself, so getter edits act on the property's
        /// text.
        /// </summary>
        public object get_Getter() { return this; }
        public void set_IsShared(bool value) { AddModifier(VB ? "Shared" : "static"); }
        public void set_IsConstant(bool value) { AddModifier(VB ? "Const" : "const"); }
        /// <summary>
        /// Inserts just before the close. Example: "public int X;\n" becomes "public int X = 5;\n".
        /// </summary>
        public void set_InitExpression(string value) { Text.Insert(Text.Length - close.Length, " = " + value); }
        public void set_OverrideKind(EnvDTE80.vsCMOverrideKind kind) { AddModifier(kind == EnvDTE80.vsCMOverrideKind.vsCMOverrideKindNew ? "new" : "override"); }
        void AddModifier(string modifier) {
            string text = Text.ToString();
            // Puts the modifier right after a leading access word, and at the very start when
            // there is none. Example: "public void F()" becomes "public static void F()".
            int at = new[] { "public ", "protected ", "Public ", "Protected " }.Where(x => text.StartsWith(x)).Select(x => x.Length).FirstOrDefault();
            Text.Insert(at, modifier + " ");
        }
        public object AddParameter(string paramName, object type, object position) {
            string text = Text.ToString();
            int at = text.IndexOf(')');
            // Adds the parameter before the first ')', with a comma unless the list is still
            // empty. Example: "F()" becomes "F(int a)", then "F(int a, int b)".
            Text.Insert(at, (text[at - 1] == '(' ? "" : ", ") + (VB ? "ByVal " + paramName + " As " + type : type + " " + paramName));
            return null;
        }
        public object GetStartPoint(vsCMPart part) {
            // The body part starts right after the first occurrence of open; any other part starts
            // at offset 0, the beginning of the header.
            return new Point(this, part == vsCMPart.vsCMPartBody ? Text.ToString().IndexOf(open, StringComparison.Ordinal) + open.Length : 0);
        }
        /// <summary>
        /// Every part ends just before the close text, whichever part is asked for.
        /// </summary>
        public object GetEndPoint(vsCMPart part) { return new Point(this, Text.Length - close.Length); }
        public string Render() {
            var sb = new StringBuilder();
            foreach(string a in attributes) sb.Append(VB ? "<" + a + ">\n" : "[" + a + "]\n");
            // A member renders as its attributes followed by its text; only classes add a header,
            // their bases and their members.
            if(Kind != vsCMElement.vsCMElementClass) return sb.Append(Text).ToString();
            if(VB) sb.Append("Public Class " + name + "\n" + string.Concat(bases.Select(b => "Inherits " + b + "\n")));
            else sb.Append("public class " + name + (bases.Count > 0 ? " : " + string.Join(", ", bases) : "") + "\n{\n");
            return sb.Append(string.Concat(Members.Select(m => m.Render()))).Append(VB ? "End Class\n" : "}\n").ToString();
        }
    }
    /// <summary>A text and edit point inside one member's text.</summary>
    class Point : IFakeNode {
        readonly Node owner;
        int offset;
        public Point(Node owner, int offset) { this.owner = owner; this.offset = offset; }
        public object CreateEditPoint() { return new Point(owner, offset); }
        /// <summary>
        /// Moving the offset past the inserted text makes successive inserts through one edit point
        /// come out in order.
        /// </summary>
        public void Insert(string text) { owner.Text.Insert(offset, text); offset += text.Length; }
        /// <summary>
        /// The end point arrives as a transparent proxy, so Unwrap is needed to reach its offset.
        /// </summary>
        public void Delete(object end) { owner.Text.Remove(offset, ((Point)Unwrap(end)).offset - offset); }
        public string GetText(object end) { return owner.Text.ToString(offset, ((Point)Unwrap(end)).offset - offset); }
        /// <summary>
        /// Replaces the text between the two points; the flags are ignored, and the offset stays at
        /// the start of the new text.
        /// </summary>
        public void ReplaceText(object end, string text, int flags) { Delete(end); owner.Text.Insert(offset, text); }
        /// <summary>
        /// Recovers the Point behind a proxy through its Fake, which keeps the wrapped node.
        /// </summary>
        static object Unwrap(object proxy) { return ((Fake)RemotingServices.GetRealProxy(proxy)).Node; }
    }
}
