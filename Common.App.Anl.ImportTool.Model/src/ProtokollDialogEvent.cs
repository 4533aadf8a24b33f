/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Common.App.Anl.ImportTool.Model {
  public delegate void ProtokollDialogEvent();
}
