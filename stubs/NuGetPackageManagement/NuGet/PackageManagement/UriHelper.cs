// Stand-in for NuGet's UriHelper: what kind of package source a text names.
using System;

namespace NuGet.PackageManagement
{
  public static class UriHelper
  {
    /// <summary>Whether the source is an http or https address.</summary>
    public static bool IsHttpSource(string source) =>
      Uri.TryCreate(source, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
  }
}
