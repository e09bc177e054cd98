using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Xsl;

namespace Helper
{
    /// <summary>
    /// Contains methods for evaluating expression
    /// </summary>
    public class ExpressionEvaluator : MarshalByRefObject
    {

        #region Constructor

        /// <summary>
        /// Chains to the parameterless constructor so the operator, double-operator and command
        /// lists are filled before the regex settings are stored.
        /// </summary>
        public ExpressionEvaluator(string regularExpression, string tokenName)
            : this()
        {
            this.regularExpression = regularExpression;
            this.tokenName = tokenName;
        }

        List<char> operators = new List<char>();
        List<string> doubleOperators = new List<string>();
        List<string> commands = new List<string>();
        List<string> tokensList = new List<string>();

        /// <summary>
        ///Constructor
        /// </summary>
        public ExpressionEvaluator()
        {
            // Characters that end a token in TokenizeExpression. Any other character, including a
            // space, becomes part of a token.
            foreach (char c in new char[] { '+', '-', '*', '~', '&', '!', '<', '>', '|', '/', '(', ')', '=', ',' })
            {
                operators.Add(c);
            }

            // Only these pairs are merged from two adjacent operator characters. For example "<"
            // then "=" becomes "<=", while "))" stays two tokens.
            foreach (string s in new string[] { "<=", ">=", "==", "!=", "&&", "||" })
            {
                doubleOperators.Add(s);
            }

            foreach (string s in new string[] { "Equals", "DoesNotEqual" })
            {
                commands.Add(s);
            }
        }

        #endregion


        #region Delegates

        GetTokenDelegate getTokenHandler;
        public event GetTokenDelegate GetToken
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { getTokenHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { getTokenHandler -= value; }
        }

        #endregion

        #region Member Variables

        string regularExpression;

        /// <summary>
        /// Gets or sets regular expresion string used for substituting tokens with their values
        /// </summary>
        public string RegularExpression
        {
            get { return regularExpression; }
            set { regularExpression = value; }
        }

        string tokenName;

        /// <summary>
        /// Gets or sets the tokenname
        /// </summary>
        public string TokenName
        {
            get { return tokenName; }
            set { tokenName = value; }
        }

        /// <summary>
        /// Static, so it applies to every instance. When false, the cache app domain is unloaded
        /// after each evaluation, so every call compiles again.
        /// </summary>
        static bool useBuffering = false;

        /// <summary>
        /// Determines wheather to compile the algorithm expression everytime or cache it for future usage
        /// </summary>
        public static bool UseBuffering
        {
            get { return useBuffering; }
            set { useBuffering = value; }
        }

        /// <summary>
        /// Statics are per app domain, so the list that is filled is the cache domain's own copy.
        /// Unloading that domain discards it together with the compiled assemblies.
        /// </summary>
        static ArrayList buffer = new ArrayList();

        static AppDomain cacheAppDomain = null;

        #endregion

