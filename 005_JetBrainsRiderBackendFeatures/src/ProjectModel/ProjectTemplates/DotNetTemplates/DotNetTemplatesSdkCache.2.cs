/*
 * Maps each registered template to the SDK that supplied it and keeps the highest SDK version
 * registered so far. Register fills both. Get looks a template up and falls back to Unknown.
 * IsLatest compares against the kept latest. Cleanup empties both, so later Register calls start
 * from nothing.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Rider.Model;
using Microsoft.TemplateEngine.Abstractions;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  [ShellComponent]
  public class DotNetTemplatesSdkCache
  {
    private readonly Dictionary<ITemplateInfo, RdProjectTemplateSdk> myMapping = new();
    private RdProjectTemplateSdk? myLatestTemplateSdk;

    public void Register([NotNull] RdProjectTemplateSdk templateSdk, [NotNull] IReadOnlyCollection<ITemplateInfo> templateInfos)
    {
      // Dictionary.Add throws if a template was already registered, even under another SDK.
      foreach (var templateInfo in templateInfos)
        myMapping.Add(templateInfo, templateSdk);

      // Only Major, then Minor, are compared: 8.0 after 7.1 becomes latest, but an equal version
      // keeps the first one.
      if (myLatestTemplateSdk == null || myLatestTemplateSdk.Major < templateSdk.Major || myLatestTemplateSdk.Major == templateSdk.Major && myLatestTemplateSdk.Minor < templateSdk.Minor)
        myLatestTemplateSdk = templateSdk;
    }

    [NotNull]
    public RdProjectTemplateSdk Get([CanBeNull] ITemplateInfo info)
    {
      if (info == null)
        return ProjectTemplatesHost.Unknown;
      // A stored null SDK also falls back to Unknown.
      return myMapping.TryGetValue(info, out var sdk) && sdk != null ? sdk : ProjectTemplatesHost.Unknown;
    }

    public bool IsLatest([NotNull] RdProjectTemplateSdk sdk)
    {
      // Before any Register, or after Cleanup, the latest is null, so a non-null sdk gives false.
      return Equals(sdk, myLatestTemplateSdk);
    }

    public void Cleanup()
    {
      myMapping.Clear();
      myLatestTemplateSdk = null;
    }
  }
}
