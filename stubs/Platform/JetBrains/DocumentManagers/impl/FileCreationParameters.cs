// Stand-in for the vendor platform's FileCreationParameters of another version (with the item's
// metadata alone): the file keeps the build action that its project gives it.
using System.Collections.Generic;
using JetBrains.Util.Dotnet.MSBuild;

namespace JetBrains.DocumentManagers.impl
{
  public class FileCreationParameters : JetBrains.DocumentManagers.Transactions.ProjectHostActions.FileCreationParameters
  {
    public FileCreationParameters(IReadOnlyDictionary<string, string> metadata) : base(null, new MsBuildItemMetadata(metadata)) { }
  }
}
