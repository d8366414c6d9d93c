using System;
using System.Text;
using System.Collections;


namespace AxaptaObjectWrapper
{
	/// <summary>
	/// A XppClass MethodDeclaration
	/// </summary>
	public class AxMethodDeclaration : IDisposable
    {
		/// <summary>
		/// Set by the first Dispose call with either argument, so references are released at most
		/// once.
		/// </summary>
		private bool m_fIsDisposed = false;
        /// <summary>
        /// Stays -1 for a class declaration; a method declaration keeps the index its creator
        /// passed in.
        /// </summary>
        private int m_iIndex = -1;
        /// <summary>
        /// Only the class-declaration constructor fills this and the superclass name; from
        /// CreateFromDeclaration the superclass is empty when the text has no extends clause.
        /// </summary>
        private string m_strXppClassName;
		private string m_strXppSuperClass;
		private Visibility m_tVisibility = Visibility.Unspecified;
		private MethodType m_tMethodType = MethodType.Unspecified;
		/// <summary>
		/// Null, not an empty array, when the parser found no abstract, edit, final or display
		/// keyword; repeated keywords are kept in the order they were read.
		/// </summary>
		private Modifier[] m_arclsModifiers;
		/// <summary>
		/// Both when the text named client and server one after the other in either order.
		/// </summary>
		private RunOn m_tRunOn = RunOn.Unspecified;
		/// <summary>
		/// Neither constructor nor the parser sets this; only the Inheritance setter changes it
		/// from Unspecified.
		/// </summary>
		private Inheritance m_tInheritance = Inheritance.Unspecified;
		/// <summary>
		/// Return type and method name packed into one XppParam; null for a class declaration.
		/// </summary>
		private XppParam m_clsMethod = null;
		/// <summary>
		/// Null, not an empty array, when the parsed method takes no parameters.
		/// </summary>
		private XppParam[] m_arParameters = null;

		private AxMethodDeclaration()
		{
			
		}

		/// <summary>
		/// Create instance from an existing method
		/// </summary>
		/// <param name="tVisibility"></param>
		/// <param name="tMethodType"></param>
		/// <param name="arclsModifiers"></param>
		/// <param name="tRunOn"></param>
		/// <param name="clsMethod"></param>
		/// <param name="arclsParams"></param>
		/// <param name="iIndex"></param>
		public AxMethodDeclaration(Visibility tVisibility, MethodType tMethodType, Modifier[] arclsModifiers, RunOn tRunOn, XppParam clsMethod,
			XppParam[] arParameters, int iIndex)
		{
			// The arrays are stored by reference, so the caller and this object share the same
			// array instances.
			m_tVisibility = tVisibility;
			m_tMethodType = tMethodType;
			m_arclsModifiers = arclsModifiers;
			m_tRunOn = tRunOn;
			m_clsMethod = clsMethod;
			m_arParameters = arParameters;
            m_iIndex = iIndex;
		}


		/// <summary>
		/// Create instance from an existing class declaration
		/// </summary>
		/// <param name="tVisibility"></param>
		/// <param name="tMethodType"></param>
		/// <param name="arclsModifiers"></param>
		/// <param name="tRunOn"></param>
		/// <param name="clsMethod"></param>
		/// <param name="arclsParams"></param>
		/// <param name="iIndex"></param>
		public AxMethodDeclaration(Visibility tVisibility, MethodType tMethodType, Modifier[] arclsModifiers, RunOn tRunOn, string strClassName, string strSuperClass)
		{
			m_tVisibility = tVisibility;
			m_tMethodType = tMethodType;
			m_arclsModifiers = arclsModifiers;
			m_tRunOn = tRunOn;
			m_strXppClassName = strClassName;
			m_strXppSuperClass = strSuperClass;
            // -1 is what Index reports for every declaration built through this constructor.
            m_iIndex = -1;
		}

		~AxMethodDeclaration()
		{
			// Passing false only sets the disposed flag; references are cleared only through the
			// public Dispose.
			Dispose(false);
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool fDisposing)
		{
			if(!m_fIsDisposed)
			{
				if(fDisposing)
				{
					// Dispose Managed members here
					m_strXppClassName = null;
					// Afterwards the name, modifier and descriptor properties return null, while
					// the enum-valued properties stay readable.
					m_strXppSuperClass = null;
					m_arclsModifiers = null;
					m_clsMethod = null;
					m_arParameters = null;
				}
			}

			m_fIsDisposed = true;
		}

