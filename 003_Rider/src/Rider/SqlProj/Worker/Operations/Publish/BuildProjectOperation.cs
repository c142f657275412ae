/*
 * Runs the project build as a named operation and turns the builder's status into a result. On
 * success it returns the project's SqlTargetPath property. Every other status becomes an
 * exception, which the operations runner records as a cancellation or a failure.
 */
using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Services;

namespace Rider.Sqlproj.Worker.Operations.Publish;

public class BuildProjectOperation(Lifetime lifetime, SqlProject project, IProjectsBuilder projectsBuilder) : IOperation<string>
{
    private readonly SqlProject _project = project;
    private readonly IProjectsBuilder _projectsBuilder = projectsBuilder;
    public string Name { get; } = $"Building project {project.ProjectFilePath.NameWithoutExtension}";
    public Lifetime Lifetime { get; } = lifetime;
    public async Task<string> Execute(IOperationContext context)
    {
        var status = await _projectsBuilder.BuildProject(Lifetime, _project);
        switch (status)
        {
            case RdBuildStatus.Succeeded:
                // A successful build without a SqlTargetPath property still fails the operation,
                // so callers never receive a null path.
                return _project.GetProperty("SqlTargetPath") ?? throw new OperationFailedException("Could not retrieve SqlTargetPath");
            case RdBuildStatus.Cancelled:
                throw new OperationCanceledException("Operation was cancelled");
            case RdBuildStatus.Failed:
                throw new OperationFailedException("Failed to build project");
            default:
                throw new ArgumentOutOfRangeException($"Unknown status: {status}");
        }
    }
}
