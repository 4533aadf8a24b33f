/*
 * Wraps a GeneratedAssetNumber as a read-only view. It passes the asset name through and turns the
 * original and the new numbering into display strings, each built from an account, an asset and an
 * additional number part.
 */
using Common.Business.Anl.ImportTool.Convert.Protokoll;

namespace Common.App.Anl.ImportTool.Model.Protokoll {
  public class BindGeneratedAssetNumberItem {
    private GeneratedAssetNumber generatedAssetNumber;

    public BindGeneratedAssetNumberItem(GeneratedAssetNumber generatedAssetNumber) {
      this.generatedAssetNumber = generatedAssetNumber;
    }

    public string AssetName => generatedAssetNumber.AssetName;

    /// <summary>
    /// The format is account-asset/additional, so parts 4100, 17 and 2 give "4100-17/2"; a null
    /// part shows as empty text.
    /// </summary>
    public string OldNumber => string.Format(
                               "{0}-{1}/{2}",
                               generatedAssetNumber.OriginalAccountNumber,
                               generatedAssetNumber.OriginalAssetNumber,
                               generatedAssetNumber.OriginalAdditionalNummber);

    public string NewNumber => string.Format(
                               "{0}-{1}/{2}",
                               generatedAssetNumber.NewAccountNumber,
                               generatedAssetNumber.NewAssetNumber,
                               generatedAssetNumber.NewAdditionalNummber);
  }
}
