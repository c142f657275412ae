// Stand-in for the vendor platform's ApplicationHostDetails: the names that the host's folders are
// made of.
namespace JetBrains.Application.Environment
{
  public sealed class ApplicationHostDetails
  {
    public ApplicationHostDetails(string companyName, string hostFolderName)
    {
      CompanyName = companyName;
      HostFolderName = hostFolderName;
    }

    public string CompanyName { get; }
    public string HostFolderName { get; }
  }
}
