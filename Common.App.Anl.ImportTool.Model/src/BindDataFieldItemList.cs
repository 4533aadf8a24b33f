/*
 * Holds bindable items for the configuration's default data fields, rebuilt by Refresh. Refresh
 * flags fields already used as transfer fields and drops expert-only fields unless they are asked
 * for.
 */
using System.Collections.Generic;

using Common.Business.Anl.ImportTool.Configuration;
using Dorrinex.Framework.Base;

namespace Common.App.Anl.ImportTool.Model
{
    public class BindDataFieldItemList: List<BindDataFieldItem>
    {
        private readonly ImportConfigurationBase _configuration;

        public BindDataFieldItemList(ImportConfigurationBase importConfiguration)
        {
            _configuration = importConfiguration;
        }

        public void Refresh(bool mitExpertenFeldern)
        {
            // Without a configuration the list keeps its current items.
            if(_configuration == null) return;

            // Assignments are keyed by DorrinexID; flagging happens before the expert filter,
            // though only added items are kept.
            Dictionary<string, DataColumn> fieldAssignments = _configuration.GetAllTransferFields(true);

            this.Clear();

            foreach (DataField field in _configuration.DefaultDataFields)
            {
                var bindField = new BindDataFieldItem(field);
                if (fieldAssignments.ContainsKey(field.DorrinexID))
                {
                    bindField.IsAlreadyAssignedAsTransferField = true;
                }

                if (mitExpertenFeldern || field.IsVisibleInExpertModeOnly == false)
                {
                    this.Add(bindField);
                }
            }
        }
    }
}
