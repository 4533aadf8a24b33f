// Stand-in for VistaDB.Provider.VistaDBParameter and its collection: named values that are bound
// to the SQLite statement.
using System.Collections.Generic;

namespace VistaDB.Provider
{
    public sealed class VistaDBParameter
    {
        public VistaDBParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; }

        public object Value { get; }
    }

    public sealed class VistaDBParameterCollection : List<VistaDBParameter>
    {
        public VistaDBParameter Add(string parameterName, object value)
        {
            VistaDBParameter parameter = new VistaDBParameter(parameterName, value);
            Add(parameter);
            return parameter;
        }
    }
}
