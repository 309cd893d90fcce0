/*
 * Tidies generated template files after empty parameters have been substituted. Parameters are
 * XElements with Name and Value attributes, and the one named $OptimizeWhiteSpaces$ holds a
 * "|"-separated list of file patterns. Every other parameter with an empty Value contributes its
 * Name as a line to delete. In each top-level file matching the patterns, lines that equal such a
 * name after trimming are removed. XAML files then lose blank lines and have the $XmlNamespaces$
 * line indented like the first xmlns line, while other files have runs of blank lines collapsed.
 * Each file is rewritten as UTF-8, and errors on a file are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.IO;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
    static class ExtensionUtils {
        internal const string UsingStatementsMark = "$UsingStatements$";
        internal const string XmlNamespacesMark = "$XmlNamespaces$";
        internal const string OptimizeWhiteSpacesMark = "$OptimizeWhiteSpaces$";
        static readonly string XmlnsMark = "xmlns";

        public static void OptimizeWhiteSpaces(string dir, IEnumerable<XElement> parameters) {
            XElement mark = GetWhiteSpaceMark(parameters);
            if(mark == null) return;
            // The mark itself is excluded; the Names collected here are treated as placeholder
            // lines whose values came out null or empty.
            var emptyParamNames = parameters.Where((element) => FilterParamsCore(mark, element)).Select((element) => element.Attribute("Name").Value);
            OptimizeWhiteSpacesCore(dir, mark, emptyParamNames.ToArray());
        }
        static bool FilterParamsCore(XElement mark, XElement element) {
            if(object.ReferenceEquals(mark, element)) return false;
            var value = element.Attribute("Value").Value;
            return string.IsNullOrEmpty(value);
        }
        static void OptimizeWhiteSpacesCore(string dir, XElement mark, string[] emptyKeys) {
            string filters = mark.Attribute("Value").Value;
            if(string.IsNullOrEmpty(filters)) return;
            var files = GetFiles(dir, filters);
            foreach(var file in files) {
                ProcessFileCore(file, emptyKeys);
            }
        }
        /// <summary>
        /// For example, "*.cs | *.xaml" yields the trimmed patterns "*.cs" and "*.xaml". A file
        /// matching several patterns is listed once per pattern.
        /// </summary>
        static string[] GetFiles(string dir, string searchFilterEx) {
            var filters = searchFilterEx.Split('|');
            var files = new List<string>();
            for(int i = 0; i < filters.Length; i++) {
                var filter = filters[i].Trim();
                files.AddRange(Directory.GetFiles(dir, filter, SearchOption.TopDirectoryOnly));
            }
            return files.ToArray();
        }
        /// <summary>
        /// Keys are removed first so that blank lines they leave adjacent are handled by the later
        /// blank-line pass.
        /// </summary>
        static void ProcessFileCore(string filePath, string[] emptyKeys) {
            try {
                var lines = File.ReadAllLines(filePath).ToList();
                RemoveEmptyKeysCore(lines, emptyKeys);
                if(IsXaml(filePath)) {
                    RemoveEmptyLinesCore(lines);
                    FormatXmlns(lines);
                }
                else RemoveDoubleEmptyLinesCore(lines);
                File.WriteAllLines(filePath, lines.ToArray(), Encoding.UTF8);
            }
            catch { }
        }
        /// <summary>
        /// Case-sensitive, so a file ending in ".XAML" takes the non-XAML path.
        /// </summary>
        static bool IsXaml(string filePath) { return filePath.EndsWith(".xaml"); }
        /// <summary>
        /// Decrementing i after RemoveAt rechecks the index that the following line has shifted
        /// into.
        /// </summary>
        static void RemoveEmptyKeysCore(List<string> lines, string[] emptyKeys) {
            for(int i = 0; i < lines.Count; i++) {
                var trimmedLine = lines[i].Trim();
                if(IsMatch(trimmedLine, emptyKeys))
                    lines.RemoveAt(i--);
            }
        }
        /// <summary>
        /// Exact ordinal match of the whole trimmed line: "  $Foo$ " matches key $Foo$, but "x
        /// $Foo$" does not.
        /// </summary>
        static bool IsMatch(string line, string[] emptyKeys) {
            for(int i = 0; i < emptyKeys.Length; i++) {
                string key = emptyKeys[i];
                if(string.Equals(line, key, StringComparison.Ordinal))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// The loop bound excludes the last line, so a trailing blank line is kept.
        /// </summary>
        static void RemoveEmptyLinesCore(List<string> lines) {
            for(int i = 0; i < lines.Count - 1; i++) {
                if(string.IsNullOrEmpty(lines[i].Trim())) {
                    lines.RemoveAt(i);
                    i--;
                }
            }
        }
        /// <summary>
        /// Example: if the first xmlns line is "    xmlns:x=...", the prefix is "    " and the
        /// first $XmlNamespaces$ line becomes "    $XmlNamespaces$". An unindented xmlns line gives
        /// an empty prefix, and nothing changes.
        /// </summary>
        static void FormatXmlns(List<string> lines) {
            string xmlnsLine = lines.Where(line => line.TrimStart().StartsWith(XmlnsMark)).FirstOrDefault();
            if(string.IsNullOrEmpty(xmlnsLine)) return;
            var prefix = GetXmlnsPrefix(xmlnsLine);
            if(string.IsNullOrEmpty(prefix)) return;
            for(int i = 0; i < lines.Count; i++) {
                if(string.Equals(lines[i].Trim(), XmlNamespacesMark, StringComparison.Ordinal)) {
                    lines[i] = prefix + lines[i].TrimStart();
                    return;
                }
            }
        }
        static string GetXmlnsPrefix(string xmlns) {
            var index = xmlns.IndexOf(XmlnsMark);
            if(index == -1) return string.Empty;
            return xmlns.Substring(0, index);
        }
        /// <summary>
        /// A blank line is dropped only when the next line is also blank, so three blank lines
        /// shrink to one and a single blank line stays.
        /// </summary>
        static void RemoveDoubleEmptyLinesCore(List<string> lines) {
            for(int i = 0; i < lines.Count - 1; i++) {
                if(string.IsNullOrEmpty(lines[i].Trim())) {
                    if(string.IsNullOrEmpty(lines[i + 1].Trim())) {
                        lines.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        /// <summary>
        /// The first parameter named $OptimizeWhiteSpaces$ wins; null when none exists, which turns
        /// the optimization off.
        /// </summary>
        static XElement GetWhiteSpaceMark(IEnumerable<XElement> parameters) {
            foreach(var param in parameters) {
                if(IsWhiteSpaceMark(param)) return param;
            }
            return null;
        }
        static bool IsWhiteSpaceMark(XElement parameter) {
            XAttribute attribute = parameter.Attribute("Name");
            return attribute != null && attribute.Value == OptimizeWhiteSpacesMark;
        }
    }
}
