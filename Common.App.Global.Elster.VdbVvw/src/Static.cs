/*
 * Provides one shared trace source, named after the containing assembly, that the view model and
 * control log to.
 */
namespace Common.App.Global.Elster.VdbVvw
{
	internal static class Static
	{
		internal static Dorrinex.Diagnostics.TraceSource Trace = new Dorrinex.Diagnostics.TraceSource(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);
	}
}
