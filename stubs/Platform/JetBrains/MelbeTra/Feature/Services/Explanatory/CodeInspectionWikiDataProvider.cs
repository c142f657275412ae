// Stand-in for the vendor platform's CodeInspectionWikiDataProvider: the help links of the code inspections, as a product's resources give them (lines of an inspection id and its link).
using System;
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Explanatory
{
  public abstract class CodeInspectionWikiDataProvider : ICodeInspectionWikiDataProvider
  {
    private Dictionary<string, string> myLinks;

    protected abstract string GetHelpLinksFromResources();

    /// <summary>The help link of an inspection, if the resources give one.</summary>
    public bool TryGetValue(string inspectionId, out string url)
    {
      if (myLinks == null)
      {
        var links = new Dictionary<string, string>();
        foreach (var line in (GetHelpLinksFromResources() ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
          var parts = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
          if (parts.Length == 2) links[parts[0]] = parts[1].Trim();
        }
        myLinks = links;
      }
      return myLinks.TryGetValue(inspectionId, out url);
    }
  }
}
