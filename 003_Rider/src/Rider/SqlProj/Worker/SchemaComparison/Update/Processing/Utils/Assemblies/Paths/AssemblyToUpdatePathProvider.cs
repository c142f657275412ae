/*
 * Path provider used when an assembly reference is updated; it returns the built path unchanged.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.Assemblies.Paths
{
  internal class AssemblyToUpdatePathProvider : AssemblyPathProvider
  {
    protected override string PostProcessPath(string path)
    {
      return path;
    }
  }
}
