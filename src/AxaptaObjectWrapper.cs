/*
 * Runs a COM-visible Visual Studio wizard that generates C# wrapper code for a selected Axapta
 * object in the first active project, and keeps the connection settings it uses in an XML file.
 * Execute casts the host to DTE2 and loads or creates the connection file through
 * AxaptaConnectionParameters. It then builds AxBlockParameters for the project folder and shows
 * the Form0, Form1 and Form2 dialogs. If they end with OK, it calls GenerateWrapperForObject on
 * the chosen declaration. Each setting is one child element of the document root, with its text in
 * a Value attribute. DictTypeElement and BackgroundWorkerProgress are plain value holders.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Xml;
using AxaptaObjectWrapper;
using EnvDTE;
using EnvDTE80;

using Microsoft.Dynamics.AX.ProgrammingModel.AxaptaObjectModel;

namespace AxaptaObjectWrapper
{
	public class AxaptaConnectionParameters
	{
		/// <summary>
		/// Static, so every instance shares one path, and each constructor call sets it again.
		/// </summary>
		private static String m_strConnectionFileName;

		private const String m_strBaseFileName = "AxaptaConnection.xml";
		private const String m_strDocElementName = "AxaptaConnectionParams";
		private const String m_strConnectorTypeElementName = "BusinessConnector";
		private const String m_strCompanyElementName = "Company";
		private const String m_strLanguageElementName = "Language";
		private const String m_strObjectServerElementName = "ObjectServer";
		private const String m_strConfigurationElementName = "Configuration";
		private const String m_strUserElementName = "User";
		private const String m_strDomainElementName = "Domain";
		private const String m_strPasswordElementName = "Password";
		private const String m_strServerManagerElementName = "ServerManager";
		private const String m_strValueAttr = "Value";

		XmlDocument m_clXMLConnection;

		public AxaptaConnectionParameters()
		{
			String conLocation;

			conLocation = GetType().Assembly.Location;
			// The path is cut after the last backslash, keeping it. For example, C:\Tools\Wrap.dll
			// gives C:\Tools\AxaptaConnection.xml. With no backslash, LastIndexOf gives -1 and
			// only the bare file name is left.
			m_strConnectionFileName = conLocation.Substring(0, conLocation.LastIndexOf('\\') + 1) + m_strBaseFileName;
		}

		public bool IsConnectionFilePresent()
		{
			return File.Exists(m_strConnectionFileName);
		}

		/// <summary>
		/// A missing file, or one that fails to parse, is replaced by a new default file, so old
		/// settings in an unreadable file are overwritten. InitialCreate returns true whenever it
		/// does not throw. The property accessors use the loaded document, so this must run before
		/// any of them.
		/// </summary>
		public bool InitConnectionParams()
		{
			bool retVal;

			if (!IsConnectionFilePresent())
				retVal = InitialCreate();
			else
			{
				retVal = InitialOpen();
				if (!retVal)
					retVal = InitialCreate();
			}
			return retVal;
		}

		/// <summary>
		/// Returns false only when no document has been loaded or created yet, and then nothing is
		/// written.
		/// </summary>
		public bool SaveConnectionParams()
		{
			bool retVal = false;

			if (m_clXMLConnection != null)
			{
				m_clXMLConnection.Save(m_strConnectionFileName);
				retVal = true;
			}
			return retVal;
		}

		public WizConnMethod WizConnectionMethod
		{
			set
			{
				SetStringElementValue(m_strConnectorTypeElementName, ((int)value).ToString());
			}
			get
			{
				// The setting is stored as the integer text of the enum. An empty value reads as
				// 0, and text that is not a number makes Int32.Parse throw FormatException.
				String strNum = GetStringElementValue(m_strConnectorTypeElementName);
				if (String.IsNullOrEmpty(strNum))
					strNum = "0";
				WizConnMethod retVal = (WizConnMethod)Int32.Parse(strNum);
				return retVal;
			}
		}

		public String Company
		{
			set { SetStringElementValue(m_strCompanyElementName, value); }
			get { return GetStringElementValue(m_strCompanyElementName); }
		}

		public String Language
		{
			set { SetStringElementValue(m_strLanguageElementName, value); }
			get { return GetStringElementValue(m_strLanguageElementName); }
		}

		public String ObjectServer
		{
			set { SetStringElementValue(m_strObjectServerElementName, value); }
			get { return GetStringElementValue(m_strObjectServerElementName); }
		}

		public String Configuration
		{
			set { SetStringElementValue(m_strConfigurationElementName, value); }
			get { return GetStringElementValue(m_strConfigurationElementName); }
		}

		public String User
		{
			set { SetStringElementValue(m_strUserElementName, value); }
			get { return GetStringElementValue(m_strUserElementName); }
		}

		public String Domain
		{
			set { SetStringElementValue(m_strDomainElementName, value); }
			get { return GetStringElementValue(m_strDomainElementName); }
		}

		/// <summary>
		/// Kept in the file encrypted for the current Windows user (DPAPI), never in plain text. A
		/// value saved in plain text before is read as it stands.
		/// </summary>
		public String Password
		{
			set
			{
				// The encrypted bytes are Base64 encoded so they can be kept in an XML attribute.
				byte[] arbProtected = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser);
				SetStringElementValue(m_strPasswordElementName, Convert.ToBase64String(arbProtected));
			}
			get
			{
				// Text that is not Base64, or cannot be decrypted for the current user, is
				// returned exactly as stored.
				String retVal = GetStringElementValue(m_strPasswordElementName);
				try
				{
					retVal = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(retVal), null, DataProtectionScope.CurrentUser));
				}
				catch (FormatException)
				{
				}
				catch (CryptographicException)
				{
				}
				return retVal;
			}
		}

		public String ServerManager
		{
			set { SetStringElementValue(m_strServerManagerElementName, value); }
			get { return GetStringElementValue(m_strServerManagerElementName); }
		}

		/// <summary>
		/// Both listed methods, and any other value, map to Ax4_0_DotNet.
		/// </summary>
		public static BusinessConnector MapConnectionMethodToBC(WizConnMethod tWizConnectionMethod)
		{
			BusinessConnector retVal = BusinessConnector.Ax4_0_DotNet;

			switch (tWizConnectionMethod)
			{
				case WizConnMethod.Ax4_0_DotNet:
					retVal = BusinessConnector.Ax4_0_DotNet;
					break;

				case WizConnMethod.Ax4_0_DotNet_LogonAs:
					retVal = BusinessConnector.Ax4_0_DotNet;
					break;
			}
			return retVal;
		}

		bool InitialCreate()
		{
			bool retVal = false;

			m_clXMLConnection = new XmlDocument();
			m_clXMLConnection.CreateXmlDeclaration("1.0", "UTF-8", null);
			XmlNode xmlRoot = m_clXMLConnection.CreateElement(m_strDocElementName);
			m_clXMLConnection.AppendChild(xmlRoot);

			// The connector type defaults to "0", and every other setting starts empty. The
			// document is saved only after all nine elements have been added.
			retVal = AddNode(m_strConnectorTypeElementName, 0.ToString(), xmlRoot);

			if (retVal)
				retVal = AddNode(m_strCompanyElementName, "", xmlRoot);
			if (retVal)
				retVal = AddNode(m_strLanguageElementName, "", xmlRoot);
			if (retVal)
				retVal = AddNode(m_strObjectServerElementName, "", xmlRoot);
			if (retVal)
				retVal = AddNode(m_strConfigurationElementName, "", xmlRoot);
			if (retVal)
				retVal = AddNode(m_strUserElementName, "", xmlRoot);
			if (retVal)
				retVal = AddNode(m_strDomainElementName, "", xmlRoot);
			if (retVal)
				retVal = AddNode(m_strPasswordElementName, "", xmlRoot);
			if (retVal)
				retVal = AddNode(m_strServerManagerElementName, "", xmlRoot);

			if (retVal)
				m_clXMLConnection.Save(m_strConnectionFileName);
			return retVal;
		}

		bool InitialOpen()
		{
			bool retVal = false;

			m_clXMLConnection = new XmlDocument();
			// With no resolver, loading does not fetch external DTDs or entities.
			m_clXMLConnection.XmlResolver = null;
			try
			{
				m_clXMLConnection.Load(m_strConnectionFileName);
			}
			catch (XmlException)
			{
				// Only parse errors are handled here; I/O errors such as a locked file reach the
				// caller.
				return retVal;
			}
			retVal = true;
			return retVal;
		}

		bool AddNode(String strNodeName, String strAttribValue, XmlNode xmlNodeParent)
		{
			bool retVal = false;
			XmlNode xmlNodeAdded = m_clXMLConnection.CreateElement(strNodeName);
			xmlNodeParent.AppendChild(xmlNodeAdded);
			XmlAttribute attribValue = m_clXMLConnection.CreateAttribute(m_strValueAttr);
			attribValue.Value = strAttribValue;
			xmlNodeAdded.Attributes.Append(attribValue);
			retVal = true;
			return retVal;
		}

		/// <summary>
		/// The name is used as an XPath expression relative to the root, so only direct children
		/// match. An element missing from an older file is added in memory with the default value.
		/// It reaches disk only when SaveConnectionParams is called.
		/// </summary>
		XmlNode FindOrCreateNode(String strNodeName, String strDefaultValue, XmlNode xmlNodeParent)
		{
			XmlNode foundNode = m_clXMLConnection.DocumentElement.SelectSingleNode(strNodeName);
			if (foundNode == null)
			{
				AddNode(strNodeName, strDefaultValue, xmlNodeParent);
				foundNode = m_clXMLConnection.DocumentElement.SelectSingleNode(strNodeName);
			}
			return foundNode;
		}

		String GetStringElementValue(String strElementName)
		{
			XmlNode xmlNodeElement;
			String retVal = String.Empty;

			xmlNodeElement = FindOrCreateNode(strElementName, String.Empty, m_clXMLConnection.DocumentElement);
			if (xmlNodeElement != null)
				retVal = xmlNodeElement.Attributes.GetNamedItem(m_strValueAttr).Value;
			return retVal;
		}

		void SetStringElementValue(String strElementName, String strElementValue)
		{
			// An element that is missing is created with the new value, and the assignment below
			// then sets the same value again.
			XmlNode xmlNodeElement = FindOrCreateNode(strElementName, strElementValue, m_clXMLConnection.DocumentElement);
			if (xmlNodeElement != null)
				xmlNodeElement.Attributes.GetNamedItem(m_strValueAttr).Value = strElementValue;
		}
	}

	/// <summary>
	/// Holds an ID, a base type and an enum ID without checking them.
	/// </summary>
	public class DictTypeElement
	{
		int m_ID;
		Types m_BaseType;
		int m_EnumID;

		public DictTypeElement(int ID, Types BaseType, int EnumID)
		{
			m_ID = ID;
			m_BaseType = BaseType;
			m_EnumID = EnumID;
		}
		public int ID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}

		public Types BaseType
		{
			get
			{
				return m_BaseType;
			}
			set
			{
				m_BaseType = value;
			}
		}

		public int EnumID
		{
			get
			{
				return m_EnumID;
			}
			set
			{
				m_EnumID = value;
			}
		}
	}

	/// <summary>
	/// The fixed GUID and ProgId let COM clients, including Visual Studio, create the wizard by
	/// name.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[Guid("326600E8-A018-4b4b-AED6-28C17259C89C")]
	[ProgId("AxaptaObjectWrapper.WizardClass")]
	[ComVisible(true)]
	public class WizardClass : IDTWizard
	{
		/// <summary>
		/// DriveWizardUI fills these fields and DoWrap reads them. The block parameters exist only
		/// during one Execute call.
		/// </summary>
		AxBlockParameters m_clsBlockParameters = null;
		AxClassTableDeclaration m_clsAxClassTableDeclaration = null;
		String m_strXppObjectName;
		String m_strCsClassName;
		String m_strCsProjectFileName;
		tvNodeType m_tXppObjectType;
		DTE2 m_clsDTE;

		public void Execute(Object Application, IntPtr hwndOwner, ref Object[] ContextParams, ref Object[] CustomParams, ref wizardResult retval)
		{
			DialogResult doWork = DialogResult.Cancel;

			// This cast happens before the try block, so a host that is not a DTE2 throws without
			// reaching the finally cleanup.
			m_clsDTE = (DTE2)Application;

			try
			{
				bool fInitialOK = InitBlockParameters();
				if (! fInitialOK)
					doWork = DialogResult.Cancel;
				else
				{
					doWork = DriveWizardUI();
					if (doWork == DialogResult.OK && ! DoWrap())
						doWork = DialogResult.Abort;
				}

				// OK maps to success and Abort to failure. Cancel, None, Ignore and No map to
				// cancel. Retry and Yes leave retval as the caller passed it.
				switch (doWork)
				{
					case DialogResult.Abort:
						retval = wizardResult.wizardResultFailure;
						break;

					case DialogResult.Cancel:
						retval = wizardResult.wizardResultCancel;
						break;

					case DialogResult.None:
					case DialogResult.Ignore:
					case DialogResult.No:
						retval = wizardResult.wizardResultCancel;
						break;

					case DialogResult.OK:
						retval = wizardResult.wizardResultSuccess;
						break;
				}
			}
			finally
			{
				// The block parameters are disposed after every run, also when generation throws.
				// The next Execute builds new ones from the connection file.
				if (m_clsBlockParameters != null)
				{
					m_clsBlockParameters.Dispose();
					m_clsBlockParameters = null;
				}

				if (m_clsDTE != null)
					m_clsDTE = null;
			}
		}

		bool InitBlockParameters()
		{
			bool retVal = false;
			AxaptaConnectionParameters conParms;
			WrappedTypeMapper clsTypeMapper = null;

			conParms = new AxaptaConnectionParameters();
			// The result is ignored; InitialCreate leaves a usable document whenever it does not
			// throw.
			conParms.InitConnectionParams();

			String strActiveProjFolder;

			Array clsArrayProj = (Array)m_clsDTE.ActiveSolutionProjects;
			// Uses the first active project, so Execute needs a project selected in Solution
			// Explorer; with none it ends without running the wizard. The folder keeps its
			// trailing backslash.
			if (clsArrayProj.Length == 0)
				return retVal;
			Project clsProj = (Project)clsArrayProj.GetValue(0);
			// For example, C:\Src\App\App.csproj gives C:\Src\App\ as the project folder.
			strActiveProjFolder = clsProj.FullName.Substring(0, 1 + clsProj.FullName.LastIndexOf('\\'));
			clsTypeMapper = new WrappedTypeMapper(strActiveProjFolder, m_clsDTE);

			m_clsBlockParameters = new AxBlockParameters(strActiveProjFolder, conParms, clsTypeMapper);
			retVal = true;
			return retVal;
		}

		/// <summary>
		/// Form0 sets up the connection and Form1 picks the object. Form2 picks members for classes
		/// and tables only. Exceptions are shown in a message box instead of reaching Visual
		/// Studio, and end the run as a failure.
		/// </summary>
		DialogResult DriveWizardUI()
		{
			DialogResult dlgResult = DialogResult.Cancel;

			try
			{
				using (Form0 frmIniEngineClass = new Form0(m_clsBlockParameters))
				{
					dlgResult = frmIniEngineClass.ShowDialog();
				}
				if (dlgResult == DialogResult.OK)
				{
					using (Form1 frmSelect = new Form1(m_clsBlockParameters))
					{
						dlgResult = frmSelect.ShowDialog();
						if (dlgResult == DialogResult.OK)
						{
							m_strXppObjectName = frmSelect.OutXppObjectName;
							m_strCsClassName = frmSelect.OutCsClassName;
							m_strCsProjectFileName = frmSelect.OutCsFileName;
							m_tXppObjectType = frmSelect.OutXppObjectType;
							// Only classes and tables get the member-selection dialog. Other
							// object types take their declaration straight from the cache, with
							// null and 0 for the member arguments.
							if (frmSelect.OutXppObjectType == tvNodeType.Class || frmSelect.OutXppObjectType == tvNodeType.Table)
							{
								using (Form2 frmSelVars = new Form2(m_strCsClassName, m_strCsProjectFileName, m_strXppObjectName, m_tXppObjectType, m_clsBlockParameters))
								{
									dlgResult = frmSelVars.ShowDialog();
									// If Form2 is cancelled, the declaration field is left as it
									// was. DoWrap is not called, because the result is no longer
									// OK.
									if (dlgResult == DialogResult.OK)
										m_clsAxClassTableDeclaration = frmSelVars.TableClassDeclaration;
								}
							}
							else
							{
								m_clsAxClassTableDeclaration = m_clsBlockParameters.ClassTableDeclCache.CreateRetrieveEntry(m_strXppObjectName, m_strCsClassName, 
									m_strCsProjectFileName, m_tXppObjectType, null, 0, true, m_clsBlockParameters);
							}
						}
					}
				}
			}
			catch (Exception wizEx)
			{
				MessageBox.Show(wizEx.ToString(), "Exception generating wrapper");
				dlgResult = DialogResult.Abort;
			}
			return dlgResult;
		}

		/// <summary>
		/// Called only when DriveWizardUI returned OK, so the declaration is set by then. Unlike
		/// the dialogs, an exception here is not shown in a message box. It leaves Execute after
		/// the finally block has disposed the block parameters.
		/// </summary>
		bool DoWrap()
		{
			bool retVal = false;

			retVal = m_clsAxClassTableDeclaration.GenerateWrapperForObject(m_clsDTE);
			// When generation produced an enum document, it is activated so that
			// Edit.FormatDocument formats it. It is then cleared so a later call does not format
			// it again.
			if (m_clsBlockParameters.EnumProjectItem != null)
			{
				m_clsBlockParameters.EnumProjectItem.Document.Activate();
				m_clsDTE.ExecuteCommand("Edit.FormatDocument", "");
				m_clsBlockParameters.EnumProjectItem = null;
			}
			return retVal;
		}
	}

	/// <summary>
	/// Counts progress toward MaxCount. IncrementCount does not stop at MaxCount, and nothing in
	/// this class reads InitialUpdate, which starts false.
	/// </summary>
	class BackgroundWorkerProgress
	{
		bool m_fInitialUpdate;
		int m_iCurrentValue;
		int m_iMaxCount;

		public BackgroundWorkerProgress(int iMaxCount)
		{
			m_iCurrentValue = 0;
			m_iMaxCount = iMaxCount;
			m_fInitialUpdate = false;
		}

		public void IncrementCount()
		{
			m_iCurrentValue ++;
		}

		public int MaxCount
		{
			get { return m_iMaxCount; }
			set { m_iMaxCount = value; }
		}

		public int CurrentValue
		{
			get { return m_iCurrentValue; }
			set { m_iCurrentValue = value; }
		}

		public bool InitialUpdate
		{
			get { return m_fInitialUpdate; }
			set { m_fInitialUpdate = value; }
		}
	}
}
