/*
 * Holds one import condition: a column name, an equal or not-equal comparison, a value, an
 * optional target DorrinexID and a mode. SaveToXml writes it as a "Condition" element with one
 * attribute per property, and the enums are stored as integers. LoadFromXml reads that element
 * back. A missing or non-numeric attribute leaves the property at its default, and any other
 * element name gives null.
 */
namespace Common.Business.Anl.ImportTool.Configuration
{
	public class DataFieldCondition
	{
		private const string XML_ELEMENT_CONDITION = "Condition";

		private const string XML_ATT_COLUMN = "Column";

		private const string XML_ATT_COMPARE_TYPE = "Comp";

		private const string XML_ATT_COMPARE_VALUE = "Value";

		private const string XML_ATT_TARGET_DORRINEXID = "ZielDorrinexID";

		private const string XML_ATT_MODUS = "Modus";

		public enum CompareTypes
		{
			Equal = 1,
			NotEqual = 2
		}

		/// <summary>
		/// Overwrite and Add share the numeric values of Ersetzen and Addieren. ToString of such a
		/// value may yield either name, but the XML stores only the integer, so saved files are
		/// unaffected.
		/// </summary>
		public enum ModusEnum
		{
			Ersetzen = 1,
			Addieren = 2,
			// Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
			Overwrite = Ersetzen, Add = Addieren
		}

		public string ColumnName { get; set; }

		public CompareTypes CompareType { get; set; }

		public string Value { get; set; }

		public string TargetDorrinexID { get; set; }

		public ModusEnum Modus { get; set; }

		/// <summary>
		/// Modus is not set here, so a new instance has Modus 0, which matches no named member. A
		/// condition loaded without a "Comp" attribute compares for equality.
		/// </summary>
		public DataFieldCondition()
		{
			CompareType = CompareTypes.Equal;
		}

		/// <summary>
		/// Every property is a string or an enum, so the copy shares no mutable state with
		/// copyFrom.
		/// </summary>
		public void CopyFrom(DataFieldCondition copyFrom)
		{
			ColumnName = copyFrom.ColumnName;
			CompareType = copyFrom.CompareType;
			Value = copyFrom.Value;
			TargetDorrinexID = copyFrom.TargetDorrinexID;
			Modus = copyFrom.Modus;
		}

		public void SaveToXml(System.Xml.XmlDocument document, System.Xml.XmlElement rootElement)
		{
			// These literal names must stay equal to the ones LoadFromXml looks up, or saved
			// conditions will not load back.
			System.Xml.XmlElement xmlElement = document.CreateElement("Condition");
			System.Xml.XmlAttribute xmlAttribute = document.CreateAttribute("Column");
			xmlAttribute.Value = ColumnName;
			xmlElement.Attributes.Append(xmlAttribute);
			xmlAttribute = document.CreateAttribute("Comp");
			// The enum is written as its integer, for example NotEqual as "2".
			xmlAttribute.Value = System.Convert.ToInt32(CompareType).ToString();
			xmlElement.Attributes.Append(xmlAttribute);
			xmlAttribute = document.CreateAttribute("Value");
			xmlAttribute.Value = Value;
			xmlElement.Attributes.Append(xmlAttribute);
			xmlAttribute = document.CreateAttribute("ZielDorrinexID");
			xmlAttribute.Value = TargetDorrinexID;
			xmlElement.Attributes.Append(xmlAttribute);
			xmlAttribute = document.CreateAttribute("Modus");
			xmlAttribute.Value = System.Convert.ToInt32(Modus).ToString();
			xmlElement.Attributes.Append(xmlAttribute);
			rootElement.AppendChild(xmlElement);
		}

		public static DataFieldCondition LoadFromXml(System.Xml.XmlNode rootNode)
		{
			DataFieldCondition dataFieldCondition = null;
			if (rootNode.Name.Equals("Condition"))
			{
				dataFieldCondition = new DataFieldCondition();
				System.Xml.XmlAttribute xmlAttribute = rootNode.Attributes["Column"];
				if (xmlAttribute != null)
				{
					dataFieldCondition.ColumnName = xmlAttribute.Value;
				}
				xmlAttribute = rootNode.Attributes["Comp"];
				if (xmlAttribute != null)
				{
					int result = 0;
					// A failed parse keeps Equal. A parsed number is cast without a range check,
					// so "5" gives CompareType 5, which neither case in
					// DataRow.ValueMatchesConditions handles, and that condition never holds.
					if (int.TryParse(xmlAttribute.Value, out result))
					{
						dataFieldCondition.CompareType = (CompareTypes)result;
					}
				}
				xmlAttribute = rootNode.Attributes["Value"];
				if (xmlAttribute != null)
				{
					dataFieldCondition.Value = xmlAttribute.Value;
				}
				xmlAttribute = rootNode.Attributes["ZielDorrinexID"];
				if (xmlAttribute != null)
				{
					dataFieldCondition.TargetDorrinexID = xmlAttribute.Value;
				}
				xmlAttribute = rootNode.Attributes["Modus"];
				if (xmlAttribute != null)
				{
					int result2 = 0;
					// A missing or unparsable "Modus" leaves Modus at 0.
					if (int.TryParse(xmlAttribute.Value, out result2))
					{
						dataFieldCondition.Modus = (ModusEnum)result2;
					}
				}
			}
			return dataFieldCondition;
		}
	}
}
