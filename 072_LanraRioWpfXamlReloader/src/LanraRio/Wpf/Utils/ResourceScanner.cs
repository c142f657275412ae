/*
 * Lazily yields the application, then every resource dictionary reachable from application and
 * element resources through merged dictionaries, and each element that is a XAML root view. One
 * visited set spans the whole scan, so a dictionary shared by several owners is yielded once.
 */
using System.Collections.Generic;
using System.Windows;
using LanraRio.Wpf.XamlReloader.Utils.Tree;

namespace LanraRio.Wpf.Utils;

internal static class ResourceScanner
{
  public static IEnumerable<object> ScanAll()
  {
    var app = Application.Current;
    // When no Application is running, the sequence is empty.
    if (app is null) yield break;

    yield return app;
    var visited = new HashSet<ResourceDictionary>();
    foreach (object rd in ScanDictionaryTree(app.Resources, visited))
      yield return rd;

    foreach (var element in LiveElementLocator.GetAllVisualElements())
    {
      foreach (object rd in ScanDictionaryTree(element.Resources, visited))
        yield return rd;

      if (element.IsXamlRootView())
        yield return element;
    }
  }

  private static IEnumerable<ResourceDictionary> ScanDictionaryTree(ResourceDictionary? dict, HashSet<ResourceDictionary> visited)
  {
    if (dict is null) yield break;
    // Add returns false for a dictionary seen before, which also stops cycles among merged
    // dictionaries.
    if (!visited.Add(dict)) yield break;

    yield return dict;
    foreach (var md in dict.MergedDictionaries)
      foreach (var rd in ScanDictionaryTree(md, visited))
        yield return rd;
  }
}
