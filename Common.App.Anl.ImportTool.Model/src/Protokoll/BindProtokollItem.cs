/*
 * Read-only wrapper that passes a ProtokollItem's message text and bold flag through unchanged.
 */
using Common.Business.Anl.ImportTool.Convert.Protokoll;

namespace Common.App.Anl.ImportTool.Model.Protokoll {
  public class BindProtokollItem {
    private ProtokollItem item;

    public BindProtokollItem(ProtokollItem item) {
      this.item = item;
    }

    public string Message => item.Message;

    public bool Bold => item.Bold;
  }
}
