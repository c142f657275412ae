/*
 * Provides the default live template settings for Azure Functions by reading an embedded XML
 * resource from the executing assembly, under a localized display name.
 */
using System.IO;
using System.Reflection;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.Templates
{
  [ShellComponent]
  // MelbeTra disable once InconsistentNaming
  internal class AzureFunctionsTemplates : IHaveDefaultSettingsStream, IDefaultSettingsRootKey<LiveTemplatesSettings>
  {
    public Stream GetDefaultSettingsStream(Lifetime lifetime)
    {
      var stream =
        Assembly.GetExecutingAssembly()
          .GetManifestResourceStream("JetBrains.Rider.Backend.Features.AzureFunctions.Templates.AzureFunctionsTemplates.xml");
      // A missing resource fails here rather than passing a null stream on.
      stream.ThrowIfNull("stream");
      // Disposal is tied to the given lifetime, so the stream must not be used after that lifetime
      // ends.
      lifetime.AddDispose(stream);
      return stream;
    }

    public string Name => Strings.AzureFunctionsFileTemplates_Text;
  }
}
