// Stand-in for the vendor platform's XDocumentTabProviderBase: tabs of a project's properties read from
// its project file's XML; an edited item writes the values of the XML's paths (element names from the
// root) that it gives.
using System.Collections.Generic;
using System.Xml.Linq;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects
{
  public abstract class XDocumentTabProviderBase
  {
    public abstract int Order { get; }

    protected abstract ICollection<IEditProjectPropertiesTabGroup> CreateTabs(IProject project, XDocument document);

    protected abstract Pair<string, string>[] GetNewValues(RdEditPropertyItem item, IProject project);

    public ICollection<IEditProjectPropertiesTabGroup> GetTabs(IProject project, XDocument document) => CreateTabs(project, document);

    public Pair<string, string>[] GetValues(RdEditPropertyItem item, IProject project) => GetNewValues(item, project);
  }
}
