using System;
using System.Collections.Generic;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration;
/// <summary>
/// Mappings from external source values to DorrinexIDs. Lookups scan the list in order and return
/// the first match, so duplicates are never reached.
/// </summary>
public class ValueMappingList : List<ValueMapping>
{
    #region XML-componenten

    private const string ATTR_DORRINEXID = "DorrinexID";
    private const string ATTR_CAPTION = "Caption";
    private const string XML_ELEMENT_MAPPINGS = "Mappings";
    private const string XML_ELEMENT_MAPPING = "Mapping";
    private const string XML_ELEMENT_DORRINEXID = "DorrinexID";
    private const string XML_ELEMENT_EXTERNALVALUE = "ExternalValue";

    #endregion

    #region constructor

    public ValueMappingList()
        : base()
    {

    }


    #endregion


    /// <summary>
    /// Builds the allowed targets from the default XML. Each child needs DorrinexID and Caption
    /// attributes; a missing one throws NullReferenceException because Attributes[name] returns
    /// null.
    /// </summary>
    public void InitByDefaultXML(XmlNode node)
    {
        foreach (XmlNode childNode in node.ChildNodes)
        {                
            ValueMapping mapping = new ValueMapping();              
            mapping.DorrinexID = childNode.Attributes[ATTR_DORRINEXID].Value;                
            mapping.Caption = childNode.Attributes[ATTR_CAPTION].Value;
            
            // Child elements are read as the mapping's custom configuration. A leaf node leaves
            // CustomConfiguration null.
            if (childNode.ChildNodes != null && childNode.ChildNodes.Count > 0)
            {
                mapping.CustomConfiguration = new CustomDatafieldConfiguration();
                mapping.CustomConfiguration.InitializeByDefaultXml(childNode.ChildNodes);
            }
                
            Add(mapping);                
        }
    }
    

    /// <summary>
    /// Adds one mapping per distinct column value, with only ExternalValue set. DorrinexID stays
    /// empty until it is assigned.
    /// </summary>
    public void InitByExternalData(SourceFile sourceFile, DataColumn column)
    {      
        ColumnList columnList = new ColumnList();
        columnList.Add(column);
        
        List<DataRow> dataRows = sourceFile.GetData(columnList);

        foreach (DataRow dataRow in dataRows)
        {
            object val = dataRow[column];

            if (val != null)
            {
                // Values are compared as strings, so the number 1 and the text "1" count as the
                // same value and only one mapping is added.
                if (FindByExternalValue(val) == null)
                {
                    ValueMapping mapping = new ValueMapping();
                    mapping.ExternalValue = val.ToString();
                    Add(mapping);
                }
            }
        }        
    }

    /// <summary>
    /// Matches on ExternalValue. A matched entry is overwritten in place; an unmatched one is
    /// appended as a new copy, so this list never holds mergeFrom's instances.
    /// </summary>
    public void MergeFrom(ValueMappingList mergeFrom)
    {
        foreach (var valueMappingCopyFromItem in mergeFrom)
        {
            var modelInList = this.Find((iterExistingMapping) =>
            {
                if (iterExistingMapping.ExternalValue == valueMappingCopyFromItem.ExternalValue)
                    return true;
                return false;
            });

            if (modelInList != null)
            {
                modelInList.CopyFrom(valueMappingCopyFromItem);
            }
            else
            {
                var valueMappingToInsert = new ValueMapping();
                valueMappingToInsert.CopyFrom(valueMappingCopyFromItem);
                this.Add(valueMappingToInsert);
            }
        }
    }

    /// <summary>
    /// Appends copies of the entries that have an DorrinexID and drops unassigned ones. Existing
    /// entries are not checked, so a second call adds duplicates.
    /// </summary>
    public void CopyFrom(ValueMappingList copyFrom)
    {
        foreach (ValueMapping val in copyFrom)
        {
            if (string.IsNullOrEmpty(val.DorrinexID) == false)
            {
                ValueMapping valInThis = new ValueMapping();
                valInThis.CopyFrom(val);
                this.Add(valInThis);
            }
        }
    }