		#endregion

		/// <summary>
		/// State machine enum for method parsing
		/// </summary>
		private enum ParserState
		{
			Unspecified,
			Modifiers,
			ClassName,
			ClassExtends,
			ClassSuperClass,
			MethodName,
			MethodBeginParams,
			MethodParamType,
			MethodParamName,
			MoreParams,
            /// <summary>
            /// In this state GetNextToken returns the whole default expression as one token, which
            /// is then dropped.
            /// </summary>
            MethodParamDefValue,
            /// <summary>
            /// Entered when '(' follows a parameter; only an immediate ')' returns to MoreParams,
            /// anything else is an error.
            /// </summary>
            MethodParamDefValueCall,
			Finished,
			Error
		}

		/// <summary>
		/// User callable parser that can convert a string declaration into a AxMethodDeclaration class
		/// </summary>
		/// <param name="strDeclarationString"></param>
		/// <returns></returns>
		public static AxMethodDeclaration CreateFromDeclaration(string strDeclarationString, int iIndex)
		{
			
			// Position just past the last token; it is passed by value as the next start and by
			// ref to receive the new end.
			int iFinishIndex = 0;
			string strToken;
			string strMethodName = "";
			string strParamName = "";
			string strParamType = "";
            string strClassName = "";
            string strSuperClass = "";
			ParserState tParserState = ParserState.Modifiers;
			// Read only by the failure log, to show which state met the bad token.
			ParserState tStateBeforeError = ParserState.Unspecified;
            AxMethodDeclaration objMethDecl = null;
   			Visibility tVisibility = Visibility.Unspecified;
			MethodType tMethodType = MethodType.Unspecified;
			// Keywords collect here as boxed Modifier values and become a typed array only after a
			// successful parse.
			ArrayList arclsModifiers = new ArrayList();
			Modifier[] arclsETModifiers = null;
			RunOn tRunOn = RunOn.Unspecified;
			XppParam clsMethod = null;
			XppParam clsParam = null;
			ArrayList arclsParams = new ArrayList();
			XppParam[] arclsETParams = null;
   
			
			do
			{
				// The state is passed in so the tokenizer reads a whole default value in
				// MethodParamDefValue; an empty token means the text is used up and stops the loop
				// after this pass.
				strToken = GetNextToken(strDeclarationString, tParserState, iFinishIndex, ref iFinishIndex);
				switch(tParserState)
				{
					case ParserState.Modifiers:
						// Inside a do-while, continue jumps to the loop condition, so the state
						// stays Modifiers. Example: 'public static client server void foo()'
						// consumes four keywords here before 'void' falls through.
						if (MatchMethodVisibility(strToken, ref tVisibility))
						{
							continue;
						}
						if (MatchMethodType(strToken, ref tMethodType))
						{
							continue;
						}
						if (MatchMethodModifier(strToken, ref arclsModifiers))
						{
							continue;
						}
						if (MatchMethodRunOn(strToken, ref tRunOn))
						{
							continue;
						}
						// The first non-keyword token decides the kind: 'class' switches to class
						// parsing and overrides an earlier static, anything else is taken as the
						// return type.
						if (strToken.ToUpper() == "CLASS")
						{
							tMethodType = MethodType.ClassDecl;
							tParserState = ParserState.ClassName;
						}
						else
						{
							// strParamType holds the return type only until '(' builds the method
							// descriptor from it.
							strParamType = strToken;
							tParserState = ParserState.MethodName;
						}
						break;
					case ParserState.MethodName:
						strMethodName = strToken;
						tParserState = ParserState.MethodBeginParams;
						break;
					case ParserState.MethodBeginParams:
						if (strToken == "(")
						{
							// The descriptor gets the return type and name with an unknown type
							// and out direction; parameters below use in direction.
							clsMethod = new XppParam(strMethodName, strParamType, Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel.Types.Unknown, 0, ParamType.Unresolved, ParamDirection.OutParam, false);
							tParserState = ParserState.MethodParamType;
						}
						else
						{
                            tStateBeforeError = tParserState;
							tParserState = ParserState.Error;
						}
						break;
					case ParserState.MethodParamType:
						// A ')' here closes an empty list, and also finishes after a trailing
						// comma as in 'foo(int a,)'.
						if (strToken != ")")
						{
							strParamType = strToken;
							tParserState = ParserState.MethodParamName;
						}
						else
						{
							tParserState = ParserState.Finished;
						}
						break;
					case ParserState.MethodParamName:
						strParamName = strToken;
						tParserState = ParserState.MoreParams;
						// Each parameter is recorded as soon as its name is read, before any
						// default value.
						clsParam = new XppParam(strParamName, strParamType, Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel.Types.Unknown, 0, ParamType.Unresolved, ParamDirection.InParam, false);
						arclsParams.Add(clsParam);
						break;
					case ParserState.MoreParams:
						// The empty token at the end of unterminated text also lands in the error
						// branch; for example 'void foo(int a' ends in Error with MoreParams as
						// the state before it.
						if (strToken == ",")
						{
							tParserState = ParserState.MethodParamType;
						}
						else if (strToken == ")")
						{
							tParserState = ParserState.Finished;
						}
                        else if (strToken == "=")
                        {
                            tParserState = ParserState.MethodParamDefValue;
                        }
                        else if (strToken == "(" && clsParam != null)
                        {
                            tParserState = ParserState.MethodParamDefValueCall;
                        }
						else
						{
							tStateBeforeError = tParserState;								
							tParserState = ParserState.Error;
						}
						break;
                    case ParserState.MethodParamDefValue:
                        // The default expression in strToken is not stored; the parameter stays as
                        // created.
                        if (clsParam != null)
                        {
                            tParserState = ParserState.MoreParams;
                        }
                        else
                        {
							tStateBeforeError = tParserState;
							tParserState = ParserState.Error;						
                        }
                        break;
                    case ParserState.MethodParamDefValueCall:
                        if (strToken == ")" && clsParam != null)
                        {
                            tParserState = ParserState.MoreParams;
                        }
                        else
                        {
							tStateBeforeError = tParserState;							
							tParserState = ParserState.Error;						
                        }
                        break;
					case ParserState.ClassName:
						strClassName = strToken;
						tParserState = ParserState.ClassExtends;
						break;
					case ParserState.ClassExtends:
						// Any other token, including the empty one after 'class Foo', finishes
						// without a superclass.
						if (strToken.ToUpper() == "EXTENDS")
						{
							tParserState = ParserState.ClassSuperClass;
						}
						else
						{
							tParserState = ParserState.Finished;
						}
						break;
					case ParserState.ClassSuperClass:
						strSuperClass = strToken;
						tParserState = ParserState.Finished;
						break;
					case ParserState.Finished:
						break;
				}

			}while(((strToken != "") && (tParserState != ParserState.Finished) && (tParserState != ParserState.Error)));

			// Text that ends early or hits an error is logged with its state, prior state,
			// position and last token, and objMethDecl stays null.
			if(tParserState != ParserState.Finished)
			{
				System.Diagnostics.Debugger.Log(0, "MethodParseError", 
					string.Format("Method parser did not transition to finished state, \n\tMethod decl: {0}\n\tState was: {1}\n\tState before error: {2}Finished Index: {3}\n\tLast Token was: {4}", strDeclarationString, tParserState.ToString(), tStateBeforeError.ToString(), iFinishIndex, strToken));
			}
			else
			{
				// Defaults apply only after success: no visibility keyword means public, and
				// neither static nor class means a member method.
				if (tVisibility == Visibility.Unspecified)
				{
					tVisibility = Visibility.Public;
				}
				if (tMethodType == MethodType.Unspecified)
				{
					tMethodType = MethodType.Member;
				}
				
				if (arclsModifiers.Count > 0)
				{
					// ToArray(Type) needs the element type to build a typed array; the type is
					// looked up by its full name.
					Type tModType = Type.GetType("AxaptaObjectWrapper.Modifier");
					arclsETModifiers = (Modifier[]) arclsModifiers.ToArray(tModType);
				}


				if (arclsParams.Count > 0)
				{
					Type tXppParamType = Type.GetType("AxaptaObjectWrapper.XppParam");
					arclsETParams = (XppParam[]) arclsParams.ToArray(tXppParamType);
				}

				// The class constructor receives no method descriptor, parameters or index, so
				// MethodDescriptor is null and Index is -1.
				if (tMethodType == MethodType.ClassDecl)
				{
					objMethDecl = new AxMethodDeclaration(tVisibility, tMethodType, arclsETModifiers, tRunOn, strClassName, strSuperClass);
				}
				else
				{
					objMethDecl = new AxMethodDeclaration(tVisibility, tMethodType, arclsETModifiers, tRunOn, clsMethod, arclsETParams, iIndex);
				}    
			}
            return objMethDecl;
		}

