/*
 * Builds resource identifiers either from a pack URI or from an assembly name and relative path,
 * and lowercases both parts.
 */
using System;
using LanraRio.Resources;
using LanraRio.Wpf.XamlReloader.Utils.Resources;

namespace LanraRio.Wpf;

internal static class ResourceIdFactory
{
  public static ResourceId Create(Uri sourceUri)
  {
    var location = PackUriParser.TryParse(sourceUri.OriginalString)
                   ?? throw new InvalidOperationException($"Cannot parse pack URI: '{sourceUri}' (OriginalString='{sourceUri.OriginalString}')");
    return Create(location.AssemblyName, location.RelativePath);
  }

  public static ResourceId Create(string assemblyName, string relativePath)
  {
    // Lowercasing gives differently cased spellings, such as "Views/Main.xaml" and
    // "views/main.xaml", identical strings.
    return new ResourceId(assemblyName.ToLowerInvariant(), relativePath.ToLowerInvariant());
  }
}
