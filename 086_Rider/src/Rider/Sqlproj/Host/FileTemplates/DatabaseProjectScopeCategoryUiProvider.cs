/*
 * Supplies the template scope category captioned "Database Projects" with the database project
 * icon; both its main point and the only point it builds are new InDatabaseProject instances.
 */
using JetBrains.Application.Icons;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel.Resources;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;

namespace Rider.Sqlproj.Host.FileTemplates;

[ScopeCategoryUIProvider(Instantiation.DemandAnyThreadSafe, Priority = 66, ScopeFilter = ScopeFilter.LanguageIndependent)]
public class DatabaseProjectScopeCategoryUiProvider : ScopeCategoryUIProvider
{
    public DatabaseProjectScopeCategoryUiProvider()
        : base(ProjectModelThemedIcons.DatabaseProject.Id)
    {
        MainPoint = new InDatabaseProject();
    }

    public override IEnumerable<ITemplateScopePoint> BuildAllPoints()
    {
        yield return new InDatabaseProject();
    }
    
    public override string CategoryCaption => "Database Projects";
}
