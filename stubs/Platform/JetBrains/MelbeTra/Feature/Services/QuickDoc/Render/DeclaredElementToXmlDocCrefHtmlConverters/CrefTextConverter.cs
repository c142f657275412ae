// Stand-in for the vendor platform's converters of a documentation reference (cref) to its text: the referenced
// element's short name, read from the reference's id (no element is resolved here).
namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render.DeclaredElementToXmlDocCrefHtmlConverters
{
  public static class CrefTextConverter
  {
    public static string ToText(string cref)
    {
      var name = cref.Length > 2 && cref[1] == ':' ? cref.Substring(2) : cref;
      var parameters = name.IndexOf('(');
      if (parameters >= 0) name = name.Substring(0, parameters);
      return name.Substring(name.LastIndexOf('.') + 1);
    }
  }
}
