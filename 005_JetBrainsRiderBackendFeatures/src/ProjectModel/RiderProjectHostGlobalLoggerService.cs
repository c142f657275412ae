/*
 * Turns project host global logging on whenever the frontend's design-time build logging setting
 * is true, reading the setting on each query.
 */
using JetBrains.Application;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [ShellComponent]
  public class RiderProjectHostGlobalLoggerService : ProjectHostLoggerService.GlobalService
  {
    private readonly ProjectModelShellModel myModel;

    public RiderProjectHostGlobalLoggerService
      (ProjectModelShellModel model) => myModel = model;

    public override bool AlwaysEnabled => myModel.DesignTimeBuildLogging.Value;
  }
}
