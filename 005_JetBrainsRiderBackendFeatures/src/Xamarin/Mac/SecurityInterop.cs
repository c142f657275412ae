using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac.Interop
{
  /// <summary>
  /// The user's keychain on macOS: the certificates that can sign (those with a private key), each
  /// with a name. The framework's store of the current user reads that keychain.
  /// </summary>
  public static class SecurityInterop
  {
    [NotNull]
    public static IReadOnlyList<X509Certificate2> FindNamedSigningCertificates()
    {
      using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
      store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
      return store.Certificates.Cast<X509Certificate2>()
        .Where(certificate => certificate.HasPrivateKey && !string.IsNullOrEmpty(certificate.GetNameInfo(X509NameType.SimpleName, false)))
        .ToList();
    }
  }
}
