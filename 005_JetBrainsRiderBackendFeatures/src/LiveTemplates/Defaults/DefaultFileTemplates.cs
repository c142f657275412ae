/*
 * Supplies the built-in file templates as a default settings stream read from an embedded XML
 * resource. The static constructor registers the "Resx" template image once, before the type is
 * first used.
 */
using System.IO;
using System.Reflection;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.LiveTemplates.Resources;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.LiveTemplates.Defaults
{
  [ShellComponent]
  public class DefaultFileTemplates : IHaveDefaultSettingsStream
  {
    static DefaultFileTemplates()
    {
      TemplateImage.Register("Resx", LiveTemplatesResxThemedIcons.Resx.Id);
    }

    [NotNull]
    public Stream GetDefaultSettingsStream(Lifetime lifetime)
    {
      var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
        "JetBrains.Rider.Backend.Features.LiveTemplates.Defaults" +
        ".FileTemplatesRider.xml");
      // The stream is disposed when the given lifetime ends, so callers must finish reading it
      // within that lifetime.
      lifetime.AddDispose(stream);
      return stream;
    }

    /// <summary>
    /// Display name taken from the localized string resources.
    /// </summary>
    public string Name => Strings.DefaultRiderFileTemplates_Text;
  }
}
