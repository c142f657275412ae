/*
 * Tracks cancellable debugger operations so they can be cancelled together by policy, for example
 * when the session continues or the process exits or detaches. Each cookie source registers itself
 * in a shared list under one lock when it is created, and removes itself when its cookie is
 * disposed. CancelAllOperations cancels and drops every source whose policy contains the requested
 * flag. Completed-type cookies also mark their disposal. On the main thread the global cancellable
 * receives them; on other threads the pumper is woken and the caller spins until all of them are
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Collections;
using JetBrains.Core.Actions;
using Mono.Debugging.Commons.Exceptions;
using Mono.Debugging.Threading;

namespace Mono.Debugging.Tools
{
  [DebuggerSessionComponent]
  internal class OperationsController : IOperationsController
  {
    /// <summary>
    /// Selects which cookie class a source builds: a plain cookie, or one that reports completion
    /// and queues callbacks until it completes.
    /// </summary>
    private enum CancellationCookieType
    {
      None,
      Completed
    }

    /// <summary>
    /// Holds live sources only. It is guarded by myCancellationTokensLock, which the nested source
    /// class also takes.
    /// </summary>
    private readonly List<CancellationCookieSource> myCancellationCookieSources;
    private readonly object myCancellationTokensLock;

    [NotNull] protected ILogger Logger { get; }

    private IGlobalCancellable myGlobalCancellable;
    private IQueuedTasks myQueuedTasks;

    public OperationsController(
      ILogger logger,
      IGlobalCancellable globalCancellables,
      IQueuedTasks queuedTasks
    )
    {
      myGlobalCancellable = globalCancellables;
      myQueuedTasks = queuedTasks;

      Logger = logger;
      myCancellationCookieSources = new List<CancellationCookieSource>();
      myCancellationTokensLock = new object();
    }

    public void CancelAllOperations(
      CancellationPolicy policy = CancellationPolicy.OnSessionContinue)
    {
      // CancelTokens has already released the lock by the time the code below may block.
      var cancellationSources =
        CancelTokens(policy).ToArray();

      // Only completed-type cookies can be waited on; plain cookies are cancelled but not awaited.
      var cancelledTokens = cancellationSources
        .Select(x => x.Cookie)
        .OfType<ICompletedCancellationCookie>()
        .ToArray();

      
      if(myQueuedTasks.IsMainThread())
      {
        Logger.Trace($"Cancel tokens ({cancellationSources.Length}), main thread");
        
        // The second argument is true only for the process exit and process detach policies.
        myGlobalCancellable.Cancel(cancelledTokens, policy == CancellationPolicy.OnProcessExit || policy == CancellationPolicy.OnProcessDetach);
        
        Logger.Trace($"Cancel tokens ({cancellationSources.Length}), main thread success");
      }
      else
      {
        Logger.Trace($"Cancel tokens ({cancellationSources.Length}), protocol thread thread");
        // Wakes the pumper thread to re-check its condition, then waits with a near-unbounded
        // timeout until every cancelled completed cookie has been disposed. With no such cookies,
        // All is true at once and the wait returns immediately.
        myQueuedTasks.ForcePumperThreadCheckCondition();
        SpinWait.SpinUntil(() => cancelledTokens.All(x => x.IsCompleted), Int32.MaxValue);
        Logger.Trace($"Cancel tokens ({cancellationSources.Length}), protocol thread success");
      }
      
    }

    private IEnumerable<CancellationCookieSource> CancelTokens(CancellationPolicy policy)
    {
      lock (myCancellationTokensLock)
      {
        // TryCancel both tests the policy and cancels, so this filter has a side effect. Each
        // matching token is cancelled while the lock is held, and the removed sources are not seen
        // by later passes.
        var cancellationSources = myCancellationCookieSources.Where(cancellationTokenSource =>
          cancellationTokenSource.TryCancel(policy)).ToArray();

        myCancellationCookieSources.RemoveRange(cancellationSources);
        return cancellationSources;
      }
    }

    /// <summary>
    /// Owns one CancellationTokenSource and the cookie handed to callers. Disposing that cookie
    /// unregisters the source and releases the token source.
    /// </summary>
    private class CancellationCookieSource
    {
      private readonly OperationsController myController;
      private readonly CancellationCookie myCancellationCookie;
      private readonly CancellationTokenSource myCancellationTokenSource;

      /// <summary>
      /// Read by TryCancel as a flag set. TryUpdatePolicy can replace it until cancellation has
      /// been requested.
      /// </summary>
      private CancellationPolicy myPolicy;

      private class CancellationCookie : ICancellationCookie
      {
        private CancellationCookieSource cancellationCookieSource;

        public readonly string Description;

        public CancellationCookie(CancellationCookieSource source, string description)
        {
          cancellationCookieSource = source;
          Description = description;
        }

        public void Dispose()
        {
          cancellationCookieSource.Dispose();
        }

        public CancellationToken Token => cancellationCookieSource.myCancellationTokenSource.Token;

        public bool TryUpdatePolicy(CancellationPolicy cancellationPolicy)
        {
          return cancellationCookieSource.TryUpdatePolicy(cancellationPolicy);
        }
      }

      private class CompletedCookie : CancellationCookie, ICompletedCancellationCookie
      {
        public readonly List<Action> Actions = new List<Action>();

        public CompletedCookie(CancellationCookieSource source, string description) : base(source, description)
        {
        }

        public bool IsCompleted { get; set; }

        /// <summary>
        /// The completion check and the add share the Actions lock with Dispose. An action is
        /// therefore either queued for Dispose to run, or run here on the caller's thread once the
        /// cookie is already complete.
        /// </summary>
        public void CallAfterComplete(Action action)
        {
          lock(Actions)
          {
            if(!IsCompleted)
            {
              Actions.Add(action);
              return;
            }
          }
          action();
        }
      }

      public CancellationCookieType Type { get; }
      public ICancellationCookie Cookie => myCancellationCookie;

      private CancellationCookieSource(
        OperationsController controller,
        string description,
        CancellationPolicy cancellationPolicy,
        CancellationCookieType type = CancellationCookieType.None)
      {
        myPolicy = cancellationPolicy;
        myController = controller;
        Type = type;

        myCancellationTokenSource = new CancellationTokenSource();
        // An unknown type value throws here, before registration, so nothing is added to the
        // controller's list.
        myCancellationCookie = type switch
                               {
                                 CancellationCookieType.None => new CancellationCookie(this, description),
                                 CancellationCookieType.Completed => new CompletedCookie(this, description),
                                 _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
                               };

        // Registration happens in the constructor, so a source can be cancelled from the moment a
        // factory returns its cookie.
        lock(myController.myCancellationTokensLock)
        {
          myController.Logger.Trace($"Cancellation cookie added: {description}");
          myController.myCancellationCookieSources.Add(this);
        }
      }

      public static ICompletedCancellationCookie CreateCompletedCookie(OperationsController controller, CancellationPolicy cancellationPolicy,
                                                           string description)
      {
        var cookie = new CancellationCookieSource(controller, description, cancellationPolicy, CancellationCookieType.Completed);
        // The cast holds because the Completed type always builds a CompletedCookie.
        return (ICompletedCancellationCookie)cookie.Cookie;
      }

      public static ICancellationCookie CreateCancellationCookie(OperationsController controller, CancellationPolicy cancellationPolicy, string description)
      {
        var cookie = new CancellationCookieSource(controller, description, cancellationPolicy, CancellationCookieType.None);
        return cookie.Cookie;
      }

      public bool TryCancel(CancellationPolicy policy)
      {
        // HasFlag requires the stored policy to contain every bit of the requested one. For
        // example, a completed cookie stored with OnSessionContinue | OnProcessDetach matches a
        // request for either flag on its own.
        if(!myPolicy.HasFlag(policy)) return false;
        myCancellationTokenSource.Cancel();
        return true;
      }

      private void Dispose()
      {
        // Unregistering comes first, so a concurrent cancel pass either cancels this source before
        // this point or no longer finds it. IsCompleted is set only after the token source is
        // disposed, so a spinning waiter resumes only after full release.
        lock(myController.myCancellationTokensLock)
        {
          myController.myCancellationCookieSources.Remove(this);
          myController.Logger.Trace($"Cancellation cookie removed: {myCancellationCookie.Description}");
        }

        myCancellationTokenSource.Dispose();
        
        if(myCancellationCookie is CompletedCookie completedCookie)
        {
          Action[] actions;
          lock(completedCookie.Actions)
          {
            completedCookie.IsCompleted = true;
            actions = completedCookie.Actions.ToArray();
          }
          
          // Callbacks added before completion run on the disposing thread in the order they were
          // added. An exception thrown by one stops the rest from running.
          foreach(var action in actions)
            action();
        }
      }

      private bool TryUpdatePolicy(CancellationPolicy policy)
      {
        lock(myController.myCancellationTokensLock)
        {
          // Once cancellation is requested, the policy is frozen. The check and the write hold the
          // same lock as CancelTokens, so a policy change cannot interleave with a cancel pass.
          if(Cookie.Token.IsCancellationRequested) return false;
          myPolicy = policy;

          return true;
        }
      }
    }

    public void PerformWithCancellationToken(Action<CancellationToken> action, string description)
    {
      // Wraps the action in a function that returns a dummy 0, so both overloads share one path.
      PerformWithCancellationToken(token =>
      {
        action(token);
        return 0;
      }, description);
    }

    
    public T PerformWithCancellationToken<T>(Func<CancellationToken, T> func, string description)
    {
      // The using declaration disposes the cookie when func returns or throws, which unregisters
      // the source either way.
      using var cookie = GetCancellationCookie(description);

      return func(cookie.Token);
    }

    public ICancellationCookie GetCancellationCookie(string description, 
      CancellationPolicy cancellationPolicy = CancellationPolicy.OnSessionContinue)
    {
      // By default the cookie is cancelled only by an OnSessionContinue pass, or by any request
      // whose flags are all contained in that policy.
      return CancellationCookieSource.CreateCancellationCookie(this, cancellationPolicy, description);
    }

    public ICompletedCancellationCookie GetCompletedCancellationCookie(string description)
    {
      // Completed cookies always carry both session-continue and process-detach flags, so either
      // kind of pass cancels them and can wait for their disposal.
      return CancellationCookieSource.CreateCompletedCookie(this, CancellationPolicy.OnSessionContinue | CancellationPolicy.OnProcessDetach, description);
    }
  }
}
