/*
 * Serves a small local HTML page that shows how the shell's reentrancy guard queue changes over
 * time. The front end calls StartMonitoring through the shell model. That call starts an
 * HttpListener on a free loopback port and subscribes to the guard's queued and executed traces.
 * It also starts a background thread that answers requests. The trace handlers keep a running
 * count of queued items per name. Each time the kind of action switches between queue and execute,
 * they add a snapshot of the queue to a pending list. The page polls "getStatus" to fetch and
 * clear that list. All mutable state is guarded by locking myEvents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Rd.Tasks;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Loggers
{
  [ShellComponent]
  public class HttpServer
  {
    private const string HttpLocalhostIndex = "http://localhost:{0}/";

    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly IShellLocks myLocks;
    /// <summary>
    /// Pending snapshots, each "total#html", waiting for the next getStatus poll. This list also
    /// serves as the lock object for all mutable fields.
    /// </summary>
    private readonly List<string> myEvents;
    /// <summary>
    /// Maps each queued item's text to how many copies are queued but not yet executed. An entry is
    /// removed when its count falls to zero.
    /// </summary>
    private readonly Dictionary<string, int> myReentrancyGuardQueue;

    [CanBeNull] private HttpListener myListener;
    private string myUrl;

    private bool myDirty;
    /// <summary>
    /// Set once any page other than getStatus has been served. Until then, FlushEvents records
    /// nothing, so snapshots do not pile up while no page is open.
    /// </summary>
    private bool myConnected;

    public HttpServer(Lifetime lifetime, ILogger logger, IShellLocks locks, RdShellModel shellModel)
    {
      myLifetime = lifetime;
      myLogger = logger;
      myLocks = locks;
      myEvents = new List<string>();
      myReentrancyGuardQueue = new Dictionary<string, int>();
      shellModel.StartMonitoring.Set(StartMonitoring);
    }

    /// <summary>
    /// Serves the page of the main thread's queue at a free port of this machine (once) and follows
    /// the reentrancy guard's queue while the shell lives; answers the page's address.
    /// </summary>
    private string StartMonitoring(JetBrains.Core.Unit _)
    {
      lock (myEvents)
      {
        // Repeat calls return the same address without starting a second listener.
        if (myListener != null)
          return myUrl;

        // Binding to port 0 makes the OS pick a free port. The probe is closed straight away so
        // the HttpListener can take that port.
        var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        myUrl = string.Format(HttpLocalhostIndex, port);
        myListener = new HttpListener();
        myListener.Prefixes.Add(myUrl);
        myListener.Start();
        var listener = myListener;
        // Closing the listener when the lifetime ends makes the blocked GetContext call throw,
        // which lets Serve return.
        myLifetime.OnTermination(listener.Close);

        var traces = myLocks.ReentrancyGuard.EnableDiagnosticTraces(myLifetime);
        traces.WhenQueued.Advise(myLifetime, ReentrancyGuardOnQueue);
        traces.WhenExecutedFromQueue.Advise(myLifetime, ReentrancyGuardOnExecute);

        new System.Threading.Thread(() => Serve(listener)) { IsBackground = true, Name = "HostStatus HTTP server" }.Start();
      }

      myLogger.Info("Host status is served at " + myUrl);
      return myUrl;
    }

    /// <summary>Answers each request of the page until the listener is closed.</summary>
    private void Serve(HttpListener listener)
    {
      // Each request is handled in turn on this one thread.
      while (myLifetime.IsAlive && listener.IsListening)
      {
        HttpListenerContext context;
        try
        {
          context = listener.GetContext();
        }
        catch (Exception) when (!listener.IsListening || myLifetime.IsNotAlive)
        {
          return;
        }

        try
        {
          var bytes = Encoding.UTF8.GetBytes(ProcessRequest(context.Request));
          context.Response.ContentType = "text/html; charset=utf-8";
          context.Response.OutputStream.Write(bytes, 0, bytes.Length);
          context.Response.Close();
        }
        catch (Exception e)
        {
          // A failure while building or sending one response is logged, and the loop goes on to
          // the next request.
          myLogger.Warn(e);
        }
      }
    }

    private enum LastAction
    {
      None,
      Queue,
      Execute,
    }

    /// <summary>
    /// Starts as None, so the first trace event never triggers a flush.
    /// </summary>
    private LastAction myLastAction; // protected by myEvents

    private void ReentrancyGuardOnExecute(string s)
    {
      lock (myEvents)
      {
        // If the last operation was Queue, then flush the queue. Otherwise, multiple Executes can be
        // shown as one div, as there can be multiple queues then a single execute
        if (myLastAction == LastAction.Queue)
          FlushEvents();

        // An execute whose name was never counted as queued is ignored for counting, but it still
        // marks the state dirty.
        if (myReentrancyGuardQueue.TryGetValue(s, out int count))
        {
          if (count == 1)
            myReentrancyGuardQueue.Remove(s);
          else
            myReentrancyGuardQueue[s] = count - 1;
        }

        myDirty = true;
        myLastAction = LastAction.Execute;
      }
    }

    private void ReentrancyGuardOnQueue(string s)
    {
      lock (myEvents)
      {
        // Same as above, but for Executes
        if (myLastAction == LastAction.Execute)
          FlushEvents();

        // Example: queue A, queue A, queue B gives {A:2, B:1}. If A then executes, the flush in
        // the execute handler records "3#<p>[2] A</p><p>[1] B</p>" before A drops to 1.
        if (myReentrancyGuardQueue.TryGetValue(s, out int count))
          myReentrancyGuardQueue[s] = count + 1;
        else
          myReentrancyGuardQueue.Add(s, 1);

        myDirty = true;
        myLastAction = LastAction.Queue;
      }
    }

    /// <summary>
    /// Callers must already hold the myEvents lock; every call site does. Nothing is added if no
    /// change happened since the last snapshot.
    /// </summary>
    private void FlushEvents()
    {
      if (!myConnected)
        return;

      if (!myDirty)
        return;

      myDirty = false;

      string value = "<p>EMPTY QUEUE</p>";
      int count = 0;

      if (myReentrancyGuardQueue.Count > 0)
      {
        var builder = new StringBuilder();
        // Items with the most queued copies come first. The total is the sum of all per-name
        // counts.
        foreach (var item in myReentrancyGuardQueue.OrderByDescending(x => x.Value))
        {
          builder.AppendFormat("<p>[{1}] {0}</p>", item.Key, item.Value);
          count += item.Value;
        }

        value = builder.ToString();
      }

      myEvents.Add(string.Format("{0}#{1}", count, value));
    }

    private string ProcessRequest(HttpListenerRequest request)
    {
      // Only the last URL segment picks the response. "getStatus" returns the data, and any other
      // path returns the page itself.
      string endpoint = request.Url.Segments.Last().Replace("/", "");
      if (endpoint == "getStatus")
      {
        var eventStr = new StringBuilder();
        lock (myEvents)
        {
          // Flushing before the read makes even a run of actions of one kind show up in the poll.
          FlushEvents();
          foreach (var ev in myEvents)
          {
            eventStr.Append(ev);
            eventStr.Append(',');
          }
          myEvents.Clear();
        }

        // Snapshots are joined with commas, and the trailing comma is removed. An empty list gives
        // an empty string.
        return eventStr.ToString().TrimEnd(',');
      }
      else
      {
        myConnected = true;
        return ResourceUtil.ReadResourceText("HostStatus.html");
      }
    }
  }
}