        #region Public Methods
        /// <summary>
        /// Evaluates an expression using method added to Get token delegate
        /// </summary>
        /// <param name="expression">Expression to be evaluated</param>
        /// <returns></returns>
        public object EvaluateExpressionWithSubstitution(string expression)
        {
            Trace.WriteLine("Starting to evaluate expression : " + expression);
            StringBuilder sb = new StringBuilder(expression);
            Regex regex = new Regex(regularExpression, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            List<string> list = new List<string>();
            MatchCollection coll = regex.Matches(sb.ToString());
            foreach (Match m in coll)
            {
                if (getTokenHandler != null)
                {
                    // With no handler subscribed, matches are left unreplaced in the expression.
                    string s = getTokenHandler(m.Groups[tokenName].Value);
                    list.Add(s.Trim(char.Parse(@"""")));
                    // StringBuilder.Replace replaces every occurrence of the match. For
                    // "Field(a)+Field(a)" both become "list[0]", and the second match still adds
                    // an unused entry at list[1].
                    sb.Replace(m.Groups[0].Value, string.Format("list[{0}]", list.Count - 1));
                }
            }
            Trace.WriteLine("After expansion the expression is : " + sb.ToString());
            // "list" is the name of the generated Eval method's parameter, so the rewritten
            // expression indexes into dataValues.
            return EvaluateExpression(sb.ToString(), list.ToArray());
        }

        /// <summary>
        /// Evaluates the expression using the parameter list given
        /// </summary>
        /// <param name="paramNames"></param>
        /// <param name="paramValues"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public object EvaluateExpressionWithSubstitution(string[] paramNames, string[] paramValues, string expression)
        {
            if (paramNames == null || paramValues == null)
            {
                throw new Exception("Parameters passed do not match");
            }
            if (paramNames.Length != paramValues.Length)
            {
                throw new Exception("Parameter values not passed correctly");
            }
            NameValueCollection names = new NameValueCollection();
            for (int i = 0; i < paramNames.Length; i++)
            {
                // NameValueCollection keys are case-insensitive. A repeated name makes Get return
                // its values joined by commas.
                names.Add(paramNames[i], paramValues[i]);
            }

            Trace.WriteLine("Starting to evaluate expression : " + expression);
            StringBuilder sb = new StringBuilder(expression);
            Regex regex = new Regex(regularExpression, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            List<string> list = new List<string>();
            MatchCollection coll = regex.Matches(sb.ToString());
            foreach (Match m in coll)
            {
                // Every matched token must have a value here; any missing name fails the whole
                // evaluation.
                string s = names.Get(m.Groups[tokenName].Value);
                if (s == null)
                {
                    throw new Exception("Invalid parameters passed");
                }
                list.Add(s.Trim(char.Parse(@"""")));
                sb.Replace(m.Groups[0].Value, string.Format("list[{0}]", list.Count - 1));
            }
            Trace.WriteLine("After expansion the expression is : " + sb.ToString());
            return EvaluateExpression(sb.ToString(), list.ToArray());
        }

        /// <summary>
        /// Evaluates the given expression with substituting values where tokens are preset
        /// </summary>
        /// <param name="expression">Expression to be evaluated</param>
        /// <param name="dataValues">List of values to be substituded in place of the tokens in the expression</param>
        /// <returns></returns>
        public object EvaluateExpression(string expression, string[] dataValues)
        {
            // In-memory compiled assemblies cannot be unloaded on their own. Compiling inside a
            // separate domain lets ClearBuffer drop them by unloading that domain.
            if (AppDomain.CurrentDomain.IsDefaultAppDomain()) // we dont want to compile the expression everytime we need to use it(caching for future usage)
            {
                if (cacheAppDomain == null)
                    cacheAppDomain = AppDomain.CreateDomain("cacheappdomain");

                // The type name must match this class's namespace and name. Inside the cache
                // domain IsDefaultAppDomain is false, so the proxied call compiles instead of
                // recursing.
                ExpressionEvaluator isolatedExpEval = (ExpressionEvaluator)cacheAppDomain.CreateInstanceAndUnwrap(Assembly.GetExecutingAssembly().FullName, "Helper.ExpressionEvaluator");
                // The arguments and the result cross the domain boundary, so the result must be
                // serializable.
                object result = isolatedExpEval.EvaluateExpression(expression, dataValues);
                if (!useBuffering)
                    ClearBuffer();

                return result;
            }
            // Now we must be in the cache appdomain
            BufferEntry entry;
            // A null expression marks "not found in the buffer"; a struct's fields must be
            // assigned before it is read.
            entry.assemblyName = null;
            entry.expression = null;
            // Buffer lookup uses the exact expression text, so text that differs only in spacing
            // is compiled separately.
            foreach (BufferEntry b in buffer) // loop through the cached expressions to find the assembly name
            {
                if (b.expression == expression)
                {
                    entry = b;
                    break;
                }
            }
            Assembly evaluatorAssembly = null;
            if (entry.expression != null)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly ass in assemblies)
                {
                    if (ass.FullName.Equals(entry.assemblyName))
                    {
                        evaluatorAssembly = ass;
                        break;
                    }
                }
            }
            else // compile the expression the application has not been run
            {
                CodeDomProvider cpd = CodeDomProvider.CreateProvider("CSharp");
                CompilerParameters cp = new CompilerParameters();
                // Only System.dll is referenced, so the expression may use only types from it and
                // mscorlib.
                cp.ReferencedAssemblies.Add("System.dll");
                cp.GenerateExecutable = false;
                cp.GenerateInMemory = true;

                StringBuilder sb = new StringBuilder();
                sb.Append(@"
				using System;
				namespace Evaluation 
				{
					public class Evaluator 
					{
						public object Eval(string[] list)
						{
							return (expression);
						}
					}
				}
							");
                // The expression is pasted into the source verbatim, so it must be valid C# over
                // the string[] "list". For example: list[0] == "On".
                sb.Replace("expression", expression);
                CompilerResults cr = cpd.CompileAssemblyFromSource(cp, sb.ToString());

                if (cr.Errors.HasErrors)
                {
                    foreach (CompilerError ce in cr.Errors)
                    {
                        Trace.WriteLine("Compilation error : " + ce.ErrorText);
                    }
                    // Each compiler error is only traced; the caller sees an exception without a
                    // message.
                    throw new Exception();
                }

                evaluatorAssembly = cr.CompiledAssembly;
                BufferEntry newEntry = new BufferEntry();
                newEntry.expression = expression;
                newEntry.assemblyName = evaluatorAssembly.FullName;
                // An entry is added only after a successful compile, so a failing expression is
                // compiled again on every call.
                buffer.Add(newEntry);
            }

            object o = evaluatorAssembly.CreateInstance("Evaluation.Evaluator");
            MethodInfo mi = o.GetType().GetMethod("Eval");
            object[] parameters = new object[1];
            parameters[0] = dataValues;
            // dataValues is wrapped in an object[]. Passed directly, the string[] would itself be
            // taken as the argument array and spread into separate arguments.
            return mi.Invoke(o, parameters);
        }

        /// <summary>
        /// Breaks the passed expression into tokens delimited by any operator
        /// Also returns an array of all the tokens present in the expression. 
        /// All the fields in the expression are wrapped with Field() delegate so that it is easy
        /// to evaluate after getting the values for the fields in the expression.
        /// This method works only with regular tokens and the tokens enclosed in quotes
        /// WARNING: It does not handle special characters i.e. $ # and %
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="tokens"></param>
        public bool TokenizeExpression(string expression, out string[] tokens)
        {
            // tokensList and tokenizedExpression are instance state. EvaluateTokenizedExpression
            // uses whatever the last call to this method produced.
            tokensList.Clear();
            // Assigned before the try, so a failed call still yields an empty array.
            tokens = tokensList.ToArray();
            tokenizedExpression = expression;
            try
            {
                // One stack would hold the operator tokens
                Stack<string> splitQueue = new Stack<string>();
                // hold the concatenated tokens
                Stack<string> concatenateQueue = new Stack<string>();
                // Flag to keep track of when we need to concatenate tokens     
                // keeps track wheather the character in between a quote or not
                bool concatenateFlag = false, insideQuotes = false;
                // Loop through each character in the expression
                foreach (char c in expression.ToCharArray())
                {
                    // get the latest concatenated token
                    string token = "";
                    // The top of concatenateQueue is the token being built. It is popped for each
                    // character and pushed back extended or finished.
                    if (concatenateQueue.Count != 0)
                        // get the character at the top of the stack
                        token = concatenateQueue.Pop();
                    // if u dnt want the string of operators and non-operators to be expanded
                    // check if the character is an operator
                    if (insideQuotes)
                    {
                        // Inside quotes, operators and spaces are kept as text until the closing
                        // quote.
                        concatenateQueue.Push(token + c);
                        if (c.Equals('"'))
                            insideQuotes = false;
                    }
                    else if (operators.Contains(c))
                    {
                        // since we encountered an operator, no concatenation is required.
                        if (token != "")
                            concatenateQueue.Push(token);

                        // Handle double operators
                        bool tokenMatched = false;
                        // A pair is merged only when the previous character was also an operator.
                        if (!concatenateFlag && splitQueue.Count != 0)
                        {
                            string singleToken = splitQueue.Peek();
                            string concatenatedToken = singleToken + c;
                            // a Double operator is found so replace the operators also
                            if (doubleOperators.Contains(concatenatedToken))
                            {
                                splitQueue.Pop();
                                splitQueue.Push(concatenatedToken);
                                tokenMatched = true;
                            }
                        }
                        if (!tokenMatched)
                            // operators go into the tokens list
                            splitQueue.Push(c + "");

                        // next time when we encounter a non-operator character we need to concatenate it
                        concatenateFlag = false;
                    }
                    else
                    {
                        // Dont need to concatenate
                        if (!concatenateFlag)
                        {
                            // Hence push the previously concatenated token
                            if (token != "")
                                concatenateQueue.Push(token);
                            // this token will be overwritten with the new character since a new token will be started
                            token = "";
                        }
                        concatenateQueue.Push(token + c);
                        concatenateFlag = true;

                        if (c.Equals('"'))
                            insideQuotes = true;
                    }//else
                }//foreach

                // Stack.ToArray returns items in pop order, so tokens come out last-seen first.
                // For "a+b" the tokens are {"b", "a"}, and values must follow that order.
                foreach (string s in concatenateQueue.ToArray())
                {
                    if (s.Trim() == "")
                        continue;
                    // Quoted literals, integers, the command words and duplicates are kept in the
                    // expression but are not returned as tokens.
                    if (s.Trim().StartsWith(String.Format(@"""")) && s.Trim().EndsWith(String.Format(@"""")))
                        continue;
                    int v;
                    if (int.TryParse(s.Trim(), out v))
                        continue;
                    if (commands.Contains(s.Trim()))
                        continue;
                    if (tokensList.Contains(s.Trim()))
                        continue;

                    tokensList.Add(s.Trim());
                }
                // The pattern and group name set next replace the constructor's settings so that
                // substitution matches the Field() wrappers. Only tokens made of word characters,
                // whitespace, '.' and '%' are matched back by that pattern.
                tokens = tokensList.ToArray();
                // Now the expression has to be modified to get values and evaluate it
                RegularExpression = @"Field\((?<token>[\w\s.%]*)\)";
                TokenName = "token";
                // The tokens are wrapped in one pass, the longest first, and only where one stands whole
                // outside quotes, so no token is wrapped inside another token, a string or a Field().
                List<string> longestFirst = new List<string>(tokensList);
                // Longest first, so the regex alternation prefers "ab" over its prefix "a".
                longestFirst.Sort(delegate(string a, string b) { return b.Length - a.Length; });
                // Quoted strings match first and are returned unchanged. With no tokens the
                // expression is left as given.
                if (longestFirst.Count > 0)
                    tokenizedExpression = Regex.Replace(tokenizedExpression, "\"[^\"]*\"|(?<![\\w.%])(?:" + string.Join("|", longestFirst.ConvertAll(Regex.Escape).ToArray()) + ")(?![\\w.%])",
                        delegate(Match m) { return m.Value.StartsWith("\"") ? m.Value : string.Format("Field({0})", m.Value); });
                return true;
            }
            catch (Exception ex)
            {
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(ex);
                return false;
            }
        }

        string tokenizedExpression;

        /// <summary>
        /// This method uses the expression created by tokenizing the orginal expression. This method
        /// actually replaces the tokens with their values and returns the results after evaluation
        /// </summary>
        /// <param name="tokenValues"></param>
        /// <returns></returns>
        public object EvaluateTokenizedExpression(string[] tokenValues)
        {
            try
            {
                if (tokenizedExpression == null)
                {
                    Trace.WriteLineIf(traceSwitch.TraceError, "Tokenized expression not found", "ERROR");
                    return null;
                }
                // tokenValues must have the same length and order as the tokens last returned;
                // otherwise the length check throws and null is returned.
                return EvaluateExpressionWithSubstitution(tokensList.ToArray(), tokenValues, tokenizedExpression);
            }
            catch (Exception ex)
            {
                Agilent.MVC.TransAxle.Instrumentation.ExceptionHandling.ExceptionHandler.Publish(ex);
                return null;
            }
        }


        /// <summary>
        /// Compares two objects after casting it to the type of 1st if required using the commparison type specified
        /// </summary>
        /// <param name="paramObject1"></param>
        /// <param name="paramObject2"></param>
        /// <param name="comparisonType"></param>
        /// <returns></returns>
        public bool CompareObjects(object paramObject1, object paramObject2, Comparison comparisonType)
        {
            // Objects of different runtime types give false for every comparison, NotEqual
            // included. A null argument throws here.
            if (paramObject1.GetType() != paramObject2.GetType())
                return false;
            // Comparer.Default needs IComparable values and compares strings using the current
            // culture.
            int res = Comparer.Default.Compare(paramObject1, paramObject2);
            switch (comparisonType)
            {
                case Comparison.Equals:
                    if (res == 0)
                        return true;
                    break;
                case Comparison.GreaterThen:
                    if (res > 0)
                        return true;
                    break;
                case Comparison.GreaterThenEqual:
                    if (res >= 0)
                        return true;
                    break;
                case Comparison.LessThen:
                    if (res < 0)
                        return true;
                    break;
                case Comparison.LessThenEqual:
                    if (res <= 0)
                        return true;
                    break;
                case Comparison.NotEqual:
                    if (res != 0)
                        return true;
                    break;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// unloads the cache app domain clearing all the cache expressions
        /// </summary>
        public static void ClearBuffer()
        {
            // The next EvaluateExpression call creates a fresh domain and compiles again.
            if (cacheAppDomain != null)
            {
                AppDomain.Unload(cacheAppDomain);
                cacheAppDomain = null;
            }
        }

        #endregion

        /// <summary>
        /// Switch named "Helper", which ParseCSV also uses, so one config entry controls tracing in
        /// both.
        /// </summary>
        static TraceSwitch traceSwitch = new TraceSwitch("Helper", "Switch for Helper Trace");
    }
    /// <summary>
    /// Returns the value of a token found in an expression (see ExpressionEvaluator.GetToken).
    /// </summary>
    public delegate string GetTokenDelegate(string tokenName);

    /// <summary>
    /// The kinds of comparison ExpressionEvaluator.CompareObjects makes.
    /// </summary>
    public enum Comparison
    {
        Equals,
        GreaterThen,
        GreaterThenEqual,
        LessThen,
        LessThenEqual,
        NotEqual
    }

    /// <summary>
    /// A compiled expression in the cache app domain: the expression and the assembly that evaluates it.
    /// </summary>
    internal struct BufferEntry
    {
        public string expression;
        public string assemblyName;
    }
}
