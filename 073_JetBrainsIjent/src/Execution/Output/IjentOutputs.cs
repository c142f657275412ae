/*
 * Routes process output arriving from the model to IjentProcessOutput objects, one per channel.
 * Register keys an output by the Id that its Initialize obtains from the model, so Initialize has
 * to run before Register. Registration tells the model to start the channel and closes it when the
 * registration lifetime ends. Incoming byte chunks are queued in the output's own channel, and a
 * background loop decodes them as UTF-8 text before passing them to the processor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Threading;

namespace JetBrains.Ijent.Execution.Output;

[ShellComponent]
internal class IjentOutputs
{
  [NotNull] private readonly InteractionContextModel myModel;
  private readonly ConcurrentDictionary<int, IjentProcessOutput> myOutputs = new();

  public IjentOutputs(Lifetime lifetime, [NotNull] InteractionContextModel model)
  {
    myModel = model;

    // Data is handled on the delivering thread in arrival order, and OnDataReceived only enqueues,
    // so this handler stays short. Chunks for unknown channel ids are dropped.
    model.OutputChannelData.Scheduler = SynchronousScheduler.Instance;
    model.OutputChannelData.Advise(lifetime, change => { Get(change.ChannelId)?.OnDataReceived(change.Data); });
  }

  public void Register(Lifetime lifetime, [NotNull] IjentProcessOutput process)
  {
    try
    {
      // Removes the output when the lifetime ends, or right away if adding or starting the channel
      // throws.
      lifetime.Bracket(() => Add(process), () => { Remove(process); });
    }
    catch (Exception)
    {
      Remove(process);
      throw;
    }
  }

  private void Add([NotNull] IjentProcessOutput output)
  {
    if (!myOutputs.TryAdd(output.Id, output))
    {
      throw new InvalidOperationException($"Output with id {output.Id} already exists");
    }

    myModel.StartOutputChannel.SyncInterruptible(output.Id);
  }

  private void Remove([NotNull] IjentProcessOutput output)
  {
    if (!myOutputs.TryRemove(output.Id, out _))
    {
      return;
    }

    myModel.CloseOutputChannel.Sync(output.Id);
  }

  [CanBeNull]
  private IjentProcessOutput Get(int outputId)
  {
    return myOutputs.GetValueOrDefault(outputId);
  }
}

internal class IjentProcessOutput
{
  /// <summary>
  /// The nested lifetime ends with the process lifetime or earlier through Cancel, and either way
  /// it stops the reading loop.
  /// </summary>
  public IjentProcessOutput(Lifetime processLifetime, int processProtocolId, RdOutputChannelType type,
    [NotNull] InteractionContextModel model)
  {
    myProcessProtocolId = processProtocolId;
    myType = type;
    myModel = model;

    myDefinition = processLifetime.CreateNested();

    myOutputChannel = System.Threading.Channels.Channel.CreateUnbounded<byte[]>();
  }

  public Lifetime Lifetime => myDefinition.Lifetime;
  public int Id { get; private set; }

  /// <summary>
  /// Id stays 0 until this runs. The remote side assigns it for the given process and stream type,
  /// and reading starts right after.
  /// </summary>
  public void Initialize()
  {
    var args = new RdCreateOutputChannelArgs(myProcessProtocolId, myType);
    Id = myModel.CreateOutputChannel.SyncInterruptible(args);

    StartProcessing();
  }

  public void Cancel()
  {
    myDefinition.Terminate();
  }

  public void SetProcessor([NotNull] Action<string> processor)
  {
    myProcessor = processor;
  }

  public void OnDataReceived(byte[] data)
  {
    myOutputChannel.Writer.TryWrite(data);
  }

  /// <summary>
  /// Waits for queued chunks until the lifetime ends. Termination cancels the waits, and a false
  /// result from WaitToReadAsync ends the loop once the channel is completed. Text decoded while no
  /// processor is set is discarded.
  /// </summary>
  private void StartProcessing()
  {
    var reader = myOutputChannel.Reader;
    var decoder = System.Text.Encoding.UTF8.GetDecoder();
    ShellLifetimes.StartBackgroundAsync(Lifetime, async () =>
    {
      while (Lifetime.IsAlive)
      {
        var success = await reader.WaitToReadAsync(Lifetime);
        if (!success)
        {
          break;
        }

        var data = await reader.ReadAsync(Lifetime);
        // The decoder keeps the bytes of an incomplete character until the next chunk arrives.
        var chars = new char[decoder.GetCharCount(data, 0, data.Length)];
        var count = decoder.GetChars(data, 0, data.Length, chars, 0);
        var output = new string(chars, 0, count);
        myProcessor?.Invoke(output);
      }
    }).NoAwait();
  }

  private int myProcessProtocolId;
  private RdOutputChannelType myType;
  private InteractionContextModel myModel;

  /// <summary>
  /// Volatile so that a processor set from another thread is seen by the reading loop.
  /// </summary>
  [CanBeNull] private volatile Action<string> myProcessor;

  private readonly LifetimeDefinition myDefinition;
  /// <summary>
  /// Unbounded, so TryWrite in OnDataReceived does not drop chunks while the channel is open.
  /// </summary>
  private readonly System.Threading.Channels.Channel<byte[]> myOutputChannel;
}
