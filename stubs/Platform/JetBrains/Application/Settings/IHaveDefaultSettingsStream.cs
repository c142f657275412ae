// Stand-in for the vendor platform's IHaveDefaultSettingsStream: a part's default settings, in the
// form of a settings file (.dotSettings), that the default settings' layers mount.
using System.IO;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Settings
{
  public interface IHaveDefaultSettingsStream
  {
    /// <summary>The settings file's stream, disposed when the lifetime ends.</summary>
    Stream GetDefaultSettingsStream(Lifetime lifetime);

    string Name { get; }
  }
}
