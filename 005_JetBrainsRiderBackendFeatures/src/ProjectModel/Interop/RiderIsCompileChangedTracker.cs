/*
 * A member-less solution component whose only role comes through its
 * IHideImplementation<IsCompileChangedTracker> marker interface.
 */
using JetBrains.Application.Components;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Env;
using JetBrains.MelbeTra.Psi;

// MelbeTra disable once CheckNamespace
namespace JetBrains.Rider.Backend.Features.ProjectModel.Interop;

[SolutionComponent]
public class RiderIsCompileChangedTracker : IHideImplementation<IsCompileChangedTracker>
{
}
