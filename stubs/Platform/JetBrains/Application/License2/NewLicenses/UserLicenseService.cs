// Stand-in for the vendor platform's UserLicenseService: the licences of the user, as the licence
// server grants them. There is no licence server here, so the user holds no licence of any
// product.
namespace JetBrains.Application.License2.NewLicenses
{
  [ShellComponent]
  public class UserLicenseService
  {
    /// <summary>The licence key of the product with this code that the user holds, or null.</summary>
    public string TryGetLicenseKey(string productCode) => null;
  }
}
