// Stand-in for the vendor platform's TemplateImage: the icons of templates, by the image names that
// templates give.
using System.Collections.Concurrent;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates
{
  public static class TemplateImage
  {
    private static readonly ConcurrentDictionary<string, IconId> ourImages = new ConcurrentDictionary<string, IconId>();

    public static void Register(string name, IconId icon) => ourImages[name] = icon;

    /// <summary>The icon of the image name, null where none is registered.</summary>
    public static IconId GetImage(string name) => TryGet(name);

    public static IconId TryGet(string name) => name != null && ourImages.TryGetValue(name, out var icon) ? icon : null;
  }
}
