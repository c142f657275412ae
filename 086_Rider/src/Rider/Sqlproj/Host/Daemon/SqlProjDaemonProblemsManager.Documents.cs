using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace Rider.Sqlproj.Host.Daemon;

internal partial class SqlProjDaemonProblemsManager
{
    /// <summary>
    /// The documents of the solution's files at the paths; a path of no file, or of a file with no
    /// document, gives none, and a document is given once.
    /// </summary>
    private IEnumerable<IDocument> GetDocumentsToInvalidate(IEnumerable<VirtualFileSystemPath> paths) =>
        paths.SelectMany(path => _solution.FindProjectItemsByLocation(path).OfType<IProjectFile>())
            .Select(GetDocument)
            .Where(document => document != null)
            .Distinct()
            .ToList();
}
