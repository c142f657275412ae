// Stand-in for the Azure Artifacts authentication library's ITokenProvider: one way to get a token
// from an MSAL application.
namespace Microsoft.Artifacts.Authentication
{
  public interface ITokenProvider
  {
  }
}
