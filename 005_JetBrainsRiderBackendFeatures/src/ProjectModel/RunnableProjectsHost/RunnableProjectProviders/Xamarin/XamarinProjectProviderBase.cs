/*
 * Common base for the Xamarin providers: each subclass supplies CreateRunnableProject, while the
 * hidden kinds, console and static method, are fixed here for all of them.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders.Xamarin
{
    public abstract class XamarinProjectProviderBase : IRunnableProjectProvider
    {
        public abstract RunnableProject CreateRunnableProject(IProject project, string name, string fullName,
            IconModel icon);

        public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds { get; } =
            new[] {CommonRunnableProjectKinds.Console, CommonRunnableProjectKinds.StaticMethod};
    }
}
