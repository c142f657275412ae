// Stand-in for the vendor platform's CompiledElementXmlDocProvider: the XML documentation of a
// compiled element, from the documentation file beside its assembly; the stand-in code model reads
// no assembly's documentation, so it has none.
using System.Xml;
using JetBrains.MelbeTra.Psi.Impl.Reflection2;

namespace JetBrains.MelbeTra.Psi.XmlDoc
{
  public class CompiledElementXmlDocProvider
  {
    public virtual XmlNode GetXmlDoc(CompiledElementBase element, bool inherit) => null;
  }
}
