// Stand-in for the vendor platform's ITrackCredentialServiceSuccess: a credential service that is
// told when credentials it gave were accepted by a package source.
using System;
using System.Net;

namespace JetBrains.ProjectModel.NuGet.Credentials
{
  public interface ITrackCredentialServiceSuccess
  {
    void TrackCredentialsSuccessfullyUsed(Uri uri, ICredentials credentials);
  }
}
