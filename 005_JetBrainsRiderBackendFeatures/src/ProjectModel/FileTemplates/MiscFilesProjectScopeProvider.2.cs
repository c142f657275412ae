/*
 * Offers the C# project file template scope inside the misc files project. The provider yields
 * InCSharpProjectFile only when the context is in misc scope and has either no project file or a
 * C# one. The utility methods decide misc scope from the project file if there is one, otherwise
 * from the folder. For hotspots, they use the project file of the session's single document.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.LiveTemplates.CSharp.Scope;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.FileTemplates
{
  [ShellComponent]
  public class MiscFilesProjectScopeProvider : ScopeProvider
  {
    public override IEnumerable<ITemplateScopePoint> ProvideScopePoints(TemplateAcceptanceContext context)
    {
      if (MiscFilesProjectScopeUtils.IsMiscScope(context))
      {
        // A misc file of another language gets no scope points, so C# templates aren't offered for
        // it.
        if (context.ProjectFile != null && !context.ProjectFile.LanguageType.Is<CSharpProjectFileType>())
          yield break;

        yield return new InCSharpProjectFile();
      }
    }
  }

  public static class MiscFilesProjectScopeUtils
  {
    public static bool IsMiscScope([NotNull] TemplateAcceptanceContext context)
    {
      if (context.ProjectFile != null)
        return IsMiscScope(context.ProjectFile);

      // A context with neither a file nor a folder counts as misc scope.
      return context.ProjectFolder == null ||
             IsMiscScope(context.ProjectFolder);
    }

    public static bool IsMiscScope([NotNull] IHotspotContext context)
    {
      // If any step of this chain gives null, the check below returns false.
      var projectFile = context.SessionContext.Documents.SingleItem()
        ?.GetPsiSourceFile(context.SessionContext.Solution)?.ToProjectFile()
                        ?? null;
      return projectFile != null && IsMiscScope(projectFile);
    }

    private static bool IsMiscScope([NotNull] IProjectItem projectItem)
    {
      return projectItem.GetProject().IsMiscFilesProject();
    }
  }
}
