/*
 * Adds the C# project file scope point in the miscellaneous-files scope unless the context has a
 * project file whose language type is not C#; a context with no project file still gets the scope
 * point.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.ScopePoints;
using JetBrains.MelbeTra.LiveTemplates.CSharp.Scope;

namespace JetBrains.Rider.Backend.Features.ProjectModel.FileTemplates
{
    [ShellComponent]
    public class MiscFilesProjectScopeProvider : ScopeProvider
    {
        public override IEnumerable<ITemplateScopePoint> ProvideScopePoints(TemplateAcceptanceContext context)
        {
            if (MiscFilesProjectScopeUtils.IsMiscScope(context))
            {
                if (context.ProjectFile != null && !context.ProjectFile.LanguageType.Is<JetBrains.ProjectModel.CSharpProjectFileType>())
                   yield break;
                    
                yield return new InCSharpProjectFile();
            }
        }
    }
}
