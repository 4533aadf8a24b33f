/*
 * Pairs a category and display name with a delegate to run on request.
 */
using System;

namespace Dorrinex.Diagnostics
{
    public class ActionInfo
    {
        public string Category { get; set; }
        public string Name { get; set; }
        public Action Action { get; set; }
    }
}
