/*
 * Solution component that the implicit-usings feature calls to get a fresh
 * `RiderImplicitUsingsCalculator` for each project passed to `Create`.
 */
#nullable enable
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.CSharp.GlobalUsings;

namespace JetBrains.Rider.Backend.Features.Refactorings.GlobalUsings
{
  [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
  internal sealed class RiderImplicitUsingsCalculatorFactory : IImplicitUsingsCalculatorFactory
  {
    public ImplicitUsingsCalculator Create(IProject project) => new RiderImplicitUsingsCalculator(project);
  }
}
