/*
 * Holds one Schicht entry (start month, optional end month, a Nutzung ID string and a Satz rate)
 * and converts it between XML cell attributes, imported data columns and the asset's
 * SchichtNutzung list in the software. An item is filled either from a stored XML node or column
 * by column from an import row, where each column's DorrinexID decides which property the cell
 * sets. CompareToSoftware looks for the software entry whose Von falls in the same month and year
 * as Beginn, and adds a diff line with both sides' text when the period, kind or rate differ.
 * Nutzung is stored as an ID string and turned into SchichtNutzungArt through the static
 * converters. When IsSchichtZuschlagByBewegung is on, comparison always succeeds and no diff text
 * is built.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Validation;
using WeldeVia.Definitions.Anl;

namespace Common.Business.Anl.ImportTool.Convert
{
    internal class SchichtItem : IVistaDBListItem
    {
        /// <summary>
        /// Attribute names shared by AddItemToVistaDBCell and InitByDbXmlNode, so writing and
        /// reading use the same keys.
        /// </summary>
        private const string XML_ATT_BEGINN = "Beginn";
        private const string XML_ATT_ENDE = "Ende";
        private const string XML_ATT_NUTZUNG = "Nutzung";
        private const string XML_ATT_SATZ = "Satz";

        public DateTime? Beginn { get ; set ; }
        public DateTime? Ende { set; get ; }
        public string Nutzung { get; set; }
        public double Satz { get; set; }

        /// <summary>
        /// Always true, so an item can be built from several columns, each contributing through its
        /// own InitByDataColumn call.
        /// </summary>
        public override bool IsMultiColumnInitializazion
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Dates are written only as month and year, so the day is lost. A missing date becomes an
        /// empty attribute. Satz uses the current culture's number format.
        /// </summary>
        public override void AddItemToVistaDBCell(XmlElement itemNode)
        {
            itemNode.SetAttribute(XML_ATT_BEGINN, Beginn.HasValue ? Beginn.Value.ToString("MM.yyyy") : "");
            itemNode.SetAttribute(XML_ATT_ENDE, Ende.HasValue ? Ende.Value.ToString("MM.yyyy") : "");
            itemNode.SetAttribute(XML_ATT_NUTZUNG, Nutzung);
            itemNode.SetAttribute(XML_ATT_SATZ, Satz.ToString());
        }

        /// <summary>
        /// Reads the attributes written by AddItemToVistaDBCell. A missing attribute, or a date or
        /// number that TryParse rejects under the current culture, leaves that property at its
        /// previous value.
        /// </summary>
        public override void InitByDbXmlNode(XmlNode itemNode)
        {
            var beginn = itemNode.Attributes[XML_ATT_BEGINN];

            if (beginn != null)
            {
                if (DateTime.TryParse(beginn.Value, out DateTime beginnDate))
                {
                    Beginn = beginnDate;
                }
            }

            var ende = itemNode.Attributes[XML_ATT_ENDE];
            if (ende != null)
            {
                if (DateTime.TryParse(ende.Value, out DateTime endeDate))
                {
                    Ende = endeDate;
                }
            }

            var nutzung = itemNode.Attributes[XML_ATT_NUTZUNG];
            if (nutzung != null)
            {
                Nutzung = nutzung.Value;
            }

            var satz = itemNode.Attributes[XML_ATT_SATZ];
            if (satz != null)
            {
                if (double.TryParse(satz.Value, out double zuschlag))
                {
                    Satz = zuschlag;
                }
            }
        }

        /// <summary>
        /// Handles one cell per call, and only the property matching the column's DorrinexID is
        /// touched. A null cell or an unknown ID changes nothing, and values that fail to parse are
        /// ignored.
        /// </summary>
        public override void InitByDataColumn(DataColumn dataColumn, object cellValue)
        {
            if (cellValue != null)
            {
                if (dataColumn.DorrinexID.Equals("AFAVAR_SCHICHT_BEGINN"))
                {
                    if (DateTime.TryParse(cellValue.ToString(), out DateTime beginnDate))
                    {
                        Beginn = beginnDate;
                    }
                }

                if (dataColumn.DorrinexID.Equals("AFAVAR_SCHICHT_ENDE"))
                {
                    if (DateTime.TryParse(cellValue.ToString(), out DateTime endeDate))
                    {
                        Ende = endeDate;
                    }
                }

                if (dataColumn.DorrinexID.Equals("AFAVAR_SCHICHT_NUTZUNG"))
                {
                    // The external cell text is mapped to an internal ID through the field's
                    // ValueMappings. Without a mapping or a matching entry, Nutzung keeps its
                    // earlier value.
                    if ((dataColumn.AssignedDataField != null)
                        && (dataColumn.AssignedDataField.ValueMappings != null))
                    {
                        ValueMapping fieldValue = dataColumn.AssignedDataField.ValueMappings.FindByExternalValue(cellValue.ToString());

                        if (fieldValue != null)
                        {
                            Nutzung = fieldValue.DorrinexID;
                        }
                    }

                    // The warning depends on Nutzung as a whole, so it is skipped when an earlier
                    // call already set a value, even if this cell had no mapping.
                    if (string.IsNullOrEmpty(Nutzung))
                    {
                        TraceHelper.AddWarning($"Für die Schicht-Nutzungsart {cellValue.ToString()} ist keine Zuordnung nach DORRINEX hinterlegt.");
                    }
                }

                if (dataColumn.DorrinexID.Equals("AFAVAR_SCHICHT_ZUSCHLAGSSATZ"))
                {
                    if (double.TryParse(cellValue.ToString(), out double zuschlag))
                    {
                        Satz = zuschlag;
                    }
                }
            }
        }



        /// <summary>
        /// Without Beginn there is nothing to match on, so the method returns false and adds no
        /// diff line. Only the first software entry in the same month and year is compared, because
        /// the loop breaks once a match is found.
        /// </summary>
        public override bool CompareToSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, ImportConfigurationBase configuration, ValidationInfoBase valInfo)
        {
            if (IndividualSoftwareHacks.IndividualSoftwareHacksBase.Instance.IsSchichtZuschlagByBewegung())
            {
                return true;
            }

            bool isEqual = false;
            bool inList = false;

            if (Beginn.HasValue)
            {
                string entry = string.Empty;
                string value = string.Empty;
                // The file-side caption and text are built once and reused for every diff line
                // this call adds.
                GetDataForDiffLineEntry(out entry, out value);

                SchichtNutzungArt nutzungArt = ConvertSchichtNutzungStringToSchichtNutzungArt(Nutzung);

                foreach (ISchichtItem item in wg.SchichtNutzung)
                {
                    // Matching uses month and year only. For example, Beginn 03.2021 matches a Von
                    // of 15.03.2021.
                    if (item.Von.Year == Beginn.Value.Year)
                    {
                        if (item.Von.Month == Beginn.Value.Month)
                        {
                            inList = true;
                            isEqual = true;
                            string wjNutzung = string.Empty;

                            // The period text for the report is set only when the end dates
                            // disagree, meaning one side has an end date and the other has none,
                            // or both have one and the month or year differs.
                            if (item.Bis.HasValue)
                            {
                                if (Ende.HasValue)
                                {
                                    if ((item.Bis.Value.Month != Ende.Value.Month) || (item.Bis.Value.Year != Ende.Value.Year))
                                    {
                                        isEqual = false;
                                        wjNutzung = $"{item.Von.ToString("MM.yyyy")} - {item.Bis.Value.ToString("MM.yyyy")}";
                                    }
                                }
                                else
                                {
                                    isEqual = false;
                                    wjNutzung = $"{item.Von.ToString("MM.yyyy")} - {item.Bis.Value.ToString("MM.yyyy")}";
                                }
                            }
                            else
                            {
                                if (Ende.HasValue)
                                {
                                    isEqual = false;
                                    wjNutzung = $"ab {item.Von.ToString("MM.yyyy")}";
                                }
                            }

                            // This line runs whenever the software entry has no Bis, even when the
                            // end dates agree, and it replaces any text set above.
                            if (!item.Bis.HasValue)
                            {
                                wjNutzung = $"ab {item.Von.ToString("MM.yyyy")}";                                
                            }

                            // For example, Von 03.2021, Bis 12.2023, Dreischichtig, Satz 25 gives
                            // "03.2021 - 12.2023: Dreischichtig (25 %)".
                            wjNutzung = wjNutzung + ": " + GetNutzungString(item.Nutzung, item.Satz);

                            if (isEqual)
                            {
                                // Kind and rate are checked only after the period matched. The
                                // rate is compared as an exact double.
                                if ((nutzungArt != item.Nutzung) || (item.Satz != Satz))
                                {
                                    isEqual = false;
                                }
                            }

                            if (!isEqual)
                            {
                                valInfo?.DiffLines.Add(new ValidationLineValueDiff(wg, wj, entry, value, wjNutzung));
                            }
                        }
                    }

                    if (inList)
                    {
                        break;
                    }
                }

                // No software entry starts in Beginn's month, so the diff line shows "nicht
                // vorhanden" for the software side.
                if (!inList)
                {
                    valInfo?.DiffLines.Add(new ValidationLineValueDiff(wg, wj, entry, value, "nicht vorhanden"));
                }
            }

            return isEqual;
        }

        /// <summary>
        /// This path requires Beginn to have a value, because Beginn.Value is read unconditionally.
        /// CompareToSoftware calls it only in that case. Under the IsSchichtZuschlagByBewegung
        /// flag, it returns false and both outputs stay empty.
        /// </summary>
        public override bool GetDataForDiffLineEntry(out string caption, out string value)
        {
            caption = "";
            value = "";          

            if (IndividualSoftwareHacks.IndividualSoftwareHacksBase.Instance.IsSchichtZuschlagByBewegung())
            {
                return false;
            }
            caption = "Schicht-AfA";
            if (Ende.HasValue)
            {
                // For example, Beginn 03.2021 and Ende 12.2023 give "03.2021 - 12.2023". Without
                // Ende the text reads "ab 03.2021".
                value = $"{Beginn.Value.ToString("MM.yyyy")} - {Ende.Value.ToString("MM.yyyy")}";
            }
            else
            {
                value = $"ab {Beginn.Value.ToString("MM.yyyy")}";
            }

            SchichtNutzungArt nutzungArt = ConvertSchichtNutzungStringToSchichtNutzungArt(Nutzung);

            value = value + ": " + GetNutzungString(nutzungArt, Satz);
            return true;
        }

        /// <summary>
        /// Builds one new item per software entry, with the enum converted back to its ID string,
        /// so both sides can be compared as SchichtItem objects.
        /// </summary>
        public override List<IVistaDBListItem> GetItemsFromSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg)
        {
            List<IVistaDBListItem> schichtList = new List<IVistaDBListItem>();
            foreach (ISchichtItem schicht in wg.SchichtNutzung)
            {
                SchichtItem schichtItem = new SchichtItem();
                schichtItem.Beginn = schicht.Von;
                schichtItem.Ende = schicht.Bis;
                schichtItem.Nutzung = ConvertSchichtNutzungArtToDorrinexID(schicht.Nutzung);
                schichtItem.Satz = schicht.Satz;
                schichtList.Add(schichtItem);
            }
            return schichtList;
        }

        /// <summary>
        /// The cast throws if compareItem is not a SchichtItem. Two items share an index only when
        /// both have a Beginn in the same month and year.
        /// </summary>
        public override bool CompareIndex(IVistaDBListItem compareItem)
        {
            SchichtItem item = (SchichtItem)compareItem;
            bool inList = false;
            if (item.Beginn.HasValue)
            {
                if (Beginn.HasValue)
                {
                    if (item.Beginn.Value.Year == Beginn.Value.Year)
                    {
                        if (item.Beginn.Value.Month == Beginn.Value.Month)
                        {
                            inList = true;
                        }
                    }
                }
            }
            return inList;
        }

        /// <summary>
        /// A null string, an unknown string or the KEINE ID all fall through to Keine, so KEINE
        /// survives a round trip with ConvertSchichtNutzungArtToDorrinexID.
        /// </summary>
        public static SchichtNutzungArt ConvertSchichtNutzungStringToSchichtNutzungArt(string nutzungString)
        {
            SchichtNutzungArt nutzungArt = SchichtNutzungArt.Keine;
            switch (nutzungString)
            {
                case "AFAVAR_SCHICHT_NUTZUNG_DREISCHICHTIG":
                    nutzungArt = SchichtNutzungArt.Dreischichtig;
                    break;
                case "AFAVAR_SCHICHT_NUTZUNG_FREI":
                    nutzungArt = SchichtNutzungArt.FreierZuschlag;
                    break;
                case "AFAVAR_SCHICHT_NUTZUNG_VIERSCHICHTIG":
                    nutzungArt = SchichtNutzungArt.Vierschichtig;
                    break;
                case "AFAVAR_SCHICHT_NUTZUNG_ZWEISCHICHTIG":
                    nutzungArt = SchichtNutzungArt.Zweischichtig;
                    break;
            }
            return nutzungArt;
        }

        /// <summary>
        /// Any enum value not listed returns an empty string.
        /// </summary>
        public static string ConvertSchichtNutzungArtToDorrinexID(SchichtNutzungArt art)
        {
            string nutzungString = string.Empty;
            switch (art)
            {
                case SchichtNutzungArt.Dreischichtig:
                    nutzungString = "AFAVAR_SCHICHT_NUTZUNG_DREISCHICHTIG";
                    break;
                case SchichtNutzungArt.FreierZuschlag:
                    nutzungString = "AFAVAR_SCHICHT_NUTZUNG_FREI";
                    break;
                case SchichtNutzungArt.Keine:
                    nutzungString = "AFAVAR_SCHICHT_NUTZUNG_KEINE";
                    break;
                case SchichtNutzungArt.Vierschichtig:
                    nutzungString = "AFAVAR_SCHICHT_NUTZUNG_VIERSCHICHTIG";
                    break;
                case SchichtNutzungArt.Zweischichtig:
                    nutzungString = "AFAVAR_SCHICHT_NUTZUNG_ZWEISCHICHTIG";
                    break;
            }
            return nutzungString;
        }

        /// <summary>
        /// Builds the display label for diff lines. The rate is appended only when it is above
        /// zero, so a zero or negative Satz shows the label alone. An unlisted kind gives an empty
        /// label.
        /// </summary>
        private string GetNutzungString(SchichtNutzungArt art, double satz)
        {
            string nutzungString = "";
            switch (art)
            {
                case SchichtNutzungArt.Keine:
                    nutzungString = "keine Schicht-AfA";
                    break;
                case SchichtNutzungArt.Zweischichtig:
                    nutzungString = "Zweischichtig";
                    break;
                case SchichtNutzungArt.Dreischichtig:
                    nutzungString = "Dreischichtig";
                    break;
                case SchichtNutzungArt.Vierschichtig:
                    nutzungString = "Vierschichtig";
                    break;
                case SchichtNutzungArt.FreierZuschlag:
                    nutzungString = "Freier Zuschlag";
                    break;
            }
            if (satz > 0)
            {
                nutzungString += $" ({satz} %)";
            }
            return nutzungString;
        }
    }
}
