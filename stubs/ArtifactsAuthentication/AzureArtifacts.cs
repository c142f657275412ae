// Stand-in for the Azure Artifacts authentication library's AzureArtifacts: the MSAL application
// builder for a feed's authority. The stand-in holds no application registered with the sign-in
// service, so its builder names an empty application id.
using System;
using Microsoft.Identity.Client;

namespace Microsoft.Artifacts.Authentication
{
  public static class AzureArtifacts
  {
    public static PublicClientApplicationBuilder CreateDefaultBuilder(Uri authority) =>
      PublicClientApplicationBuilder.Create(Guid.Empty.ToString()).WithAuthority(authority);
  }
}
