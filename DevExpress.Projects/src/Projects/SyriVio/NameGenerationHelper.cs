/*
 * Produces a file name for a new project item from a template's DefaultName. It adds or bumps a
 * trailing number until the project has no item of that name. StringHelper splits the name at its
 * last dot into prefix and extension, the number is inserted or replaced at the end of the prefix,
 * and DTEUtils.IsItemExist answers each existence check.
 */
namespace DevExpress.Projects.SyriVio {
    using System;
    using System.Collections.Generic;
    using EnvDTE;

    [System.CLSCompliant(false)]
    public class NameGenerationHelper {
        public static string GetItemName(string target) {
            return GetItemName(null, target);
        }
        public static string GetItemName(Project project, string target) {
            string defaultName = XmlHelper.GetDefaultItemName(target);
            // A template file with zero or several DefaultName elements yields null and ends here.
            if (string.IsNullOrEmpty(defaultName))
                throw new DefaultNameElementNotFoundException();
            // Without a project there is nothing to collide with, so the default name is returned
            // without a number.
            if (project == null)
                return defaultName;
            return CheckItemNameDigit(project, defaultName);
        }

        static string CheckItemNameDigit(Project project, string defaultName) {
            int itemIndex = 1;
            string prefix, suffix;
            StringHelper.ParseDefaultItemName(defaultName, out prefix, out suffix);
            string log;
            var prj = project;
            // A counter starting at 1 is always appended, even when the bare name is free:
            // 'Class.cs' is tried as 'Class1.cs', then 'Class2.cs', and so on.
            do {
                log = string.Format("{0}{1}{2}", prefix, itemIndex++, suffix);
            } while (DTEUtils.IsItemExist(prj, log));
            return log;
        }

        public static string CorrectItemNameDigit(Project project, string defaultName) {
            string prefix, suffix;
            StringHelper.ParseDefaultItemName(defaultName, out prefix, out suffix);

            string log;
            // A trailing number already in the name is reused: 'Form3.cs' starts at 3 and, if
            // taken, tries 'Form4.cs'. 'Form.cs' becomes 'Form1.cs'.
            string token = GetItemNameDigit(prefix);
            int startIndex = -1;
            if(!string.IsNullOrEmpty(token)) {
                // If the digits overflow int, TryParse leaves 0, so the name is tried as is and
                // the next attempt uses 1.
                int.TryParse(token, out startIndex);
            }
            if(startIndex == -1) {
                prefix = string.Format("{0}{1}", prefix, 1);
                startIndex = 1;
            }
            log = string.Format("{0}{1}", prefix, suffix);
            while(DTEUtils.IsItemExist(project, log)) {
                startIndex++;
                prefix = SetItemNameDigit(prefix, startIndex);
                log = string.Format("{0}{1}", prefix, suffix);
            }
            return log;
        }

        public static string GetItemNameDigit(string prefix) {
            string digit = string.Empty;
            // Scans backward while characters are digits: 'Item12' gives '12', while 'Item' or
            // '12a' gives an empty string.
            for(int i = prefix.Length-1; i >= 0; i--) {
                if(!char.IsDigit(prefix[i]))
                    break;
                digit = digit.Insert(0, prefix[i].ToString());
            }
            return digit;
        }
        public static string SetItemNameDigit(string prefix, int newIndex) {
            string digit = GetItemNameDigit(prefix);
            // The whole trailing run is replaced, so 'Form09' with 10 becomes 'Form10', not
            // 'Form0910'.
            prefix = prefix.Remove(prefix.Length - digit.Length, digit.Length);
            prefix = prefix.Insert(prefix.Length, newIndex.ToString());
            return prefix;
        }
    }
}
