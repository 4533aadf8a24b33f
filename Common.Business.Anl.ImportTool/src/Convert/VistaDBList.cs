/*
 * VistaDBList holds list items of one runtime type, creating each of them by reflection, so that
 * type needs a parameterless constructor and must implement IVistaDBListItem. The list is stored
 * in a single cell as an XML string "<list><item>…</item></list>", where each item writes its own
 * content and reads it back on load. CompareToSoftware checks every item against the software's
 * items for wj and wg and may add difference lines for software items that no imported item
 * matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Validation;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.Anl.ImportTool.Convert
{
    public class VistaDBList : List<IVistaDBListItem>
    {
        private Type _itemType;
        public VistaDBList(Type itemType)
        {
            _itemType = itemType;
        }

        public IVistaDBListItem FindItemByDataRow(DataRow row)
        {
            // Only items flagged IsMultiColumnInitializazion and holding a non-null SourceDataRow
            // equal to the given row match, so a null row never finds anything.
            return Find(item =>
            {
                bool result = false;
                if(item.IsMultiColumnInitializazion)
                {
                    if (item.SourceDataRow == row && item.SourceDataRow != null)
                    {
                        result = true;
                    }
                }
                return result;
            });
        }

        public IVistaDBListItem CreateAndAddNewItem(DataRow dataRow)
        {
            // Throws if _itemType lacks a parameterless constructor or does not implement
            // IVistaDBListItem.
            IVistaDBListItem newItem = (IVistaDBListItem) Activator.CreateInstance(_itemType);
            newItem.SourceDataRow = dataRow;
            Add(newItem);
            return newItem;
        }

        public string ConvertListToVistaDBCellValue()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("list");

            if (root != null)
            {
                doc.AppendChild(root);

                // Each item fills its own "item" element, and elements are appended in list order,
                // which keeps the order on reload.
                foreach (IVistaDBListItem item in this)
                {
                    XmlElement itemNode = doc.CreateElement("item");
                    if (itemNode != null)
                    {
                        item.AddItemToVistaDBCell(itemNode);
                        root.AppendChild(itemNode);
                    }
                }
            }

            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);

            doc.WriteTo(xmlWriter);
                
            return stringWriter.ToString();
        }

        public void InitByVistaDBCellString(string cellValue)
        {
            XmlDocument doc = new XmlDocument();
            // Malformed XML throws from LoadXml. Items rebuilt here get a null SourceDataRow, so
            // FindItemByDataRow never returns them.
            doc.LoadXml(cellValue);
            foreach (XmlNode itemNode in doc.GetElementsByTagName("item"))
            {
                IVistaDBListItem newItem = CreateAndAddNewItem(null);
                newItem.InitByDbXmlNode(itemNode);
            }
        }

        public bool CompareToSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, ImportConfigurationBase configuration, ValidationInfoBase valInfo)
        {
            bool result = true;
            // A throwaway instance of _itemType is used only to fetch the software's items.
            List<IVistaDBListItem> list = ((IVistaDBListItem) Activator.CreateInstance(_itemType)).GetItemsFromSoftware(wj, wg);
            
            foreach (var item in this)
            {
                // The loop keeps going after a failed comparison so that every item runs its own
                // comparison.
                if(!item.CompareToSoftware(wj, wg, configuration, valInfo))
                {
                    result = false;
                }

                if (list != null)
                {
                    // Removes the software items that CompareIndex matches to this item, so those
                    // left over have no imported counterpart.
                    list.RemoveAll(dorrinexItem => dorrinexItem.CompareIndex(item));
                }
            }

            // With that setting, any leftover software item makes the comparison fail, and each
            // leftover that supplies a category and value adds a diff line.
            if (IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty() && list != null && list.Count > 0)
            {
                result = false;
                foreach (var item in list)
                {
                    if (item.GetDataForDiffLineEntry(out var category, out var value))
                    {
                        ValidationLineValueDiff valLine = new ValidationLineValueDiff(wg, wj, category, "", value);
                        valInfo.DiffLines.Add(valLine);
                    }
                }
            }

            return result;
        }
    }
}
