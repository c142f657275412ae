// Stand-in for the vendor platform's ISqlProjectConfiguration: the configuration of a SQL project,
// with its SQLCMD variables.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties.Sqlproj
{
  public interface ISqlProjectConfiguration : IProjectConfiguration
  {
    IReadOnlyCollection<SqlCmdVariable> Variables { get; }
  }
}
