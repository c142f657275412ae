// Stand-in for the vendor platform's BuildToolProjectParser: what a project file's targets run.
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace JetBrains.Platform.MsBuildHost.Autodetect.Advanced
{
  public static class BuildToolProjectParser
  {
    /// <summary>The commands of the Exec tasks of each target of the project element, by target name.</summary>
    public static Dictionary<string, List<string>> GetExecuteCommandsInTargets(XmlElement projectElement) =>
      projectElement.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "Target")
        .GroupBy(target => target.GetAttribute("Name"))
        .ToDictionary(group => group.Key, group => group
          .SelectMany(target => target.GetElementsByTagName("Exec", target.NamespaceURI).OfType<XmlElement>())
          .Select(exec => exec.GetAttribute("Command")).ToList());
  }
}
