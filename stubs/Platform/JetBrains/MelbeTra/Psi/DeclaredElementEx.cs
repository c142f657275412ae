// Stand-in for the vendor platform's helpers of declared elements. The compiled assemblies' documentation files are not read here, so elements have no XML documentation but that of their declarations.
using System.Xml;

namespace JetBrains.MelbeTra.Psi
{
  public static class DeclaredElementEx
  {
    public static XmlNode GetXMLDoc(this IDeclaredElement element, bool inherit) => null;
  }
}
