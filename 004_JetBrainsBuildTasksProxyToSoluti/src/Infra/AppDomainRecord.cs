/*
 * Keeps one lazily created AppDomain per pair of task assembly simple name and path, shared by all
 * callers through a static cache. BeginUse creates the domain if needed, registers a busy token
 * and returns a disposable whose disposal ends that use. Each ended use schedules a check one
 * minute later. That check unloads the domain and deletes its scratch base directory if no token
 * is outstanding and no use has ended in the meantime. A later BeginUse then creates a fresh
 * domain. The domain field and the token set are read and changed only under one lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Policy;
using System.Linq;
using System.Threading.Tasks;

namespace JetBrains.Build.Tasks.ProxyToSolutionCompiledTaskTask.Infra
{
  internal class AppDomainRecord
    {
      /// <summary>
      /// Records are never removed from this cache, only their domains are unloaded. Keys are equal
      /// when both strings are equal, through the struct's value equality.
      /// </summary>
      private static readonly ConcurrentDictionary<Identity, AppDomainRecord> _cacheAppDomains = new ConcurrentDictionary<Identity, AppDomainRecord>();
      private static readonly TimeSpan TimeUnloadUnused = TimeSpan.FromMinutes(1.0);

      private AppDomain _appdomain;
      private readonly Identity _identity;
      private readonly HashSet<object> _busyLocks = new HashSet<object>();
      private readonly object _lock = new object();
      private DateTimeOffset _timeLastUsed = DateTimeOffset.Now;

      private AppDomainRecord(Identity identity)
      {
        this._identity = identity;
      }

      public static AppDomainRecord GetOrCreateRecord(
        string targetAssemblySimpleName, string pathToTaskAssembly)
      {
        return _cacheAppDomains.GetOrAdd(
          new Identity(targetAssemblySimpleName, pathToTaskAssembly), c => new AppDomainRecord(c));
      }

      /// <summary>
      /// Every call adds a distinct token, so each nested or concurrent use needs its own Dispose
      /// before the domain can be unloaded.
      /// </summary>
      internal IDisposable BeginUse(out AppDomain appdomain)
      {
        lock ( this._lock )
        {
          if ( this._appdomain == null )
            this._appdomain = AppDomainRecord.CreateAppDomain(this._identity);
          appdomain = this._appdomain;
          object token = new object();
          this._busyLocks.Add(token);
          return new AnonymousDisposable(() => this.EndUse(token));
        }
      }

      private static AppDomain CreateAppDomain(Identity identity)
      {
        // The unique temp file name only serves to derive a fresh directory name beside it; the
        // file itself is removed on a best-effort basis.
        string path = Path.GetTempFileName();
        string baseDirectory = path + ".dir";
        Directory.CreateDirectory(baseDirectory);
        try
        {
          File.Delete(path);
        }
        catch { /* BEST EFFORT */ }
        AppDomainSetup info = new AppDomainSetup()
        {
          TargetFrameworkName = ".NETFramework,Version=v10.0",
          ApplicationBase = baseDirectory
        };
        return AppDomain.CreateDomain(identity.TargetAssemblySimpleName, AppDomainRecord.MakeAppDomainEvidence(), info);
      }

      /// <summary>
      /// Throws if the token was already removed, but the AnonymousDisposable lets each token reach
      /// here only once.
      /// </summary>
      private void EndUse(object token)
      {
        lock ( this._lock )
        {
          if (!this._busyLocks.Remove(token))
            throw new InvalidOperationException("Could not remove the busy lock token: missing from the set.");
          this._timeLastUsed = DateTimeOffset.Now;
        }
        // Every end of use schedules its own check. For example, if uses end at 0s and 30s, the
        // check at 60s sees only 30s since the last use and returns; the check at 90s unloads the
        // domain.
        Task.Delay(AppDomainRecord.TimeUnloadUnused).ContinueWith(_ =>
        {
          lock ( this._lock )
          {
            if (this._busyLocks.Count != 0 || 
                !(DateTimeOffset.Now - this._timeLastUsed >= TimeUnloadUnused))
              return;

            AppDomain appDomain = this._appdomain;
            this._appdomain = null;
            if (appDomain != null)
            {
              string baseDirectory = appDomain.BaseDirectory;
              AppDomain.Unload(appDomain);
              try
              {
                Directory.Delete(baseDirectory);
              }
              catch {}
            }
          }
        });
      }

      /// <summary>
      /// Adds MyComputer zone host evidence through the generic AddHostEvidence method found by
      /// reflection. If anything fails, the evidence is returned without it.
      /// </summary>
      private static Evidence MakeAppDomainEvidence()
      {
        Evidence evidence = new Evidence();
        MethodInfo method;
        Zone zone;
        MethodInfo methods;
        try
        {
          method = evidence.GetType().GetMethods(
            BindingFlags.Instance | BindingFlags.Public).Where(m =>
            {
              return m.Name == "AddHostEvidence" && m.GetParameters().Count() == 1 && m.IsGenericMethodDefinition;
            }).Single();
          if (method == null)
            return evidence;
          zone = new Zone(SecurityZone.MyComputer);
          methods = method.MakeGenericMethod(zone.GetType());
          methods.Invoke(evidence, new object[1]
          {
            zone
          });
        }
        catch
        {
          return evidence;
        }
        return evidence;
      }
      
      private readonly struct Identity
      {
        public readonly string PathToTaskAssembly;
        public readonly string TargetAssemblySimpleName;

        public Identity(string targetAssemblySimpleName, string pathToTaskAssembly)
        {
          this.TargetAssemblySimpleName = targetAssemblySimpleName;
          this.PathToTaskAssembly = pathToTaskAssembly;
        }
      }
  }
}
