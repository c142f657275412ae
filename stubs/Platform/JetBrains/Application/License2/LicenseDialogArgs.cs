// Stand-in for the vendor platform's request to show the licence dialog.
namespace JetBrains.Application.License2
{
  public sealed class LicenseDialogArgs
  {
    public LicenseDialogArgs(LicenseCheckModel model) { Model = model; }
    public LicenseCheckModel Model { get; }
  }
}
