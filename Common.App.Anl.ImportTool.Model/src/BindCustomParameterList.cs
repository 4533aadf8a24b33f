/*
 * Builds a list with one BindCustomParameter for each parameter of a custom data-field
 * configuration, in enumeration order; BindDataFieldMapping creates it lazily for a mapping's
 * custom configuration.
 */
using System.Collections.Generic;

using Common.Business.Anl.ImportTool.Configuration;
using Dorrinex.Framework.Base;

namespace Common.App.Anl.ImportTool.Model
{
    public class BindCustomParameterList: List<BindCustomParameter>
    {
        public BindCustomParameterList(CustomDatafieldConfiguration datafieldConfiguration)
        {
            foreach(CustomDataFieldParameter param in datafieldConfiguration)
            {
                BindCustomParameter bindParam = new BindCustomParameter(param);
                this.Add(bindParam);
            }
        }
    }
}
