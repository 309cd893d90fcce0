/*
 * Evaluates an arithmetic expression given as text and returns it formatted with two decimals. It
 * first checks that the text holds only digits, decimal points, exponent letters, operators,
 * parentheses and whitespace. It then inserts the text into generated C# source, compiles that
 * source with CSharpCodeProvider and calls the compiled method through reflection. Any failure
 * comes back as an ArgumentException.
 */
using Microsoft.CSharp;
using System;
using System.CodeDom.Compiler;
using System.Reflection;

namespace RMS.Utility
{
    public static class CMathEvaluation
    {
        public static string Evaluate(string MathExpression)
        {
            string CalculatedValue = string.Empty;
            try
            {
                // Only a single arithmetic expression of numbers (as double.ToString writes them,
                // 1E-05 too), operators and parentheses is allowed
                if (MathExpression != null && MathExpression.Trim("0123456789.Ee+-*/%() \t\r\n".ToCharArray()).Length > 0)
                {
                    throw new ArgumentException("Expression cannot be evaluated [" + MathExpression + "]");
                }

                CSharpCodeProvider objCCodeProvider = new CSharpCodeProvider();
                CompilerParameters objCompilerParameters = new CompilerParameters();
                objCompilerParameters.GenerateExecutable = false;
                objCompilerParameters.GenerateInMemory = false;

                // The expression follows C# rules, so "1000/3" is integer division giving 333,
                // which formats as "333.00". "1000.0/3" gives 333.33, and "N2" also adds group
                // separators in the current culture, for example "1,234.50".
                string sSource = "namespace RMS.Utility" +
                    "{" +
                    "using System;" +

                    "class class1" +
                    "{" +
                    "    public static String Eval()" +
                    "    {  " +
                    "        return Convert.ToDecimal(" + MathExpression + ").ToString(\"N2\") ;" +
                    "    }" +
                    "}" +
                    "} ";

                CompilerResults objCompilerResults =
                    objCCodeProvider.CompileAssemblyFromSource(objCompilerParameters, sSource);
                if (objCompilerResults.Errors.Count > 0)
                {
                    throw new ArgumentException("Expression cannot be evaluated [" + MathExpression + "]");
                }

                // The name "RMS.Utility.class1" must match the namespace and class written into
                // sSource; if one is renamed without the other, GetType returns null.
                CalculatedValue = objCompilerResults.CompiledAssembly.
                    GetType("RMS.Utility.class1").InvokeMember("Eval",
                    BindingFlags.InvokeMethod | BindingFlags.DeclaredOnly |
                    BindingFlags.Public | BindingFlags.Static, null, null,
                    null).ToString();
            }
            catch (Exception ex)
            {
                // Every exception from the steps above is wrapped here, including the
                // ArgumentExceptions thrown earlier, so callers only see ArgumentException with
                // the inner message attached to its text.
                throw new ArgumentException("Expression cannot be evaluated, please use a valid C# expression [" + MathExpression + "] -- Ex[" + ex.Message + "][" + ex.InnerException + "]");
            }
            return CalculatedValue;
        }
    }
}
