// Stand-in for the vendor platform's creation of a background task from its builder.
namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress
{
  public static class BackgroundProgressBuilderEx
  {
    public static BackgroundProgress Create(this BackgroundProgressBuilder builder) => builder.Build();
  }
}
