using System;
using System.Windows.Forms;

namespace AxaptaObjectWrapper
{
    /// <summary>
    /// Kinds of tree view node. Only Class, Table and Enum are mapped by WrappedTypeMapper. The
    /// list kinds and Job are not recorded in the registry.
    /// </summary>
    public enum tvNodeType
    {
        /// <summary>
        /// Zero is Unspecified, so a default-initialised field never reads as a real kind.
        /// </summary>
        Unspecified = 0,
        AOT = 1, DataDict = 2, TableList = 3, ClassList = 4, JobList = 5,
        EnumList = 6, MapList = 7, Table = 8, Class = 9, Job = 10, Enum = 11
    }

    public enum Visibility
    {
        /// <summary>
        /// Unspecified at zero marks a value not yet set, unlike ParamDirection and ParamType,
        /// whose zero members are real values.
        /// </summary>
        Unspecified = 0,
	    /// \brief Constant defining public accessability.
	    Public = 1,
	    /// \brief Constant defining deprecated protected accessability (same as private).
	    Protected = 2,
	    /// \brief Constant defining private accessability.
	    Private = 3
    }

    public enum RunOn
    {
        Unspecified = 0,
	    /// \brief Constant defining "on the client" property.
	    Client = 1,
	    /// \brief Constant defining "on the server" property.
	    Server = 2,
	    /// \brief Constant defining "on the client and server" property.
	    Both = 3 
    }

    public enum Modifier
    {
        Unspecified = 0,
	    /// \brief Constant defining an abstract method or class.
	    Abstract = 1,
	    /// \brief Constant defining an edit method or class.
	    Edit = 2,
	    /// \brief Constant defining a final method or class.
	    Final = 3,
	    /// \brief Adding 'display' modifier to method
	    Display = 4 
    }  

    /// <summary>
    /// There is no Unspecified member here, so a default value reads as InParam.
    /// </summary>
    public enum ParamDirection
    {
	    /// \brief Constant defining a method input parameter.
	    InParam = 0,
	    /// \brief Constant defining a method output parameter.
	    OutParam = 1,
	    /// \brief Constant defining a property parameter.
	    FieldParam = 2 
    }

    /// <summary>
    /// A default value reads as Unresolved. The three wrapper kinds match the three sections the
    /// registry keeps.
    /// </summary>
    public enum ParamType
    {
	    /// \brief Constant defining an unresolved parameter type.
	    Unresolved = 0,
	    /// \brief Constant defining a simple parameter type.
	    Simple = 1,
	    /// \brief Constant defining a parameter of variable object type.
	    VariableArgs = 2,
	    /// \brief Constant defining a class wrapper parameter type.
	    ClassWrapper = 3,
	    /// \brief Constant defining a table wrapper parameter type.
	    TableWrapper = 4,
	    /// \brief Constant defining an enum wrapper parameter type.
	    EnumWrapper = 5,
	    /// \brief Constant defining a container wrapper parameter type.
	    ContainerWrapper = 6 
    }

    public enum Inheritance
    {
        /// <summary>
        /// The trailing comma after the last member is allowed in C# and adds no member.
        /// </summary>
        Unspecified = 0,
        /// \brief The default use of base method, in cases where overrides are not allowed (eg. new, or getLast, new, save)
        BaseMethod = 1,
        /// \brief Support for Overrides
        Override = 2,
        /// \brief For C# components of Ax core, you can use default behavior, or hardoced new base method (not virtual)?
        NewBaseMethod = 3,
        /// \brief Super non virtual for C# stuff?
        NewNonVirtual = 4,
    }

    public enum MethodType
    {
        Unspecified = 0,
        /// \brief Constant defining a static method.
        Static = 1,
        /// \brief Constant defining a object instance method.
        Member = 2,
        /// \brief Constant defining a class declaration method.
        ClassDecl = 3 
    }

    /// <summary>
    /// Only one member exists, so the default value selects it.
    /// </summary>
    public enum BusinessConnector 
    {
        Ax4_0_DotNet = 0 
    }

    /// <summary>
    /// These numeric values line up with BusinessConnector, so zero means the same connector in
    /// both enums.
    /// </summary>
    public enum WizConnMethod 
    {
        /// \brief Constant defining connect method used when the BC client is run under
        ///			the domain account of the Ax server.  In this case impersonation, is disabled.
        Ax4_0_DotNet = 0,
        /// \brief Constant defining the connect method used when the client is running 
        ///			on domain account where the domain account has been granted a loginas 
        ///			on the ax server domain.  In this case impersonation is disabled and the 
        ///			ax session uses the loginas model.
        Ax4_0_DotNet_LogonAs = 1 
    }

    /// <summary>
    /// Internal because it is only used inside this assembly. The values order the stages of a
    /// progress report from start to completion.
    /// </summary>
    internal enum ProgressType
    {
	    /// \brief Constant defining the InitialProgressCount
	    InitialProgressCount = 0,
	    /// \brief Constant defining the UpdateProgressCount
	    UpdateProgressCount = 1,
	    /// \brief Constant defining the ProgressCompleted
	    ProgressCompleted = 2 
    }
}