        public int Index
        {
            get { return m_iIndex; }
        }

		public string XppClassName
		{
			get { return m_strXppClassName; }
		}

		public string XppSuperClass
		{
			get { return m_strXppSuperClass; }
		}

		public bool IsClassDecl
		{
			get { return m_tMethodType == MethodType.ClassDecl; }
		}

		public Visibility Visibility
		{
			get { return m_tVisibility; }
		}

		public MethodType MethodType
		{
			get { return m_tMethodType; }
		}

		public Modifier[] Modifiers
		{
			get { return m_arclsModifiers; }
		}

		public RunOn RunOn
		{
			get { return m_tRunOn; }
		}

		public XppParam MethodDescriptor
		{
			get { return m_clsMethod; }
		}

		public XppParam[] ParameterDescriptors
		{
			get { return m_arParameters; }
		}

		/// <summary>
		/// Writable so a caller can record inheritance after parsing; nothing in this type reads
		/// it.
		/// </summary>
		public Inheritance Inheritance
		{
			get { return m_tInheritance; }

			set { m_tInheritance = value; }
		}

		/// <summary>
		/// Fetches the next token from the passed string, starting at the specified chartacter and sets the ref var for the ending position
		/// </summary>
		/// <param name="strDeclarationString"></param>
		/// <param name="tParserState"></param>
		/// <param name="iStartIndex"></param>
		/// <param name="iFinishIndex"></param>
		/// <returns></returns>
		private static string GetNextToken(string strDeclarationString, ParserState tParserState, int iStartIndex, ref int iFinishIndex)
		{
			// The token rule depends on the state and the first character left: a whole default
			// value, a single special character, or a word.
			int iLength = strDeclarationString.Length;
			int iStringIndex = iStartIndex;
            string strRetVal = "";

			// Blanks and comments are skipped first; if nothing else remains, no branch below
			// runs, iFinishIndex stays unchanged and the empty string comes back.
			CheckAndConsumeWhiteSpace(strDeclarationString, iStartIndex, out iStartIndex);

			iStringIndex = iStartIndex;

			if (tParserState == ParserState.MethodParamDefValue)
			{
                // A default value runs to the first ',' or ')' at parenthesis depth zero, so calls
                // inside it stay in one token. Example: in 'f(1, 2))' the token is 'f(1, 2)' and
                // the last ')' is left for the next call. Trailing blanks before the delimiter
                // stay in the token.
                int iParenthesis = 0;
                
                iStartIndex = iStringIndex;
                while(
                    iStringIndex < iLength &&
                    (iParenthesis != 0 || strDeclarationString[iStringIndex] != ',') &&
                    (iParenthesis != 0 || strDeclarationString[iStringIndex] != ')'))
                {
                    if (strDeclarationString[iStringIndex] == '(')
                    {
                        iParenthesis++;
                    }
                    else if (strDeclarationString[iStringIndex] == ')')
                    {
                        iParenthesis--;
                    }
                    iStringIndex++;
                }
                strRetVal = strDeclarationString.Substring(iStartIndex, iStringIndex - iStartIndex);
                iFinishIndex = iStringIndex;
			}
            else if (iStringIndex < iLength &&
                (strDeclarationString[iStringIndex] == '(' ||
                 strDeclarationString[iStringIndex] == ')' ||
                 strDeclarationString[iStringIndex] == ',' ||
                 strDeclarationString[iStringIndex] == '='))
            {
                // If the char is a special case, assume that it's the only member of the token
                iStartIndex = iStringIndex;
                // '(', ')', ',' and '=' are always one-character tokens, even when attached to a
                // word as in 'foo(int'.
                strRetVal = strDeclarationString.Substring(iStartIndex, 1);
                iFinishIndex = iStringIndex + 1;
            }
            else if (iStringIndex < iLength)
            {
                // Loop until whitespace, parenthesis, comma or end of string
                int iDiscard;
                iStartIndex = iStringIndex;
                while(
                    iStringIndex < iLength &&
                    !CheckAndConsumeWhiteSpace(strDeclarationString, iStringIndex, out iDiscard) &&
                    strDeclarationString[iStringIndex] != '(' &&
                    strDeclarationString[iStringIndex] != ')' &&
                    strDeclarationString[iStringIndex] != ',' &&
                    strDeclarationString[iStringIndex] != '=')
                {
                    iStringIndex++;
                }
                strRetVal = strDeclarationString.Substring(iStartIndex, iStringIndex - iStartIndex);
                iFinishIndex = iStringIndex;
            }

			return strRetVal;
		}

