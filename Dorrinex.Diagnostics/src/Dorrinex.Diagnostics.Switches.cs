/*
 * Keeps one process-wide switch per name, created on first request and reused afterward. The name
 * lists filter the stored switches by exact type.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Dorrinex.Diagnostics
{
    public static class Switches
    {
        private static Dictionary<string, Switch> _switches = new Dictionary<string, Switch>();

        public static IEnumerable<string> GlobalBooleanSwitchNames
        {
            // The exact type comparison leaves out subclasses of BooleanSwitch.
            get { return _switches.Values.Where(switches => switches.GetType() == typeof(BooleanSwitch)).Select(switches => switches.DisplayName); }
        }

        public static IEnumerable<string> GlobalSourceSwitchNames
        {
            get { return _switches.Values.Where(switches => switches.GetType() == typeof(SourceSwitch)).Select(switches => switches.DisplayName); }
        }

        public static SourceSwitch GetGlobalSourceSwitch(string name)
        {
            // The first request for a name creates the switch; later requests return that same
            // instance.
            if (!_switches.ContainsKey(name))
                _switches[name] = new SourceSwitch(name);
            // If the name already holds the other switch type, the as-cast yields null, e.g.
            // requesting a BooleanSwitch "x" and then a SourceSwitch "x".
            return (_switches[name] as SourceSwitch);
        }

        public static BooleanSwitch GetGlobalBooleanSwitch(string name)
        {
            if (!_switches.ContainsKey(name))
                _switches[name] = new BooleanSwitch(name, "");
            return (_switches[name] as BooleanSwitch);
        }
    }
}
