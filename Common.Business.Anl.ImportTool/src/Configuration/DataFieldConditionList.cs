/*
 * Holds the conditions of one data field and stores them under a single "ConditionList" child
 * element. Each entry is saved and loaded through DataFieldCondition's own XML methods.
 */
using System.Collections.Generic;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration
{
	public class DataFieldConditionList : List<DataFieldCondition>
	{
		private const string XML_ELEMENT_CONDITION_LIST = "ConditionList";

		/// <summary>
		/// Appends deep copies and does not clear first, so entries already in this list are kept.
		/// </summary>
		public void CopyFrom(DataFieldConditionList copyFrom)
		{
			foreach (DataFieldCondition item in copyFrom)
			{
				DataFieldCondition dataFieldCondition = new DataFieldCondition();
				dataFieldCondition.CopyFrom(item);
				Add(dataFieldCondition);
			}
		}

		public void SaveToXml(XmlDocument document, XmlElement rootElement)
		{
			// An empty list writes no element, and LoadFromXml then finds nothing and adds
			// nothing, so empty round-trips to empty.
			if (base.Count > 0)
			{
				XmlElement xmlElement = document.CreateElement("ConditionList");
				foreach (DataFieldCondition item in this)
				{
					item.SaveToXml(document, xmlElement);
				}
				rootElement.AppendChild(xmlElement);
			}
		}

		public void LoadFromXml(XmlNode rootNode)
		{
			XmlElement xmlElement = rootNode["ConditionList"];
			if (xmlElement == null || !xmlElement.HasChildNodes)
			{
				return;
			}
			foreach (XmlElement childNode in xmlElement.ChildNodes)
			{
				// Each result is added exactly as returned, which is null for a child not named
				// "Condition".
				DataFieldCondition item = DataFieldCondition.LoadFromXml(childNode);
				Add(item);
			}
		}
	}
}
