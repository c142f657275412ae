// Stand-in for the vendor platform's IDotSettingsPreserver: keeps, for an edit of a project's
// properties, the handlers of the items that write the project's settings (not its project file).
using System;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.DotSettings
{
  public interface IDotSettingsPreserver
  {
    void RegisterHandler(string itemId, Action<RdEditPropertyItem> handler);
  }
}
