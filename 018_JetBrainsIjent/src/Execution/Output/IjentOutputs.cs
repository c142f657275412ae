/*
 * Routes output data from the protocol model to per-channel handlers and turns the raw bytes into
 * text. IjentOutputs keeps a registry keyed by channel id: registering opens the channel on the
 * model, and ending the registration lifetime removes the entry and closes the channel. Each
 * IjentProcessOutput must be initialized first to get its id from the model. It then buffers
 * incoming chunks and decodes them on a background loop that feeds the current processor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Channels;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Threading;

namespace JetBrains.Ijent.Execution.Output;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
internal class IjentOutputs
{
  [NotNull]
  private readonly InteractionContextModel myModel;

  private readonly ConcurrentDictionary<int, IjentProcessOutput> myOutputs;

  public IjentOutputs(Lifetime lifetime, [NotNull] InteractionContextModel model)
  {
    myOutputs = new ConcurrentDictionary<int, IjentProcessOutput>();
    myModel = model;
    // Data arrives synchronously on the delivering thread, which only enqueues the bytes, and
    // chunks for unregistered ids are dropped.
    model.OutputChannelData.Scheduler = SynchronousScheduler.Instance;
    model.OutputChannelData.Advise(lifetime, change =>
    {
      var handler = Get(change.ChannelId);
      handler?.OnDataReceived(change.Data);
    });
  }


  public void Register(Lifetime lifetime, [NotNull] IjentProcessOutput process)
  {
    try
    {
      lifetime.Bracket(() => Add(process), () => Remove(process));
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
      throw new InvalidOperationException($"Output with id {output.Id} already exists");

    myModel.StartOutputChannel.SyncInterruptible(output.Id);
  }

  private void Remove([NotNull] IjentProcessOutput output)
  {
    if (!myOutputs.TryRemove(output.Id, out _))
      return;
    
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
  private readonly LifetimeDefinition myDefinition;
  private readonly Channel<byte[]> myOutputChannel;
  [CanBeNull]
  private volatile Action<string> myProcessor;
  private int myProcessProtocolId;
  private RdOutputChannelType myType;
  private InteractionContextModel myModel;
  /// <summary>
  /// Stays 0 until Initialize stores the id assigned by the model, and IjentOutputs keys its
  /// registry by this value.
  /// </summary>
  public int Id { get; private set; }
  
  public IjentProcessOutput(Lifetime processLifetime, int processProtocolId, RdOutputChannelType type, [NotNull] InteractionContextModel model)
  {
    myProcessProtocolId = processProtocolId;
    myType = type;
    myModel = model;
    myDefinition = processLifetime.CreateNested();
    myOutputChannel = Channel.CreateUnbounded<byte[]>();
  }
  
  public Lifetime Lifetime => myDefinition.Lifetime;
  
  public void Initialize()
  {
    var args = new RdCreateOutputChannelArgs(myProcessProtocolId, myType);

    Id = myModel.CreateOutputChannel.SyncInterruptible(args);

    StartProcessing();
  }
  
  public void Cancel()
  {
    // Ending the nested lifetime, or the parent process lifetime, cancels the loop's pending wait
    // and stops processing.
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

  private void StartProcessing()
  {
    var reader = myOutputChannel.Reader;
    var decoder = System.Text.Encoding.UTF8.GetDecoder();

    Lifetime.StartBackgroundAsync(async () =>
    {
      while (Lifetime.IsAlive)
      {
        var waitResult = await reader.WaitToReadAsync(Lifetime);
        if (!waitResult)
          break;

        var bytes = await reader.ReadAsync(Lifetime);
        // The decoder keeps the bytes of an incomplete character until the next chunk arrives.
        var chars = new char[decoder.GetCharCount(bytes, 0, bytes.Length)];
        // Example: a three-byte character split two and one across chunks. The first chunk counts
        // 0 chars and passes an empty string, and the second yields the whole character.
        var data = new string(chars, 0, decoder.GetChars(bytes, 0, bytes.Length, chars, 0));
        myProcessor?.Invoke(data);
      }
    }).NoAwait();
  }
}
