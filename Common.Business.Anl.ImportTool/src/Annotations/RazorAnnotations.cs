/*
 * Declares four empty, sealed marker attributes, each limited by AttributeUsage to properties,
 * methods or parameters; they carry no data, so any meaning comes only from code that looks for
 * them.
 */
using System;

namespace Common.Business.Anl.ImportTool.Annotations {
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RazorLayoutAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteLiteralMethodAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteMethodAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RazorWriteMethodParameterAttribute : Attribute {
    }
}
