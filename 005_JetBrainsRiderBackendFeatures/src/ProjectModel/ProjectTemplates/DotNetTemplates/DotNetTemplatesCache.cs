using System.Collections.Generic;
using JetBrains.Application;
using Microsoft.TemplateEngine.Abstractions;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  /// <summary>
  /// The templates of the last full load, which a session that asks for cached templates reuses.
  /// </summary>
  [ShellComponent]
  public class DotNetTemplatesCache
  {
    private List<ITemplateInfo> myTemplates;

    public bool TryGetValue(out List<ITemplateInfo> templates)
    {
      templates = myTemplates;
      return templates != null;
    }

    public void Register(List<ITemplateInfo> templates) => myTemplates = templates;
  }
}
