// Stand-in for the vendor build system's ProductNameAndVersionArtifact: the company, product and
// version a launcher or installer is stamped with.
namespace JetBrains.Application.BuildScript
{
  public sealed class ProductNameAndVersionArtifact
  {
    public ProductNameAndVersionArtifact(string companyNameShort, string companyNameFull, string productName, string version)
    {
      CompanyNameShort = companyNameShort;
      CompanyNameFull = companyNameFull;
      ProductName = productName;
      Version = version;
    }

    public string CompanyNameShort { get; }
    public string CompanyNameFull { get; }
    public string ProductName { get; }
    public string Version { get; }
  }
}