		/// <summary>
		/// Ignores whitespace and comments. Returns true if any occured
		/// </summary>
		/// <param name="strDeclarationString"></param>
		/// <param name="iStartIndex"></param>
		/// <param name="iFinishIndex"></param>
		/// <returns></returns>
		static private bool CheckAndConsumeWhiteSpace(string strDeclarationString, int iStartIndex, out int iFinishIndex)
		{
			int iStringIndex = iStartIndex;
			int iStringLength = strDeclarationString.Length;
			// Starts true so the loop runs once. Each pass skips blanks and then at most one
			// comment, and the loop repeats while a comment was found, so blanks and comments may
			// alternate.
			bool fFoundComment = true;

			while (fFoundComment)
			{
				while(iStringIndex < iStringLength && char.IsWhiteSpace(strDeclarationString[iStringIndex]))
				{
					iStringIndex++;
				}

				fFoundComment = false;

				// Two characters must remain before a comment opener can be tested, so a lone '/'
				// is left as text.
				if (iStringIndex < iStringLength && iStringIndex+1 < iStringLength)
				{
					if(strDeclarationString[iStringIndex] == '/' && strDeclarationString[iStringIndex+1] == '/')
					{
						fFoundComment = true;
						iStringIndex += 2;
						if (iStringIndex < iStringLength)
						{
							// Example: in '  // c\n  int' the blanks end at 2, the opener moves to
							// 4, the newline is 2 further, so the index becomes 7, and the next
							// pass skips to 'int' at 9.
							int iCommentEnd = strDeclarationString.Substring(iStringIndex).IndexOf('\n');
							if (iCommentEnd != -1)
							{
								iStringIndex += iCommentEnd + 1;
							}
							else
							{
								iStringIndex = iStringLength;
							}
						}
					}
					else if (strDeclarationString[iStringIndex] == '/' && strDeclarationString[iStringIndex+1] == '*')
					{
						fFoundComment = true;
						iStringIndex += 2;
						if (iStringIndex < iStringLength)
						{
							int iCommentEnd = strDeclarationString.Substring(iStringIndex).IndexOf("*/");
							if (iCommentEnd != -1)
							{
								iStringIndex += iCommentEnd + "*/".Length;
							}
							else
							{
								// An unterminated comment of either kind consumes the rest of the
								// text.
								iStringIndex = iStringLength;
							}
						}
					}
				}
			}

			iFinishIndex = iStringIndex;

			// True only when the index moved, which is how GetNextToken's word loop detects a
			// separator.
			return iFinishIndex != iStartIndex;
		}

