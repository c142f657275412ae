/*
 * Path provider used when an assembly reference is added. It passes the built path through
 * SqlFileUtils.CreateUniqueTwoPartFilename.
 */
using Microsoft.Data.Tools.Schema.Utilities.Sql.Common;
using Microsoft.Data.Tools.Sql.DesignServices;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.Assemblies.Paths
{
  internal class AssemblyToAddPathProvider : AssemblyPathProvider
  {
    protected override string PostProcessPath(string path)
    {
      return SqlFileUtils.CreateUniqueTwoPartFilename(path);
    }
  }
}
