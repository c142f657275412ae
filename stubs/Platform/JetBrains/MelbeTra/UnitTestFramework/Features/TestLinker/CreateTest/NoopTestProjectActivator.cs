// Stand-in for the vendor platform's NoopTestProjectActivator: adds no test project (the product's
// activator, which adds it to the solution, derives from it).
using System.Threading;
using System.Threading.Tasks;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  public class NoopTestProjectActivator
  {
    public virtual Task<IProjectReference> Create(ITestClassGenerationContext ctx, VirtualFileSystemPath projectFile,
      IProjectFolder parentFolder, CancellationToken ct) => Task.FromResult<IProjectReference>(null);
  }
}
