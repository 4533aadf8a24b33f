/*
 * Holds difference lines and warnings, both created empty and never replaceable from outside.
 */
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool.Validation
{
    public class ValidationInfoBase
    {
        public List<ValidationLineBase> DiffLines { get; private set; } = new List<ValidationLineBase>();
        public List<ValidationLineBase> Warnings { get; private set; } = new List<ValidationLineBase>();
    }
}
