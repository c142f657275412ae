using JetBrains.Annotations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  /// <summary>
  /// A key of a keystore file that an Android package can be signed with: the file and the key's alias.
  /// </summary>
  public sealed class AndroidKeystoreEntry
  {
    public AndroidKeystoreEntry([NotNull] FileSystemPath keystore, [NotNull] string alias)
    {
      Keystore = keystore;
      Alias = alias;
    }

    [NotNull] public FileSystemPath Keystore { get; }
    [NotNull] public string Alias { get; }
  }
}
