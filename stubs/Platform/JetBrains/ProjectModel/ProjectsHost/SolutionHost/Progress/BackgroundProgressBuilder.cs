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
    /// <summary>A task whose title, step and fraction are those of the progress indicator.</summary>
    public static BackgroundProgressBuilder FromProgressIndicator(JetBrains.Application.Progress.IProgressIndicator indicator)
    {
      var builder = Create().WithHeader(indicator.TaskName).WithDescription(indicator.CurrentItemText);
      if (indicator is JetBrains.Application.Progress.ProgressIndicator progressIndicator)
        builder.WithHeader(progressIndicator.Name).WithProgress(progressIndicator.Fraction).WithDescriptionFromProgress(progressIndicator.StepName);
      return builder;
    }

    /// <summary>The header follows the property.</summary>
    public BackgroundProgressBuilder WithHeader(JetBrains.DataFlow.IProperty<string> header) { myHeaderProperty = header; return this; }

    /// <summary>The description tells the progress's fraction done, as a percentage.</summary>
    public BackgroundProgressBuilder WithDescriptionFromProgress() { myDescriptionFromProgress = true; return this; }

    private BackgroundProgressBuilder WithDescriptionFromProgress(JetBrains.DataFlow.IProperty<string> description) { myDescriptionProperty = description; return this; }

    private JetBrains.DataFlow.IProperty<string> myHeaderProperty, myDescriptionProperty;
    private bool myDescriptionFromProgress;

    public BackgroundProgressBuilder WithProgress(JetBrains.DataFlow.IProperty<double> progress) { myProgress = progress; return this; }

    public BackgroundProgress Build() => new BackgroundProgress(myId, myTitle, myHeader, myDescription, myIndeterminate, myCancel, myProgress)
    {
      HeaderProperty = myHeaderProperty,
      DescriptionProperty = myDescriptionProperty,
      DescriptionFromProgress = myDescriptionFromProgress
    };
  }
}
