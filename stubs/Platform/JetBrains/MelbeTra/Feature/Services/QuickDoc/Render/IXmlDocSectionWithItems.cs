// Stand-in for the vendor platform's IXmlDocSectionWithItems: a section made of named items (parameters, exceptions).
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render
{
  public interface IXmlDocSectionWithItems : IXmlDocSection
  {
    void AddItem(RichText name, RichText description, string direction);
  }
}
