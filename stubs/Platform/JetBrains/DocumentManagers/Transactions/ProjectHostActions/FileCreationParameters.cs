// Stand-in for the vendor platform's FileCreationParameters of the project host: how a file is
// listed in its project file when it is added: its build action and metadata.
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.MSBuild;

namespace JetBrains.DocumentManagers.Transactions.ProjectHostActions
{
  public class FileCreationParameters
  {
    public FileCreationParameters(BuildAction buildAction, MsBuildItemMetadata metadata)
    {
      BuildAction = buildAction;
      Metadata = metadata;
    }

    public BuildAction BuildAction { get; }
    public MsBuildItemMetadata Metadata { get; }
  }
}
