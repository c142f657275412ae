// Stand-in for the vendor platform's XDocumentUtils: values of a project file's XML by a path of element
// names from its root (the first element on the path), read and written.
using System;
using System.Linq;
using System.Xml.Linq;

namespace JetBrains.MelbeTra.Psi.IisConfiguration
{
  public static class XDocumentUtils
  {
    public static XElement Find(XDocument document, string path)
    {
      var element = document.Root;
      foreach (var name in path.Split('/'))
      {
        element = element?.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        if (element == null) return null;
      }
      return element;
    }

    public static string GetValue(XDocument document, string path, string defaultValue = "") => Find(document, path)?.Value ?? defaultValue;

    /// <summary>Whether the value is the given one (true by default), whatever its case.</summary>
    public static bool GetBoolValue(XDocument document, string path, string trueValue = "true") =>
      string.Equals(Find(document, path)?.Value?.Trim(), trueValue, StringComparison.OrdinalIgnoreCase);

    /// <summary>Writes the value, making the elements of the path that are missing.</summary>
    public static void SetValue(XDocument document, string path, string value)
    {
      var element = document.Root!;
      foreach (var name in path.Split('/'))
      {
        var child = element.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        if (child == null) element.Add(child = new XElement(element.Name.Namespace + name));
        element = child;
      }
      element.Value = value;
    }
  }
}
