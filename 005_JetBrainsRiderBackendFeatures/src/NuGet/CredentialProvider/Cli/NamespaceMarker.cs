namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Cli
{
  /// <summary>
  /// The namespace of the credential providers' command-line pieces, which the Azure session's
  /// interface imports without using a type of it: this internal type only makes it exist.
  /// </summary>
  internal static class NamespaceMarker
  {
  }
}