    public ValueMapping FindByDorrinexID(string DorrinexID)
    {
        ValueMapping mapping = Find(mapIter =>
        {
            if (mapIter.DorrinexID.Equals(DorrinexID))
                return true;

            return false;
        });

        return mapping;
    }


    /// <summary>
    /// Convert.ToString turns null into an empty string. Entries whose ExternalValue is null never
    /// match.
    /// </summary>
    public ValueMapping FindByExternalValue(object externalValue)
    {
        ValueMapping mapping = Find(mapIter =>
        {
            if (mapIter.ExternalValue != null && mapIter.ExternalValue.Equals(System.Convert.ToString(externalValue)))
                return true;

            return false;
        });

        return mapping;
    }

    /// <summary>
    /// An empty list writes no Mappings element. A list holding only unassigned entries writes an
    /// empty one. A null ExternalValue is written as empty text.
    /// </summary>
    public bool SaveConfiguration(XmlDocument document, XmlElement dataFieldNode)
    {
        if (this.Count > 0)
        {
            // foreach ValueMapping -> convert to Xml                
            XmlElement mappingsNode = document.CreateElement(XML_ELEMENT_MAPPINGS);

            foreach (ValueMapping val in this)
            {                
                if (val.DorrinexID != null && val.DorrinexID.Length > 0)
                {
                    XmlElement mappingNode = document.CreateElement(XML_ELEMENT_MAPPING);

                    XmlElement mappingElement = document.CreateElement(XML_ELEMENT_DORRINEXID);                    
                    mappingElement.InnerText = val.DorrinexID;
                    mappingNode.AppendChild(mappingElement);

                    mappingElement = document.CreateElement(XML_ELEMENT_EXTERNALVALUE);
                    mappingElement.InnerText = val.ExternalValue != null ? val.ExternalValue : "";
                    mappingNode.AppendChild(mappingElement);

                    if (val.CustomConfiguration != null)
                    {
                        val.CustomConfiguration.SaveToXml(document, mappingNode);
                    }

                    mappingsNode.AppendChild(mappingNode);
                }
            }
            dataFieldNode.AppendChild(mappingsNode);
        }

        return true;
    }

    /// <summary>
    /// A stored mapping is kept only if its DorrinexID exists in availableValueMappings. When that
    /// list is empty, every entry is accepted and Caption stays null. Entries are appended to what
    /// is already here.
    /// </summary>
    public bool LoadConfiguration(XmlNode dataFieldNode, ValueMappingList availableValueMappings)
    {
        XmlNode mappingsNode = dataFieldNode[XML_ELEMENT_MAPPINGS];
        if (mappingsNode != null)
        {
            foreach (XmlNode mappingNode in mappingsNode.ChildNodes)
            {
                string dorrinexID = "";
                string externalValue = "";

                // A missing element loads as an empty string, not null.
                XmlNode node = mappingNode[XML_ELEMENT_DORRINEXID];
                if (node != null)
                {
                    dorrinexID = node.InnerText;
                }

                node = mappingNode[XML_ELEMENT_EXTERNALVALUE];
                if (node != null)
                {
                    externalValue = node.InnerText;
                }

                ValueMapping foundMappingWithDorrinexID = availableValueMappings.FindByDorrinexID(dorrinexID); // checks if allowed DorrinexID!! external Values must be refilled!!!
                if(foundMappingWithDorrinexID != null || availableValueMappings.Count == 0)
                {                    
                    ValueMapping mapping = new ValueMapping();

                    mapping.DorrinexID = dorrinexID;
                    mapping.ExternalValue = externalValue;
                    mapping.Caption = foundMappingWithDorrinexID?.Caption;

                    // Saved mappings always contain the DorrinexID and ExternalValue elements, so
                    // this branch runs for every saved entry and LoadXml receives those elements
                    // as well.
                    if (mappingNode.ChildNodes != null && mappingNode.ChildNodes.Count > 0)
                    {
                        mapping.CustomConfiguration = new CustomDatafieldConfiguration();
                        mapping.CustomConfiguration.LoadXml(mappingNode.ChildNodes);
                    }
                    this.Add(mapping);
                }
                else
                {
                    TraceHelper.AddWarning("Die Zuordnung wird nicht unterstützt: " + dorrinexID);
                }
            }
        }
        
        return true;
    }
}
