/*
 * Um die anlWin Datenbank füllen zu können, müssen die Daten aus der Datenquelle dem anlWin Datentyp
 * entsprechend zugewiesen werden. Der Begriff DataField (=Datenfeld) wird in diesem Fall im Bezug auf anlWin benutzt.
 * Datenfelder entsprechen daher den Zielspalten in anlWin.
 * Zusätzlich zur Zuweisung der Daten ist im XML File anlWin_info.xml definiert welche Daten benötigt werden,
 * um eine valide Datenbank zu erzeugen. Diese Felder werden als Required Fields gekennzeichnet.
 */

using System;
using System.Xml;
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool.Configuration
{

	/// <summary>
	/// A target field of the import, defined in the standard XML and adjusted by the user's saved
	/// configuration.
	/// </summary>
	public class DataField
	{
		#region Constructor
		/// <summary>
		/// Default Constructor is required by XMLSerializer (DONT USE)
		/// </summary>
		public DataField()
		{
			ValueMappings = new ValueMappingList();
			ConditionList = new DataFieldConditionList();
		}

		/// <summary>
		/// Constructor to Create a DataField from a default xml xml tag
		/// </summary>
		/// <param name="tag"></param>
		public DataField(XmlNode tag)
		{
			ValueMappings = new ValueMappingList();
			ConditionList = new DataFieldConditionList();

			ReadStandardXML(tag);
		}
		#endregion

		public enum AnlType
		{
			Undefined,
			Connection,
			Wirtschaftsgut,
			Bewegung,
			Wirtschaftsjahr,
			Mandant,
			PeriodenDaten,
			VariantenDaten,
			Foerdergeber,
			Foerderung,
			Kostenrechnung,
			Standorte,
			IAB,
			IABAnschaffung,
			VariantenStamm
		};

		#region Properties
		/// <summary>
		/// Groupname descripes the purpose of the datafield i.e. wirtschaftguts oder transactions
		/// </summary>
		public string GroupName
		{
			get;
			private set;
		}
		/// <summary>
		/// The type of this datafield depends on its groupname
		/// </summary>
		public AnlType GroupType
		{
			// Maps the group name from the standard XML to a type; unknown groups give Undefined,
			// and "Allgemein" only gives Connection for GEN_CONNECTION.
			get
			{
				AnlType anlType = AnlType.Undefined;

				switch (GroupName)
				{
					case "Bewegungen": anlType = AnlType.Bewegung; break;
					case "Mandant": anlType = AnlType.Mandant; break;
					case "Wirtschaftsgut_WJ-Daten AfA-Variante": anlType = AnlType.PeriodenDaten; break;
					case "Wirtschaftsgut_WJ-Werte AfA-Variante": anlType = AnlType.PeriodenDaten; break;
					case "Wirtschaftsgut_Daten AfA-Variante": anlType = AnlType.VariantenDaten; break;
					case "Wirtschaftsgut_Stammdaten": anlType = AnlType.Wirtschaftsgut; break;
					case "Wirtschaftsjahr": anlType = AnlType.Wirtschaftsjahr; break;
					case "Fördergeber_Stammdaten": anlType = AnlType.Foerdergeber; break;
					case "Förderung_WJ-Werte AfA-Variante": anlType = AnlType.Foerderung; break;
					case "Kostenrechnung_Stammdaten": anlType = AnlType.Kostenrechnung; break;
					case "Standort_Stammdaten": anlType = AnlType.Standorte; break;
					case "IAB": anlType = AnlType.IAB; break;
					case "AfA-Variante": anlType = AnlType.VariantenStamm; break;
					case "IAB_Anschaffung": anlType = AnlType.IABAnschaffung; break;
					case "Allgemein":
						// DorrinexID must be set when the group is "Allgemein", otherwise this
						// throws.
						if (DorrinexID.Equals("GEN_CONNECTION"))
							anlType = AnlType.Connection;
						break;
				}

				return anlType;
			}
		}
		/// <summary>
		/// Used to make this datafield distinguishable from other datafields. e.g. Datafield 'Inventorynumber' could appear in multible groups (Bewegung/Wirtschaftsgut) but has the same dorrinexnumber..
		/// </summary>
		public string Caption { get; set; }
		/// <summary>
		/// Internal dorrinexid used to compare with standard definition
		/// </summary>
		public string DorrinexID { get; set; }
		/// <summary>
		/// List of possible valuemappings to be used (defined by user)
		/// </summary>
		public ValueMappingList ValueMappings { get; set; }
		/// <summary>
		/// List of available mappings that exists in the XML file - will be automatically set on init
		/// </summary>
		public ValueMappingList AvailableValueMappings { get; set; }
		/// <summary>
		/// List of conditions that will be executed when datafield is assigned only
		/// </summary>
		public DataFieldConditionList ConditionList { get; set; }


		/// <summary>
		/// Value of the Datafield is used as identification field i.e. to identify the already imported anlWin wirtschaftsguter
		/// </summary>
		public bool IsIdentificationField { get; set; }
		/// <summary>
		/// Value of the Datafield will be imported to anlWin (default)
		/// </summary>
		public bool IsTransferField { get; set; }
		/// <summary>
		/// Value is a must field that has to be assigned otherwise in conversion will be aborted
		/// </summary>
		public bool IsRequiredField { get; set; }
		/// <summary>
		/// Value determines if its users decision or not if this value has to be an identification value
		/// </summary>
		public bool EnableOptionIdentificationField { get; set; }
		/// <summary>
		/// Value determines whether this datafield supports conditions or not
		/// </summary>
		public bool AllowCondition { get; set; }
		/// <summary>
		/// Value determines whether multiple fields can be assigned to the same datafield
		/// </summary>
		public bool AllowMultiAssignment { get; set; }

		/// <summary>
		/// Returns the CurrentUsed AfALChangeover AsName when configuration exists
		/// </summary>
		/// <returns>ulong value, 0 if no custom AfA Configuration exists!</returns>
		public ulong AfAVariante
		{
			get
			{
				// 0 stands for "no variant"; it is also returned when the option is missing or its
				// value is not a whole number.
				ulong afaVariante = 0;
				if (CustomDataFieldOptions != null)
				{
					var param = CustomDataFieldOptions.FindParamByDorrinexID("OPT_AFA_VARIANTE");
					if (param != null)
					{
						if (param.Value != null)
						{
							if (!UInt64.TryParse(param.Value.ToString(), out afaVariante))
								afaVariante = 0;
						}
					}
				}
				return afaVariante;
			}

			set
			{
				// Setting has no effect unless the standard definition supplied an
				// OPT_AFA_VARIANTE option.
				if (CustomDataFieldOptions != null)
				{
					var param = CustomDataFieldOptions.FindParamByDorrinexID("OPT_AFA_VARIANTE");
					if (param != null)
					{
						param.Value = (object)value;
					}
				}
			}
		}

		/// <summary>
		/// Name of the connected source file when IsTransferField.
		/// </summary>
		public string ConnectedSourceFile { get; set; }
		/// <summary>
		/// Name of the connected Columnkey when IsTransferField.
		/// </summary>
		public string ConnectedColumnKey { get; set; }

		/// <summary>
		/// XmlNode instance where this datafield has been loaded from
		/// </summary>
		public XmlNode StandardXMLDefinition { get; set; }

		/// <summary>
		/// Additional configuration like verboselevel ect. can be stored in here
		/// </summary>
		public CustomDatafieldConfiguration CustomDataFieldOptions { get; set; }

		/// <summary>
		/// Some fields are notvisible if the application is not in expertmode i.e. some of the additional datafields in tables.
		/// </summary>
		public bool IsVisibleInExpertModeOnly { get; private set; }

		#endregion

		/// <summary>
		/// Merges configurable subset of the given datafield
		/// </summary>
		/// <param name="mergeFrom"></param>
		public void MergeFrom(DataField mergeFrom)
		{
			IsIdentificationField = mergeFrom.IsIdentificationField;
			IsTransferField = mergeFrom.IsTransferField;
			AllowCondition = mergeFrom.AllowCondition;
			ConnectedColumnKey = mergeFrom.ConnectedColumnKey;
			ConnectedSourceFile = mergeFrom.ConnectedSourceFile;

			if (ValueMappings == null)
				ValueMappings = new ValueMappingList();
			// Value mappings are merged into the existing ones; the condition list is replaced by
			// a copy, unless the source has none.
			ValueMappings.MergeFrom(mergeFrom.ValueMappings);
			if (mergeFrom.ConditionList != null)
			{
				ConditionList = new DataFieldConditionList();
				ConditionList.CopyFrom(mergeFrom.ConditionList);
			}
		}

		/// <summary>
		/// Copy all values from provided datafield
		/// </summary>
		/// <param name="copyFrom"></param>
		public void CopyFrom(DataField copyFrom)
		{
			GroupName = copyFrom.GroupName;
			Caption = copyFrom.Caption;
			DorrinexID = copyFrom.DorrinexID;
			ValueMappings = new ValueMappingList();
			ValueMappings.CopyFrom(copyFrom.ValueMappings);
			if (copyFrom.AvailableValueMappings != null)
			{
				AvailableValueMappings = new ValueMappingList();
				AvailableValueMappings.CopyFrom(copyFrom.AvailableValueMappings);
			}
			IsIdentificationField = copyFrom.IsIdentificationField;
			IsTransferField = copyFrom.IsTransferField;
			AllowCondition = copyFrom.AllowCondition;
			AllowMultiAssignment = copyFrom.AllowMultiAssignment;
			ConnectedColumnKey = copyFrom.ConnectedColumnKey;
			ConnectedSourceFile = copyFrom.ConnectedSourceFile;

			EnableOptionIdentificationField = copyFrom.EnableOptionIdentificationField;
			if (copyFrom.CustomDataFieldOptions != null)
			{
				CustomDataFieldOptions = new CustomDatafieldConfiguration();
				CustomDataFieldOptions.CopyFrom(copyFrom.CustomDataFieldOptions);
			}
			StandardXMLDefinition = copyFrom.StandardXMLDefinition;

			if (copyFrom.ConditionList != null)
			{
				ConditionList = new DataFieldConditionList();
				ConditionList.CopyFrom(copyFrom.ConditionList);
			}
			IsVisibleInExpertModeOnly = copyFrom.IsVisibleInExpertModeOnly;
		}


		#region Read/Write to XML
		/// <summary>
		/// Datafields are defined in xml file. This function will read out those information.
		/// </summary>
		/// <param name="tag">XmlNode is from anlWin_info.XML</param>
		private void ReadStandardXML(XmlNode tag)
		{
			// Caption, group, DorrinexID, mappings and options are set only when their child
			// element is present; otherwise earlier values remain.
			StandardXMLDefinition = tag;
			foreach (XmlNode curNode in tag.ChildNodes)
			{
				switch (curNode.Name)
				{
					case TAG_CAPTION:
						Caption = curNode.InnerText;
						break;
					case "Group":
						GroupName = curNode.InnerText;
						break;
					case TAG_MAPPING:
						AvailableValueMappings = new ValueMappingList();
						AvailableValueMappings.InitByDefaultXML(curNode);
						break;
					case "DorrinexID":
						DorrinexID = curNode.InnerText;
						break;
					case TAG_OPTIONS:
						CustomDataFieldOptions = new CustomDatafieldConfiguration();
						CustomDataFieldOptions.LoadXml(curNode.ChildNodes);
						break;
				}
			}

			// Attributes
			EnableOptionIdentificationField = tag.Attributes[XML_ATT_ISIDENTIFICATION] == null ? false : true;

			// Attributes read from the standard definition set the defaults; a later
			// LoadAttributes call on saved XML overwrites them.
			LoadAttributes(tag.Attributes);
			AllowCondition = ReadAttribute(tag.Attributes, XML_ATT_ALLOWCONDITION, false);
			AllowMultiAssignment = ReadAttribute(tag.Attributes, XML_ATT_ALLOWMULTIASSIGNMENT, false);
			IsVisibleInExpertModeOnly = ReadAttribute(tag.Attributes, XML_ATT_EXPERT_MODE, false);
		}

		private void AppendAttribute(XmlDocument document, XmlElement rootElement, string attName, bool bValue)
		{
			var attribute = document.CreateAttribute(attName);
			attribute.Value = (bValue) ? "1" : "0";
			rootElement.Attributes.Append(attribute);
		}

		private bool ReadAttribute(XmlAttributeCollection attributes, string attName, bool defaultVal)
		{
			bool bResult = false;
			// Only "1" counts as true; any other value present, like "true", reads as false, and
			// the default applies only when the attribute is absent.
			var attribute = attributes[attName];
			if (attribute != null)
			{
				if (attribute.Value.Equals("1"))
					bResult = true;
			}
			else
				bResult = defaultVal;
			return bResult;
		}

		private void SaveAttributes(XmlDocument document, XmlElement rootElement)
		{
			// IdField is written only when the standard allows it, so a saved value never turns
			// the option on when loading.
			if (EnableOptionIdentificationField == true)
				AppendAttribute(document, rootElement, XML_ATT_ISIDENTIFICATION, IsIdentificationField);
			AppendAttribute(document, rootElement, XML_ATT_TRANSFERFIELD, IsTransferField);
			AppendAttribute(document, rootElement, XML_ATT_ALLOWCONDITION, AllowCondition);
			AppendAttribute(document, rootElement, XML_ATT_ALLOWMULTIASSIGNMENT, AllowMultiAssignment);
			// isRequired wird nicht gespeichert
		}

		private void LoadAttributes(XmlAttributeCollection attributes)
		{
			IsIdentificationField = ReadAttribute(attributes, XML_ATT_ISIDENTIFICATION, false);
			// TransferField defaults to true when the attribute is missing.
			IsTransferField = ReadAttribute(attributes, XML_ATT_TRANSFERFIELD, true);
			IsRequiredField = ReadAttribute(attributes, XML_ATT_REQUIREDFIELD, false);
		}

		private const string TAG_CAPTION = "Caption";
		private const string TAG_GROUP = "Group";
		private const string TAG_MAPPING = "Mapping";
		private const string TAG_DORRINEXID = "DorrinexID";
		private const string TAG_OPTIONS = "Options";

		private const string XML_ELEMENT_NAME = "DataFieldName";
		private const string XML_ELEMENT_DORRINEXID = "DorrinexID";
		private const string XML_ELEMENT_CONNECTED_SOURCEFILE = "ConnectedSourcefile";
		private const string XML_ELEMENT_CONNECTED_COLUMN = "ConnectedColumn";
		private const string XML_ELEMENT_GROUP = "Group";

		private const string XML_ATT_ISIDENTIFICATION = "IdField";
		private const string XML_ATT_TRANSFERFIELD = "TransferField";
		private const string XML_ATT_REQUIREDFIELD = "RequiredField";
		private const string XML_ATT_ALLOWCONDITION = "AllowCondition";
		private const string XML_ATT_ALLOWMULTIASSIGNMENT = "AllowMultiAssignment";
		private const string XML_ATT_EXPERT_MODE = "ExpertMode"; // Datenfelder welche nur im Expertmodus angezeigt werden

		/// <summary>
		/// Save datafield configuration to xml!
		/// </summary>
		public bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
		{
			// Datafield's name
			XmlElement dataFieldName = document.CreateElement(XML_ELEMENT_NAME);
			dataFieldName.InnerText = Caption;
			rootElement.AppendChild(dataFieldName);

			// Datafield's dorrinexid wird immer benutzt!
			XmlElement dataFieldDorrinexID = document.CreateElement(XML_ELEMENT_DORRINEXID);
			dataFieldDorrinexID.InnerText = DorrinexID;
			rootElement.AppendChild(dataFieldDorrinexID);

			// Datafield's group
			XmlElement dataFieldGroup = document.CreateElement(XML_ELEMENT_GROUP);
			dataFieldGroup.InnerText = GroupName;
			rootElement.AppendChild(dataFieldGroup);

			if (string.IsNullOrEmpty(ConnectedSourceFile) == false)
			{
				// Connected source file
				XmlElement conSourceFile = document.CreateElement(XML_ELEMENT_CONNECTED_SOURCEFILE);
				conSourceFile.InnerText = ConnectedSourceFile;
				rootElement.AppendChild(conSourceFile);
			}
			if (string.IsNullOrEmpty(ConnectedColumnKey) == false)
			{
				// Connected column key
				XmlElement conSourceFileColKey = document.CreateElement(XML_ELEMENT_CONNECTED_COLUMN);
				conSourceFileColKey.InnerText = ConnectedColumnKey;
				rootElement.AppendChild(conSourceFileColKey);
			}

			// Attributes
			SaveAttributes(document, rootElement);

			// All mappings defined
			ValueMappings.SaveConfiguration(document, rootElement);

			if (CustomDataFieldOptions != null)
			{
				XmlElement optionRootElement = document.CreateElement("Options");
				CustomDataFieldOptions.SaveToXml(document, optionRootElement);
				rootElement.AppendChild(optionRootElement);
			}

			if (ConditionList != null)
				ConditionList.SaveToXml(document, rootElement);
			
			return true;
		}

		/// <summary>
		/// Load datafield configuration from xml object!
		/// </summary>
		/// <param name="standardDataFields">collection of the standard datafields</param>
		/// <param name="dataFieldElement">current xmlnode inside the file element</param>
		/// <returns>always true</returns>
		public bool LoadConfiguration(DataFields standardDataFields, XmlNode dataFieldElement)
		{
			bool result = true;

			XmlNode dorrinexNode = dataFieldElement["DorrinexID"];
			if (dorrinexNode != null)
				DorrinexID = dorrinexNode.InnerText;
			XmlNode captionNode = dataFieldElement[XML_ELEMENT_NAME];
			if (captionNode != null)
				Caption = captionNode.InnerText;
			XmlNode groupNode = dataFieldElement["Group"];
			if (groupNode != null)
				GroupName = groupNode.InnerText;


			XmlNode conSourceFileNode = dataFieldElement[XML_ELEMENT_CONNECTED_SOURCEFILE];
			if (conSourceFileNode != null)
				ConnectedSourceFile = conSourceFileNode.InnerText;
			XmlNode conSourceFileColKeyNode = dataFieldElement[XML_ELEMENT_CONNECTED_COLUMN];
			if (conSourceFileColKeyNode != null)
				ConnectedColumnKey = conSourceFileColKeyNode.InnerText;

			// The saved node supplies DorrinexID first; the matching standard definition is then
			// reapplied on top, restoring caption, group and available mappings.
			if (standardDataFields.Count > 0)
			{
				DataField standardDataField = standardDataFields.Find(fieldIter => fieldIter.DorrinexID == DorrinexID && fieldIter.GroupName == GroupName)
					?? standardDataFields.FindDataFieldByDorrinexID(DorrinexID);
				if (standardDataField != null)
					ReadStandardXML(standardDataField.StandardXMLDefinition);
				else
					TraceHelper.AddWarning(string.Format("Das Datenfeld {0} ist in der Standarddefinition nicht vorhanden.", Caption));
			}
			// Read after the standard XML, so saved flags take precedence; RequiredField is never
			// saved and keeps the standard value here.
			bool isRequiredField = IsRequiredField;
			LoadAttributes(dataFieldElement.Attributes);
			IsRequiredField = ReadAttribute(dataFieldElement.Attributes, XML_ATT_REQUIREDFIELD, isRequiredField);

			XmlNode optionsNode = dataFieldElement["Options"];
			if (optionsNode != null)
			{
				// Saved options are applied only to options the standard definition created.
				if (CustomDataFieldOptions != null)
					CustomDataFieldOptions.LoadXml(optionsNode.ChildNodes);
				else
					TraceHelper.AddWarning(string.Format("CustomDataFieldOptions in Konfiguration gefunden, existieren aber nicht in der StandardXML: Datenfeld {0}", Caption));
			}

			// User value mappings load only when the standard defines mappings for this field.
			if (AvailableValueMappings != null)
				ValueMappings.LoadConfiguration(dataFieldElement, AvailableValueMappings);

			ConditionList.LoadFromXml(dataFieldElement);
			return result;
		}
		#endregion
	}

	public class DataFields : List<DataField>
	{
		#region XML Tags
		private const string TAG_DATAFIELD = "DataField";
		#endregion

		/// <summary>
		/// Builds one DataField for each DataField element anywhere in the document; a null
		/// document gives an empty list.
		/// </summary>
		public DataFields(XmlDocument xmlDoc)
		{
			// Create XML documents for all files
			if (xmlDoc != null)
			{
				var datafieldList = xmlDoc.GetElementsByTagName(TAG_DATAFIELD);
				foreach (XmlNode dataFieldTag in datafieldList)
				{
					Add(new DataField(dataFieldTag));
				}
			}
		}

		public DataField FindDataFieldByDorrinexID(string sDorrinexID)
		{
			// Exact, case-sensitive match; the first field with that ID is returned, or null.
			return Find(fieldIter => {
				if (fieldIter.DorrinexID != null && fieldIter.DorrinexID.Equals(sDorrinexID))
					return true;
				return false;
			});
		}
	}
}