		/// <summary>
		/// Compares passed token to known valid types
		/// </summary>
		/// <param name="strToken"></param>
		/// <param name="tMethodType"></param>
		/// <returns></returns>
		private static bool MatchMethodVisibility(string strToken, ref Visibility tVisibility)
		{
			bool fRetVal = false;

			// Keywords compare case-insensitively through ToUpper; a later visibility keyword
			// overwrites an earlier one.
			string strCompare = (strToken.ToUpper());
			if (strCompare == "PUBLIC")
			{
				fRetVal = true;
				tVisibility = Visibility.Public;
			}
			else if (strCompare == "PROTECTED")
			{
				fRetVal = true;
				tVisibility = Visibility.Protected;
			}
			else if (strCompare == "PRIVATE")
			{
				fRetVal = true;
				tVisibility = Visibility.Private;
			}
			return fRetVal;
		}

		/// <summary>
		/// Compares passed token to known valid types
		/// </summary>
		/// <param name="strToken"></param>
		/// <param name="tMethodType"></param>
		/// <returns></returns>
		private static bool MatchMethodType(string strToken, ref MethodType tMethodType)
		{
			bool fRetVal = false;

			string strCompare = (strToken.ToUpper());
			// Only 'static' is matched here; member and class types are set by
			// CreateFromDeclaration.
			if (strCompare == "STATIC")
			{
				fRetVal = true;
				tMethodType = MethodType.Static;
			}

			return fRetVal;
		}

