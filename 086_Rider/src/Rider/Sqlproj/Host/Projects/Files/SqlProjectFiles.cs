using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;

namespace Rider.Sqlproj.Host.Projects.Files;

/// <summary>
/// The files of a project that the worker has: each file that the project builds, with its text
/// and its QuotedIdentifier and AnsiNulls options, by full path. The text of an open document of
/// one of them goes to the worker as it is edited.
/// </summary>
internal class SqlProjectFiles
{
    private readonly RdLoadedSqlProject _rdProject;
    private readonly IDocumentHost _documentHost;
    private readonly DocumentManager _documentManager;
    private readonly HashSet<string> _files = new();

    public SqlProjectFiles(RdLoadedSqlProject rdProject, IDocumentHost documentHost, DocumentManager documentManager)
    {
        _rdProject = rdProject;
        _documentHost = documentHost;
        _documentManager = documentManager;
    }

    /// <summary>
    /// A file already handed over, missing on disk, or not built for the project's target
    /// framework is skipped.
    /// </summary>
    public void AddFile(IProjectFile projectFile, DeltaBuilder deltaBuilder)
    {
        var project = projectFile.GetProject();
        var path = projectFile.Location.FullPath;
        if (project == null || projectFile.IsMissing || _files.Contains(path))
            return;
        if (projectFile.Properties.GetBuildAction(project.GetRandomTargetFrameworkId()) != BuildAction.BUILD)
            return;

        _files.Add(path);
        var properties = projectFile.Properties.PropertiesCollection;
        deltaBuilder.CreateFile(new RdSqlProjectFile(path, GetText(_documentManager.GetOrCreateDocument(projectFile)),
            GetOption(properties, "QuotedIdentifier"), GetOption(properties, "AnsiNulls")));
    }

    /// <summary>
    /// A moved or renamed file is removed under the path it had.
    /// </summary>
    public void RemoveFile(IProjectFile projectFile, ProjectModelChange change, DeltaBuilder deltaBuilder)
    {
        var path = ((change as ProjectItemChange)?.OldLocation ?? projectFile.Location).FullPath;
        if (_files.Remove(path))
            deltaBuilder.RemoveFile(path);
    }

    public void ViewOpenedDocuments(Lifetime lifetime)
    {
        _documentHost.ViewDocuments(lifetime, (documentLifetime, _, document, _) =>
        {
            var projectFile = _documentManager.TryGetProjectFile(document);
            if (projectFile == null || !_files.Contains(projectFile.Location.FullPath))
                return;
            documentLifetime.Bracket(() => document.DocumentChanged += Handler, () => document.DocumentChanged -= Handler);

            void Handler(object sender, EventArgs args)
            {
                // The file may have left the project while its document stayed open.
                var path = projectFile.Location.FullPath;
                if (_files.Contains(path))
                    _rdProject.DocumentChange(new RdDocumentChange(path, GetText(document)));
            }
        });
    }

    private static string GetText(IDocument document)
    {
        using var _ = ReadLockCookie.Create();
        return document.GetText();
    }

    /// <summary>A file's option: On or True, Off or False, else not set.</summary>
    private static bool? GetOption(IReadOnlyDictionary<string, string> properties, string name)
    {
        if (!properties.TryGetValue(name, out var value))
            return null;
        if (value.Equals("On", StringComparison.OrdinalIgnoreCase) || value.Equals("True", StringComparison.OrdinalIgnoreCase))
            return true;
        if (value.Equals("Off", StringComparison.OrdinalIgnoreCase) || value.Equals("False", StringComparison.OrdinalIgnoreCase))
            return false;
        return null;
    }
}
