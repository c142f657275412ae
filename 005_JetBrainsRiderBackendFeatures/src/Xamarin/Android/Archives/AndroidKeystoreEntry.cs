using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  /// <summary>
  /// A key of a keystore file that an Android package can be signed with: the file, the key's alias and
  /// when its certificate expires, as keytool tells it.
  /// </summary>
  public sealed class AndroidKeystoreEntry
  {
    public AndroidKeystoreEntry([NotNull] FileSystemPath keystore, [NotNull] string alias, [NotNull] string expiration = "")
    {
      Keystore = keystore;
      Alias = alias;
      Expiration = expiration;
    }

    [NotNull] public string Expiration { get; }

    [NotNull] public FileSystemPath Keystore { get; }
    [NotNull] public string Alias { get; }
  }
}
