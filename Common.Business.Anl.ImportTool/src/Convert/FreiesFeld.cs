/*
 * Represents one free field (category, name and value) as a list item that moves between an XML
 * cell, imported data columns and an asset's master data in the software. The three values are
 * written to and read from three XML attributes. During import they come either from one column
 * whose options fix the category and name, or from separate columns for each part. The comparison
 * looks up the software value by category and name and records a diff line on a mismatch.
 * GetItemsFromSoftware reads stored free fields by index until a lookup returns non-zero.
 */
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Validation;
using WeldeVia.Definitions.Anl;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Convert
{
    public class FreiesFeld : IVistaDBListItem
    {
        private const string XML_ATT_KATEGORIE = "Kategorie";
        private const string XML_ATT_NAME = "Name";
        private const string XML_ATT_VALUE = "Wert";

        /// <summary>
        /// Set to true at the start of each InitByDataColumn call and cleared only when the column
        /// options supply both a non-empty category and a non-empty name;
        /// IsMultiColumnInitializazion exposes it.
        /// </summary>
        public bool _allowMultiColumnInitializazion;

        public string Kategorie { get; set; }
        public string Name { get; set; }
        public string Wert { get; set; }

        public override void AddItemToVistaDBCell(XmlElement itemNode)
        {

            itemNode.SetAttribute(XML_ATT_KATEGORIE, Kategorie);
            itemNode.SetAttribute(XML_ATT_NAME, Name);
            itemNode.SetAttribute(XML_ATT_VALUE, Wert);

        }

        public override void InitByDbXmlNode(XmlNode itemNode)
        {
            // A missing attribute leaves the current property value unchanged rather than
            // resetting it to null.
            XmlAttribute attr = itemNode.Attributes[XML_ATT_NAME];
            if (attr != null)
                Name = attr.Value;

            attr = itemNode.Attributes[XML_ATT_KATEGORIE];
            if (attr != null)
                Kategorie = attr.Value;

            attr = itemNode.Attributes[XML_ATT_VALUE];
            if (attr != null)
                Wert = attr.Value;

        }

        public override void InitByDataColumn(DataColumn dataColumn, object cellValue)
        {
            _allowMultiColumnInitializazion = true;
            if (dataColumn.AssignedDataField.CustomDataFieldOptions != null)
            {
                CustomDataFieldParameter pKategorie = dataColumn.AssignedDataField.CustomDataFieldOptions.FindParamByDorrinexID("OPT_FREIES_FELD_KATEGORIE");
                CustomDataFieldParameter pName = dataColumn.AssignedDataField.CustomDataFieldOptions.FindParamByDorrinexID("OPT_FREIES_FELD_NAME");

                // Both options must exist, have non-null values and have non-empty string forms;
                // for example, a set name option with an empty category option falls through to
                // the multi-column path.
                if (pName != null && pKategorie != null &&
                    (pName.Value != null && pKategorie.Value != null) && (!string.IsNullOrEmpty(pName.Value.ToString()) && !string.IsNullOrEmpty(pKategorie.Value.ToString())))
                {
                    Kategorie = pKategorie.Value.ToString();
                    Name = pName.Value.ToString();
                    // In single-column mode a null cell gives a null Wert, while category and name
                    // still come from the options.
                    Wert = cellValue?.ToString();
                    _allowMultiColumnInitializazion = false;
                }
            }


            // In multi-column mode each call fills only the part matching the column's ID, so
            // several calls are needed to complete one item; a null cell or an unknown ID changes
            // nothing.
            if (_allowMultiColumnInitializazion && cellValue != null)
            {
                switch (dataColumn.DorrinexID)
                {
                    case "WG_FREIES_FELD_KATEGORIE":
                        Kategorie = cellValue.ToString();
                        break;

                    case "WG_FREIES_FELD_NAME":
                        Name = cellValue.ToString();
                        break;

                    case "WG_FREIES_FELD_VALUE":
                        Wert = cellValue.ToString();
                        break;
                    default:
                        break;

                }
            }

        }

        public override bool CompareToSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, ImportConfigurationBase configuration, ValidationInfoBase valInfo)
        {
            bool result = true;


            String swValue = wg.StammDaten.GetFreiesFeldWert(Kategorie, Name);


            // A null software value always counts as a difference, even when Wert is also null;
            // otherwise the comparison is an exact, case-sensitive string match.
            if (swValue == null || !swValue.Equals(Wert))
            {
                string diffLinesCaption;
                string diffLinesValue;
                GetDataForDiffLineEntry(out diffLinesCaption, out diffLinesValue);
                // When valInfo is null, the mismatch shows only in the false return value.
                valInfo?.DiffLines.Add(new ValidationLineValueDiff(wg, wj, diffLinesCaption, diffLinesValue, swValue));
                result = false;
            }

            return result;

        }

        public override bool GetDataForDiffLineEntry(out String caption, out String value)
        {

            caption = String.Format("Freies Feld ({0} - {1})", Kategorie, Name);
            value = Wert;
            return true;
        }


        public override bool IsMultiColumnInitializazion => _allowMultiColumnInitializazion;

        public override List<IVistaDBListItem> GetItemsFromSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg)
        {
            List<IVistaDBListItem> result = new List<IVistaDBListItem>();
            int idx = 0;
            String kategorie;
            String name;
            String value;
            // A return value of zero is treated as a field found at this index; the index advances
            // until any other value ends the loop.
            while (wg.StammDaten.GetFreiesFeld(idx, out kategorie, out name, out value) == 0)
            {
                idx++;
                FreiesFeld feld = new FreiesFeld();
                feld.Kategorie = kategorie;
                feld.Name = name;
                feld.Wert = value;

                result.Add(feld);
            }
            return result;
        }

        public override bool CompareIndex(IVistaDBListItem compareItem)
        {
            bool result = false;
            FreiesFeld field = compareItem as FreiesFeld;
            // Items match by name and category only, and the value is ignored; a null name or
            // category on the other item never matches.
            if (field.Name != null && field.Name.Equals(Name) && field.Kategorie != null && field.Kategorie.Equals(Kategorie))
            {
                result = true;
            }
            return result;

        }
    }
}
