// Stand-in for the vendor platform's FileTemplateProperties: the custom properties of a file template
// (the default name and extension of the file it makes, and its category), "" where it has none.
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.FileTemplates
{
  public static class FileTemplateProperties
  {
    public static readonly Property FileName = new Property("FileName");
    public static readonly Property Extension = new Property("Extension");
    public static readonly Property Category = new Property("Category");

    public sealed class Property
    {
      private readonly string myName;

      public Property(string name) => myName = name;

      public string Get(Template template) => template.CustomProperties.TryGetValue(myName, out var value) ? value : "";
    }
  }
}
