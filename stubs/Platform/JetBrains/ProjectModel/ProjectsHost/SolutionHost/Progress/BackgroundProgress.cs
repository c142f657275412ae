// Stand-in for the vendor platform's BackgroundProgress: a task that the IDE shows in its background
// tasks while it runs, with its title, header and description and its progress, which the user may
// cancel.
using System;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress
{
  public sealed class BackgroundProgress
  {
    public BackgroundProgress(string id, string title, string header, string description, bool isIndeterminate, Action cancel,
      JetBrains.DataFlow.IProperty<double> progress = null)
    {
      Progress = progress;
      Id = id;
      Title = title;
      myHeader = header;
      myDescription = description;
      IsIndeterminate = isIndeterminate;
      Cancel = cancel;
    }

    public string Id { get; }
    public string Title { get; }
    public string Header => HeaderProperty?.Value ?? myHeader;
    public string Description => DescriptionFromProgress && Progress != null ? $"{Progress.Value:P0}" : DescriptionProperty?.Value ?? myDescription;
    private readonly string myHeader, myDescription;

    /// <summary>Where the header and description follow a property (null where they are fixed).</summary>
    public JetBrains.DataFlow.IProperty<string> HeaderProperty { get; init; }
    public JetBrains.DataFlow.IProperty<string> DescriptionProperty { get; init; }
    public bool DescriptionFromProgress { get; init; }
    public bool IsIndeterminate { get; }
    /// <summary>Cancels the task; null for a task that cannot be cancelled.</summary>
    public Action Cancel { get; }
    /// <summary>The fraction of the task done; null for a task that does not tell it.</summary>
    public JetBrains.DataFlow.IProperty<double> Progress { get; }
  }
}