		/// <summary>
		/// Compares passed token to known valid types
		/// </summary>
		/// <param name="strToken"></param>
		/// <param name="arclsModifiers"></param>
		/// <returns></returns>
		private static bool MatchMethodModifier(string strToken, ref ArrayList alclsModifiers)
		{
			bool fRetVal = false;

			string strCompare = (strToken.ToUpper());
			Modifier tModifier = Modifier.Unspecified;
			if (strCompare == "ABSTRACT")
			{
				fRetVal = true;
				tModifier = Modifier.Abstract;
			}
			else if (strCompare == "EDIT")
			{
				fRetVal = true;
				tModifier = Modifier.Edit;
			}
			else if (strCompare == "FINAL")
			{
				fRetVal = true;
				tModifier = Modifier.Final;
			}
			else if (strCompare == "DISPLAY")
			{
				fRetVal = true;
				tModifier = Modifier.Display;
			}

			// The add happens only after a match, so Modifier.Unspecified never enters the list.
			if (fRetVal)
			{
				alclsModifiers.Add(tModifier);
			}

			return fRetVal;
		}

		/// <summary>
		/// Compares passed token to known valid types
		/// </summary>
		/// <param name="strToken"></param>
		/// <param name="arclsModifiers"></param>
		/// <returns></returns>
		private static bool MatchMethodRunOn(string strToken, ref RunOn tRunOn)
		{
			bool fRetVal = false;

			string strCompare = (strToken.ToUpper());
			if (strCompare == "CLIENT")
			{
				fRetVal = true;
				// 'client' after 'server', or the reverse, gives Both; 'client client' stays
				// Client.
				if (tRunOn == RunOn.Server)
				{
					tRunOn = RunOn.Both;
				}
				else
				{
					tRunOn = RunOn.Client;
				}
			}
			else if (strCompare == "SERVER")
			{
				fRetVal = true;
				if (tRunOn == RunOn.Client)
				{
					tRunOn = RunOn.Both;
				}
				else
				{
					tRunOn = RunOn.Server;
				}
			}

			return fRetVal;
		}

        public override string ToString()
        {
            // m_clsMethod is set only by the method constructor; a class declaration gives its
            // class name, and a disposed declaration an empty string.
            return (m_clsMethod != null) ? m_clsMethod.Name : (m_strXppClassName ?? "");
        }

        /// <summary>
        /// Rebuilds text from the stored parts. Example: Public, Static, RunOn Both, return 'void',
        /// name 'foo', parameters int a and str b give 'public static client server void foo(int a,
        /// str b)'. A member method adds no type keyword, and default values never appear because
        /// the parser drops them.
        /// </summary>
        public string GetMethodDeclarationString()
        {
            int iCnt;
            int iTotal;

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("{0} ", m_tVisibility.ToString().ToLower());
            if (m_tMethodType == MethodType.Static)
            {
                builder.AppendFormat("{0} ", m_tMethodType.ToString().ToLower());
            }
            switch (m_tRunOn)
            {
                case RunOn.Client:
                    builder.AppendFormat("{0} ", m_tRunOn.ToString().ToLower());
                    break;
                case RunOn.Server:
                    builder.AppendFormat("{0} ", m_tRunOn.ToString().ToLower());
                    break;
                case RunOn.Both:
                    builder.AppendFormat("{0} {1} ",
                        RunOn.Client.ToString().ToLower(), RunOn.Server.ToString().ToLower());
                    break;
            }
            // This needs a method descriptor, which a class declaration does not have.
            builder.AppendFormat("{0} {1}(",
                m_clsMethod.ParamTypeName, m_clsMethod.Name);
            XppParam param;
            // A null parameter array counts as zero parameters, giving '()'.
            if (m_arParameters != null)
            {
                iTotal = m_arParameters.Length;
            }
            else
            {
                iTotal = 0;
            }
            for (iCnt = 0; iCnt < iTotal; iCnt++)
            {
                param = m_arParameters[iCnt];
                // A VariableArgs parameter prints as '...' without type or name.
                if (param.ParamType != ParamType.VariableArgs)
                {
                    builder.AppendFormat(
                        "{0} {1}",
                        param.ParamTypeName, param.Name);
                }
                else
                {
                    builder.Append("...");
                }
                // The separator follows every parameter except the last.
                if (iCnt < (iTotal - 1))
                {
                    builder.Append(", ");
                }
            }
            builder.Append(')');
            return builder.ToString();
        }
	}
}
