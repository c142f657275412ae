// Stand-in for NuGet's AssemblyBinding: one binding redirect of a configuration file, read from
// its <dependentAssembly> element.
using System.Linq;
using System.Xml.Linq;

namespace NuGet.Runtime
{
  public class AssemblyBinding
  {
    public string Name { get; private set; }
    public string PublicKeyToken { get; private set; }
    public string Culture { get; private set; }
    public string OldVersion { get; private set; }
    public string NewVersion { get; private set; }

    /// <summary>Reads a dependentAssembly element, whatever its XML namespace.</summary>
    public static AssemblyBinding Parse(XElement dependentAssembly)
    {
      var identity = dependentAssembly.Elements().FirstOrDefault(e => e.Name.LocalName == "assemblyIdentity");
      var redirect = dependentAssembly.Elements().FirstOrDefault(e => e.Name.LocalName == "bindingRedirect");
      return new AssemblyBinding
      {
        Name = (string)identity?.Attribute("name"),
        PublicKeyToken = (string)identity?.Attribute("publicKeyToken"),
        Culture = (string)identity?.Attribute("culture"),
        OldVersion = (string)redirect?.Attribute("oldVersion"),
        NewVersion = (string)redirect?.Attribute("newVersion")
      };
    }
  }
}
