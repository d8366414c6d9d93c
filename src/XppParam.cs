/*
 * Holds the description of one parameter (name, declared type name, type enum and id, wrapper
 * kind, direction, optionality) and derives text from it: cast expressions and a result name.
 * Derived properties are computed on each read, so changing Name or ParamTypeName through their
 * setters changes them too.
 */
namespace AxaptaObjectWrapper
{
    public class XppParam
    {
        private const string m_strAxaptaObject = "AxaptaObject";
        private const string m_strAxaptaRecord = "AxaptaRecord";
        private const string m_strResult = "Result";
        
        private string m_strParamName;
        private string m_strTypeName;
        /// <summary>
        /// Type enum and id are stored as passed and are read-only after construction.
        /// </summary>
        private Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel.Types m_tType;
        private int m_iTypeId;
        private ParamType m_tParamType;
        private ParamDirection m_tParamDirection;
        private bool m_fParamOptional;        
        
        public XppParam(string strParameterName, 
                        string strTypeName, 
                        Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel.Types tType, 
                        int iTypeId,
                        ParamType tParamType,
                        ParamDirection tParamDirection,
                        bool fParamOptional
                        )
        {
            m_strParamName = strParameterName;
            m_strTypeName = strTypeName;
            m_tType = tType;
            m_iTypeId = iTypeId;
            m_tParamType = tParamType;
            m_tParamDirection = tParamDirection;
            m_fParamOptional = fParamOptional;
        }
        
        public string Name
        {
            get { return m_strParamName; }
            set { m_strParamName = value; }
        }

        public string ParamTypeName
        {
            get { return m_strTypeName; }
            set { m_strTypeName = value; }
        }        
        
        /// <summary>
        /// Wraps the declared type name in parentheses, so "Foo" yields "(Foo)". The name is used
        /// even for wrapper parameters, unlike BaseTypeCast.
        /// </summary>
        public string TypeCast
        {
            get
            {
                return "(" + m_strTypeName + ")";
            }
        }
        
        /// <summary>
        /// Class wrappers map to "AxaptaObject" and table wrappers to "AxaptaRecord". Any other
        /// ParamType falls back to the declared type name.
        /// </summary>
        public string BaseType
        {
            get
            {
                string strBaseType;
            
                if (m_tParamType == ParamType.ClassWrapper)
                    strBaseType = m_strAxaptaObject;
                else if (m_tParamType == ParamType.TableWrapper)
                    strBaseType = m_strAxaptaRecord;
                else
                    strBaseType = m_strTypeName;

                return strBaseType;
            }
        }

        /// <summary>
        /// Same parentheses as TypeCast, but around BaseType, so a table wrapper yields
        /// "(AxaptaRecord)".
        /// </summary>
        public string BaseTypeCast
        {
            get
            {
                string strBaseType = "(" + BaseType + ")";
                return strBaseType;
            }
        }
        
        /// <summary>
        /// Appends the fixed suffix to the parameter name, so a parameter named "cust" yields
        /// "custResult".
        /// </summary>
        public string ObjResult
        {
            get 
            {
                return m_strParamName + m_strResult;
            }
        }
        
        /// <summary>
        /// Wrapper kind and direction have no setters. Only Name, ParamTypeName and ParamOptional
        /// can change after construction.
        /// </summary>
        public ParamType ParamType
        {
            get { return m_tParamType; }
        }
        
        public ParamDirection ParamDirection
        {
            get { return m_tParamDirection; }
        }
    
        public bool ParamOptional
        {
            get { return m_fParamOptional; }
            set { m_fParamOptional = value; }
        }

        public Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel.Types XppType
        {
            get { return m_tType; }
        }

        public int XppTypeId
        {
            get { return m_iTypeId; }
        }
    }
}
