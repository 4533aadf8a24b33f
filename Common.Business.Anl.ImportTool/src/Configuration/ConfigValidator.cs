/*
 * Checks a loaded import configuration and reports findings through TraceHelper as warnings or
 * errors. ValidateAll runs five checks in a fixed order and ORs their results, each 0 or 1, so it
 * returns 0 or 1, or -1 when no configuration was given. Only the AfA-variant check and the
 * transfer-field uniqueness check can return 1; the other three only log and return 0. The
 * individual checks are public and use _configuration without a null check.
 */
using System;
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class ConfigValidator
    {
        private ImportConfigurationBase _configuration;

        public ConfigValidator(ImportConfigurationBase configuration)
        {
            _configuration = configuration;
        }

        public int ValidateAll()
        {
            int states = 0;

            if (_configuration != null)
            {
                states |= ValidateAnlagenNummer();

                states |= ValidateFileAccess();

                states |= ValidateRequiredFields();

                states |= ValidateAfAVarSettings();

                states |= ValidateTransferDataFieldUnique();
            }
            else
            {
                // -1 stays apart from the 0 or 1 that the OR-combined checks can produce.
                states = -1;
                TraceHelper.AddError("Konfigurationsdatei konnte nicht geladen werden.");
            }

            return states;
        }

        /// <summary>
        /// Warns when the transfer fields lack WG_NUMMER, and never fails validation.
        /// </summary>
        public int ValidateAnlagenNummer()
        {
            if (!_configuration.GetAllTransferFields(false).ContainsKey("WG_NUMMER"))
            {
                TraceHelper.AddWarning("Das Feld 'Anlagennummer' wurde nicht zugewiesen. Die Anlagennummern werden automatisch generiert.");
            }

            return 0;
        }

        /// <summary>
        /// Logs one warning for each source file that reported a reading error, combining the
        /// message with the file title.
        /// </summary>
        public int ValidateFileAccess()
        {
            int retval = 0;

            foreach (SourceFile sFile in _configuration.SourceFileList)
            {
                if (!String.IsNullOrEmpty(sFile.ReadingErrorMessage))
                {
                    retval = 0;
                    TraceHelper.AddWarning(string.Format("{0}: {1}", sFile.ReadingErrorMessage, sFile.Title));
                }
            }

            return retval;
        }

        /// <summary>
        /// For each source file, looks for a column assigned to AFAVAR_NUMMER and for any field
        /// whose OPT_AFA_VARIANTE option is non-zero. A file with both gives a warning and a result
        /// of 1.
        /// </summary>
        public int ValidateAfAVarSettings()
        {
            int retval = 0;

            foreach (SourceFile sFile in _configuration.SourceFileList)
            {
                DataColumn dataColumnAfAVarNr = null;
                bool afaVarCustomDataSet = false;

                foreach (DataColumn dCol in sFile.DataColumns)
                {
                    if (dCol.DorrinexID.Equals("AFAVAR_NUMMER"))
                        dataColumnAfAVarNr = dCol;

                    if (dCol.AssignedDataField != null && dCol.AssignedDataField.CustomDataFieldOptions != null)
                    {
                        CustomDataFieldParameter afaVarParam = dCol.AssignedDataField.CustomDataFieldOptions.FindParamByDorrinexID("OPT_AFA_VARIANTE");

                        // For non-Boolean, non-Combo types, InitializeByStandardXML stores the
                        // option as its element text, which Convert.ToInt32 parses: "3" becomes 3,
                        // and "0" does not count.
                        if (afaVarParam != null && afaVarParam.Value != null &&
                            System.Convert.ToInt32(afaVarParam.Value) != 0)
                        {
                            afaVarCustomDataSet = true;
                        }
                    }

                }

                if (dataColumnAfAVarNr != null && afaVarCustomDataSet)
                {
                    TraceHelper.AddWarning(sFile.Title + ": Es sind gleichzeitig die Spalte 'Nummer der AfA-Variante' sowie AfA-Varianten an den einzelnen Datenfeldern zugeordnet. Die Spalte 'Nummer der AfA-Variante' wird beim Import ignoriert.");
                    retval = 1;
                }
            }

            return retval;
        }

        /// <summary>
        /// Detects a data field that several columns feed as transfer field for the same AfA
        /// variant number. Keys are pairs of DorrinexID and variant number, and each key collects
        /// one description per assignment. Any key with two or more descriptions produces an error
        /// and a result of 1.
        /// </summary>
        public int ValidateTransferDataFieldUnique()
        {
            Dictionary<KeyValuePair<string, ulong>, List<string>> assignKeys = new Dictionary<KeyValuePair<string, ulong>, List<string>>();
            Dictionary<string, string> dataFieldFQN = new Dictionary<string, string>(); //DatenfeldAddID Key, FQN Vaue
            int retVal = 0;

            //check all assignments to DataFields..
            foreach (SourceFile sFile in _configuration.SourceFileList)
            {
                foreach (DataColumn dCol in sFile.DataColumns)
                {
                    if (dCol.AssignedDataField != null)
                    {
                        string qualifiedName = "";
                        // The display name comes from the first column seen for each DorrinexID.
                        if (!dataFieldFQN.TryGetValue(dCol.DorrinexID, out qualifiedName))
                        {
                            qualifiedName = string.Format("{0} ({1})", dCol.AssignedDataField.Caption, dCol.AssignedDataField.GroupName);
                            dataFieldFQN.Add(dCol.DorrinexID, qualifiedName);
                        }

                        ulong varNummer = dCol.AssignedDataField.AfAVariante;

                        //direct assignments..
                        if (dCol.AssignedDataField.IsTransferField && (!dCol.AssignedDataField.AllowMultiAssignment))
                        {

                            //no conditions here..
                            if (dCol.AssignedDataField.ConditionList == null || dCol.AssignedDataField.ConditionList.Count == 0)
                            {
                                // A direct assignment counts only for a transfer field that
                                // disallows multi-assignment and has no conditions.
                                string assignString = string.Format("{0}: Spalte {1}", sFile.Title, dCol.ExternalDataColumnName);

                                List<string> assignmentList = null;
                                // Example: column 1 in file A and column 2 in file B, both
                                // assigned to field X with variant 0, give key (X, 0) two entries
                                // and one error that lists both.
                                KeyValuePair<string, ulong> key1 = new KeyValuePair<string, ulong>(dCol.DorrinexID, varNummer);
                                if (!assignKeys.TryGetValue(key1, out assignmentList))
                                {
                                    assignmentList = new List<string>();
                                    assignKeys.Add(key1, assignmentList);
                                }

                                assignmentList.Add(assignString);
                            }
                        }

                        //conditional assignments..
                        if (dCol.AssignedDataField.ConditionList != null && dCol.AssignedDataField.ConditionList.Count > 0)
                        {
                            foreach (DataFieldCondition condIter in dCol.AssignedDataField.ConditionList)
                            {
                                // A condition counts as an assignment to its target field unless
                                // the target is empty, is the column's own field, or the
                                // condition's mode is Addieren.
                                if ((!String.IsNullOrEmpty(condIter.TargetDorrinexID)) && (!condIter.TargetDorrinexID.Equals(dCol.AssignedDataField.DorrinexID) && (condIter.Modus != DataFieldCondition.ModusEnum.Addieren)))
                                {
                                    // The key uses the owning field's variant number, not one
                                    // taken from the condition.
                                    KeyValuePair<string, ulong> key2 = new KeyValuePair<string, ulong>(condIter.TargetDorrinexID, varNummer);
                                    string assignString = string.Format("{0}: Spalte {1} (Reiter Bedinungen)", sFile.Title, dCol.ExternalDataColumnName);

                                    List<string> assignmentList = null;
                                    if (!assignKeys.TryGetValue(key2, out assignmentList))
                                    {
                                        assignmentList = new List<string>();
                                        assignKeys.Add(key2, assignmentList);
                                    }

                                    assignmentList.Add(assignString);
                                }
                            }
                        }
                    }
                }
            }

            // Reporting waits until all files are scanned, so duplicates across different files
            // are found.
            foreach (KeyValuePair<KeyValuePair<string, ulong>, List<string>> valIter in assignKeys)
            {
                if (valIter.Value.Count > 1)
                {
                    retVal = 1;
                    string fqn = valIter.Key.Key;
                    dataFieldFQN.TryGetValue(valIter.Key.Key, out fqn);

                    string errString = string.Format("Das Datenfeld \"{0}\" ist mehrfach als Transferfeld zugewiesen: ", fqn);

                    foreach (string strIter in valIter.Value)
                    {
                        errString += strIter;
                        errString += "; ";
                    }

                    TraceHelper.AddError(errString);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Collects the required fields among the default data fields, removes each one that a
        /// column in any source file is assigned to, and warns for the rest. It always returns 0,
        /// so missing required fields do not fail validation.
        /// </summary>
        public int ValidateRequiredFields()
        {
            Dictionary<string, string> requiredFieldsAddIDMap = new Dictionary<string, string>();
            foreach (DataField field in _configuration.DefaultDataFields)
            {
                if (field.IsRequiredField)
                {
                    string dataFieldQualifiedName = string.Format("{0} ({1})", field.Caption, field.GroupName);
                    // Dictionary.Add throws if two required default fields share a DorrinexID.
                    requiredFieldsAddIDMap.Add(field.DorrinexID, dataFieldQualifiedName);
                }
            }

            foreach (SourceFile sFile in _configuration.SourceFileList)
            {
                foreach (IColumn iCol in sFile.DataColumns)
                {
                    if (requiredFieldsAddIDMap.ContainsKey(iCol.DorrinexID))
                    {
                        requiredFieldsAddIDMap.Remove(iCol.DorrinexID);
                    }
                }
            }

            int retVal = 0;

            if (requiredFieldsAddIDMap.Count > 0)
            {
                foreach (KeyValuePair<string, string> reqField in requiredFieldsAddIDMap)
                {
                    TraceHelper.AddWarning(string.Format("Das Feld {0} ist ein Pflichtfeld.", reqField.Value));
                }
            }

            return retVal;
        }
    }
}
