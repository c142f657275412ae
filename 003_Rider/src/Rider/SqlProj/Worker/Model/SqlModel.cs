/*
 * Keeps one TSqlModel per project and runs all work on it through an unbounded channel that a
 * single background loop drains in order. A project change becomes either a full reload or an
 * incremental update. A reload also starts a new model lifetime, so commands already queued under
 * the older lifetime are skipped. A timer separately checks every second and queues validation
 * only when the queue is empty and a change has been counted since the last validation. Problem
 * subscriptions also go through the channel, so they run on the same loop as validation's writes
 * to the problem set.
 */
using System.Threading.Channels;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.SqlServer.Dac.Model;
using Rider.Sqlproj.Worker.Model.Commands;
using Rider.Sqlproj.Worker.Model.Problems;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Projects.Utils;
using Rider.Sqlproj.Worker.Utils;
using Channel = System.Threading.Channels.Channel;

namespace Rider.Sqlproj.Worker.Model;

public class SqlModel
{
  private readonly ILog _logger = Log.GetLog<SqlModel>();
  /// <summary>
  /// Unbounded, so the TryWrite calls below are not refused for lack of room while the writer stays
  /// open.
  /// </summary>
  private readonly Channel<ISqlModelCommand> _channel = Channel.CreateUnbounded<ISqlModelCommand>();
  /// <summary>
  /// Counts changes since the last validation and is updated from more than one thread, so every
  /// access uses Interlocked; the timer reads it and resets it to zero in one step.
  /// </summary>
  private int _pendingChangesCount;
  private readonly Lifetime _projectLifetime;
  private readonly SqlProject _sqlProject;
  /// <summary>
  /// Each call to Next ends the previously issued lifetime, so commands that captured the old one
  /// become not alive.
  /// </summary>
  private readonly SequentialLifetimes _modelLifetimes;
  private Lifetime _modelLifetime;
  /// <summary>
  /// Commands replace it through the ref on the processing loop; a scheduled reload also sets it to
  /// null straight away.
  /// </summary>
  private TSqlModel? _model;
  /// <summary>
  /// The set's comparer, not reference equality, decides which problems count as duplicates.
  /// </summary>
  private ViewableSet<SqlProjectProblem> Problems { get; } = new(new HashSet<SqlProjectProblem>(new SqlProjectProblemComparer()));

  public SqlModel(Lifetime projectLifetime, SqlProject sqlProject)
  {
    _projectLifetime = projectLifetime;
    _sqlProject = sqlProject;
    _modelLifetimes = new SequentialLifetimes(projectLifetime);
    _modelLifetime = _modelLifetimes.Next();
    // The initial reload is queued before project changes are subscribed, so later updates apply
    // to the loaded model; it counts as a change, so the loaded model is validated too.
    ScheduleModelReload();
    Interlocked.Increment(ref _pendingChangesCount);
    ValidateModelPeriodically(projectLifetime);
    BeginProcessingAsync(_channel.Reader);
    sqlProject.ProjectChanged.Advise(projectLifetime, OnProjectChange);
  }

  /// <summary>
  /// The subscription is queued instead of made directly so that it runs on the processing loop, in
  /// order with validation writes to Problems; if the subscriber's lifetime ends before the command
  /// runs, the loop skips it.
  /// </summary>
  public void ViewProblems(Lifetime lifetime, Action<Lifetime, SqlProjectProblem> handler)
  {
    _channel.Writer.TryWrite(new Lambda(lifetime,
      () => Problems.View(lifetime, handler)));
  }

  private void OnProjectChange(ProjectChange change)
  {
    // For example, a change that lists "Collation", a TSqlModelOptions property, forces a reload,
    // while a change that lists only unrelated properties is applied as an update.
    if (IsReloadRequired(change.Properties))
      ScheduleModelReload();
    else
      ScheduleModelUpdate(change);
    Interlocked.Increment(ref _pendingChangesCount);
  }

  private void ScheduleModelReload()
  {
    // Ending the old lifetime before the reload is written means any update or validation still
    // queued for the discarded model is skipped.
    _modelLifetime = _modelLifetimes.Next();
    // Cleanup the existing model first
    _model = null;
    // Sql160 is used when the project names no target platform.
    var platform = _sqlProject.GetTargetPlatform() ?? SqlPlatforms.Sql160;
    var files = _sqlProject.GetAllFiles().Select(x => x.AsSnapshot()).ToArray();
    var modelOptions = SqlModelOptionsRetriever.GetOptions(_sqlProject.GetProperties());
    var command = new ReloadModel(_modelLifetime, platform, modelOptions, files);
    _channel.Writer.TryWrite(command);
  }

  private void ScheduleModelUpdate(ProjectChange change)
  {
    // Captures the current model lifetime, so a later reload makes this update obsolete; the
    // reload rereads every file anyway.
    var command = new UpdateModel(_modelLifetime, change);
    _channel.Writer.TryWrite(command);
  }

  private void ScheduleModelValidation()
  {
    var command = new ValidateModel(_modelLifetime, Problems);
    _channel.Writer.TryWrite(command);
  }

  /// <summary>
  /// Option names are matched through KnownProperties, so their case does not matter.
  /// </summary>
  private static bool IsReloadRequired(IReadOnlySet<string> changedProperties) => changedProperties.Contains("DSP") || changedProperties.Any(SqlModelOptionsRetriever.IsKnownProperty);

  private void ValidateModelPeriodically(Lifetime lifetime)
  {
    Task.Run(async () =>
    {
      while (lifetime.IsAlive)
      {
        // The delay is cancelled with the lifetime, so the loop usually ends by that cancellation
        // rather than by the while check.
        await Task.Delay(TimeSpan.FromSeconds(1), lifetime);
        // Prefer waiting for the queue to be empty and changes to be stopped before validating the model
        if (_channel.Reader.Count == 0 && Interlocked.Exchange(ref _pendingChangesCount, 0) > 0)
          ScheduleModelValidation();
      }
    }, lifetime).NoAwait();
  }

  private void BeginProcessingAsync(ChannelReader<ISqlModelCommand> reader)
  {
    Task.Run(async () =>
    {
      // Reading stops when the project lifetime ends; commands run one at a time, in the order
      // they were written.
      await foreach (var command in reader.ReadAllAsync(_projectLifetime))
      {
        // Skips commands whose lifetime has ended, such as those for a replaced model or a
        // departed subscriber.
        if (command.Lifetime.IsNotAlive)
          continue;
        try
        {
          // MelbeTra disable once AccessToModifiedClosure
          command.Execute(ref _model);
        }
        catch (Exception e)
        {
          // Cancellation is expected when a command's lifetime ends while it runs, so it is not
          // logged; the loop goes on after any failure.
          if (e is not OperationCanceledException)
            _logger.Error(e, $"Error during {command.GetType()} command execution");
        }
      }
    }, _projectLifetime).NoAwait();
  }
}
