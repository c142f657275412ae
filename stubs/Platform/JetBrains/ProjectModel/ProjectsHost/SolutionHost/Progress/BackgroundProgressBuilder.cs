// Stand-in for the vendor platform's BackgroundProgressBuilder: builds a background task step by step.
using System;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress
{
  public sealed class BackgroundProgressBuilder
  {
    private string myId, myTitle, myHeader, myDescription;
    private bool myIndeterminate;
    private Action myCancel;
    private JetBrains.DataFlow.IProperty<double> myProgress;

    public static BackgroundProgressBuilder Create() => new BackgroundProgressBuilder();

    public BackgroundProgressBuilder WithId(string id) { myId = id; return this; }
    public BackgroundProgressBuilder WithTitle(string title) { myTitle = title; return this; }
    public BackgroundProgressBuilder WithHeader(string header) { myHeader = header; return this; }
    public BackgroundProgressBuilder WithDescription(string description) { myDescription = description; return this; }
    public BackgroundProgressBuilder AsIndeterminate() { myIndeterminate = true; return this; }
    public BackgroundProgressBuilder AsCancelable(Action cancel) { myCancel = cancel; return this; }
    public BackgroundProgressBuilder AsNonCancelable() { myCancel = null; return this; }
    public BackgroundProgressBuilder WithProgress(JetBrains.DataFlow.IProperty<double> progress) { myProgress = progress; return this; }

    public BackgroundProgress Build() => new BackgroundProgress(myId, myTitle, myHeader, myDescription, myIndeterminate, myCancel, myProgress);
  }
}
