// Stand-in for the vendor platform's DTE client: hands out the objects of the DTE automation
// interfaces for the items of the IDE's project model.
using JetBrains.EnvDTE.Client.Impl.ProjectModelImpl;
using JetBrains.Rider.Model;

namespace JetBrains.EnvDTE.Client.Impl
{
  public class DteImplementation
  {
    public DteImplementation(DteProtocolModel model)
    {
      Model = model;
    }

    public DteProtocolModel Model { get; }

    public ProjectImplementation GetProject(ProjectItemModel item) => new ProjectImplementation(this, item);
  }
}
