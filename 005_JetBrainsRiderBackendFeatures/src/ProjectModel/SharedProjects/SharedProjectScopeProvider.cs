/*
 * Supplies live template scope points for shared projects. The constructor registers a factory in
 * Creators that can rebuild InCSharpProjectFile from its string form. ProvideScopePoints offers
 * that same point only when the template context's project is a shared project, and other projects
 * get an empty sequence.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.LiveTemplates.CSharp.Scope;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.SharedProjects
{
  [ShellComponent]
  public class SharedProjectScopeProvider : ScopeProvider
  {
    public SharedProjectScopeProvider()
    {
      Creators.AddRange(new System.Func<string, ITemplateScopePoint>[]
      {
        TryToCreate<InCSharpProjectFile>,
      });
    }

    public override IEnumerable<ITemplateScopePoint> ProvideScopePoints(TemplateAcceptanceContext context)
    {
      if (context.GetProject().IsSharedProject())
      {
        yield return new InCSharpProjectFile();
      }
    }
  }
}
