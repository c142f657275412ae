// Stand-in for the vendor platform's XmlDocSectionFactory: makes the section of an XML documentation tag.
namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render
{
  public abstract class XmlDocSectionFactory
  {
    protected abstract IXmlDocSection CreateSection(string tag, string name, bool collapsed);

    internal IXmlDocSection Create(string tag, string name, bool collapsed) => CreateSection(tag, name, collapsed);
  }
}
