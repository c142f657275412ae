/*
 * Makes templates scoped to InDatabaseProject available in database projects. The static
 * constructor registers icon names for template images, and the instance constructor adds a
 * creator for InDatabaseProject to the provider. ProvideScopePoints offers that point when the
 * current project passes the checks below.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;
using JetBrains.UI.ThemedIcons;

namespace Rider.Sqlproj.Host.FileTemplates;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class DatabaseProjectScopeProvider : ScopeProvider
{
    static DatabaseProjectScopeProvider()
    {
        TemplateImage.Register("DatabaseProjectTable", DatabasesThemedIcons.SqlTable.Id);
        TemplateImage.Register("DatabaseProjectView", DatabasesThemedIcons.SqlView.Id);
        TemplateImage.Register("DatabaseProjectFunction", DatabasesThemedIcons.SqlFunction.Id);
        TemplateImage.Register("DatabaseProjectScript",
            DatabaseProjectsThemedIcons.TemplateDatabaseFile.Id);
        TemplateImage.Register("PublishProfile", DatabaseProjectsThemedIcons.TemplatePublishDatabaseFile.Id);
    }

    public DatabaseProjectScopeProvider()
    {
        // Adds TryToCreate for InDatabaseProject to Creators, alongside whatever creators the base
        // provider holds.
        Creators.Add(TryToCreate<InDatabaseProject>);
    }

    public override IEnumerable<ITemplateScopePoint> ProvideScopePoints(TemplateAcceptanceContext context)
    {
        var project = context.GetProject();
        if (project != null)
        {
            if (project.IsSqlProject())
            {
                // A point is yielded only for SQL projects whose default language is CSHARP; any
                // other project, or no project, yields nothing.
                if (project.ProjectProperties.DefaultLanguage == ProjectLanguage.CSHARP)
                    yield return new InDatabaseProject();
            }
        }
    }
}

public class InDatabaseProject : InAnyProject
{
    /// <summary>
    /// The value is constant, so every instance returns the same UID from GetDefaultUID.
    /// </summary>
    private static readonly Guid DefaultUid = new("ec6da3e9-296d-4698-9876-2a33076c5633");

    public override Guid GetDefaultUID() => DefaultUid;

    public override string PresentableShortName => "Database projects";
}
