// Stand-in for the vendor platform's MsBuildProjectModelSession: an edit of project files, each
// read once and written back when the edit ends; a session of the projects host has the connection
// to MSBuild and lives as long as its lifetime.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.Platform.MsBuildHost.ProjectModel
{
  public sealed class MsBuildProjectModelSession
  {
    private readonly Dictionary<IProjectMark, XDocument> myDocuments = new Dictionary<IProjectMark, XDocument>();

    public MsBuildProjectModelSession() { }

    public MsBuildProjectModelSession(JetBrains.Lifetimes.Lifetime sessionLifetime, MsBuildConnection connection)
    {
      SessionLifetime = sessionLifetime;
      Connection = connection;
    }

    public JetBrains.Lifetimes.Lifetime SessionLifetime { get; }
    public MsBuildConnection Connection { get; }

    public XDocument GetDocument(IProjectMark mark)
    {
      if (!myDocuments.TryGetValue(mark, out var document))
        myDocuments[mark] = document = XDocument.Load(mark.Location.FileAccessPath, LoadOptions.PreserveWhitespace);
      return document;
    }

    public void AddItem(IProjectMark mark, string itemType, string include, List<RdItemMetadata> metadata, string condition = null) =>
      MsBuildProjectModelOperations.AddItem(this, mark, itemType, include, metadata, condition, null, null, null);

    /// <summary>Writes the project files that the edit changed.</summary>
    public void Save()
    {
      foreach (var (mark, document) in myDocuments.ToList())
        document.Save(mark.Location.FileAccessPath);
    }
  }
}
