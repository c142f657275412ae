// Stand-in for the vendor platform's EditPropertyItemBuilder: the sections and items of the IDE's
// editor of a project's properties.
using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils
{
  public static class EditPropertyItemBuilder
  {
    /// <summary>An empty section of the title.</summary>
    public static RdEditPropertySection Section(string title) => new RdEditPropertySection(title, new List<RdEditPropertyItem>());
  }
}
