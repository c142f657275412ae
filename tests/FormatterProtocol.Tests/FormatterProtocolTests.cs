/*
 * Runs the formatter host as a child dotnet process and talks to it over the protocol the way the
 * plug-in does. A server socket wire is opened on its own scheduler thread, and the wire's port is
 * passed to the host. The model is built on that scheduler, and the format requests are called
 * synchronously once the host has connected. Exit is fired on the same scheduler, after which the
 * host must end with code 0; the finally block kills it if it is still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Client;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using Xunit;

public class FormatterProtocolTests
{
  private static readonly string HostDll = Path.Combine(AppContext.BaseDirectory, "FantomasHost.dll");

  private static RdFantomasFormatConfig Config() => new RdFantomasFormatConfig(4, 120, true, false, true, false, false, false, true, false, true,
    false, true, 40, 50, 40, 40, 80, 40, false, false, false, 40, false, false, false, false, false, 1, 1, 50, false, true, false, false, false,
    "character_width", "character_width");

  // The plug-in's side of the formatter protocol: the formatter host it starts connects, formats a
  // document and a selection of it (the requests cross the wire with their whole configuration),
  // and ends when the plug-in fires Exit.
  [Fact]
  public void FormatsThroughTheHostAndEndsIt()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test plug-in");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test plug-in");
    var protocol = new Protocol("Test plug-in", new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
    RdFantomasModel model = null;
    // The model is created on the scheduler thread that owns the protocol. The polling below reads
    // it from the calling thread and treats null as not yet connected.
    scheduler.Queue(() => model = new RdFantomasModel(lifetime, protocol));
    // The host gets the wire's port as its argument and connects to it as the client.
    using var host = Process.Start("dotnet", new[] { HostDll, wire.Port.ToString() })!;
    try
    {
      Assert.True(SpinWait.SpinUntil(() => model?.Connected.Value == true, TimeSpan.FromSeconds(60)), "the formatter host did not connect");
      var options = new RdFcsParsingOptions("a.fs", true, new[] { "DEBUG" }, false);
      const string source = "let a = 1  \nlet b = 2\t\n";
      // The trailing spaces and the tab are removed, and lines end with the \r\n passed in.
      Assert.Equal("let a = 1\r\nlet b = 2\r\n", model.FormatDocument.Sync(new RdFormatDocumentArgs("a.fs", source, Config(), options, "\r\n")));
      Assert.Equal("let b = 2", model.FormatSelection.Sync(new RdFormatSelectionArgs(new RdFcsRange("a.fs", 2, 0, 2, 10), "a.fs", source, Config(), options, "\n")));

      // Queued on the scheduler because the model belongs to that thread.
      scheduler.Queue(() => model.Exit.Fire(Unit.Instance));
      Assert.True(host.WaitForExit(60_000), "the formatter host did not end");
      Assert.Equal(0, host.ExitCode);
    }
    finally
    {
      // Kills the host if an assertion failed or it did not end, so no process outlives the run.
      if (!host.HasExited) host.Kill();
    }
  }
}
