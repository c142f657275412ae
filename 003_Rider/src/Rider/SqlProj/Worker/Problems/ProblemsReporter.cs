/*
 * Mirrors the errors held by error managers into problem values of type T, which a subclass adds
 * or removes. Register subscribes to a provider's manager for a lifetime, seeds it with the
 * current errors, and on termination unsubscribes and removes every error from that manager. A
 * shared concurrent map from each error to its mapped problem and owning manager keeps additions
 * unique and lets removals find the problem that was added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util.Logging;
using Microsoft.Data.Tools.Schema;
using Rider.SqlProj.Worker.Rd;
using Rider.SqlProj.Worker.Extensions;

namespace Rider.SqlProj.Worker.Problems
{
  abstract class ProblemsReporter<T>
  {
    /// <summary>
    /// The value records the manager each error came from, so CleanAllErrors can pick out one
    /// manager's entries.
    /// </summary>
    private readonly ConcurrentDictionary<DataSchemaError, DataSchemaErrorInfo<T>> myErrorToIdMap = new ConcurrentDictionary<DataSchemaError, DataSchemaErrorInfo<T>>();

    protected abstract void RemoveError(DataSchemaErrorInfo<T> dataSchemaErrorInfo);
    protected abstract void AddError(DataSchemaErrorInfo<T> dataSchemaErrorInfo);

    public void Register(Lifetime lifetime, IErrorProvider<T> errorProvider)
    {
      EventHandler<ErrorsChangedEventArgs> errorsChangedHandler = (sender, e) => ErrorsChanged(e, errorProvider);
      EventHandler<ErrorEventArgs> errorManagerRefreshedHandler = (sender, e) => ErrorManagerRefreshed(e, errorProvider);

      // Sorry for formatting, fixes MelbeTra internal implementation warnings
      lifetime.Bracket(() =>
      {
        errorProvider.ErrorManager.ErrorsChanged += errorsChangedHandler;
        errorProvider.ErrorManager.ErrorManagerRefreshed += errorManagerRefreshedHandler;
        foreach (var dataSchemaError in errorProvider.ErrorManager.GetAllErrors())
        {
          AddError(dataSchemaError, errorProvider);
        }
      },
      () =>
      {
        errorProvider.ErrorManager.ErrorsChanged -= errorsChangedHandler;
        errorProvider.ErrorManager.ErrorManagerRefreshed -= errorManagerRefreshedHandler;
        CleanAllErrors(errorProvider.ErrorManager);
      });
    }

    private void ErrorManagerRefreshed(ErrorEventArgs e, IErrorProvider<T> errorProvider)
    {
      // A refresh replaces the manager's whole list: everything previously mapped for it is
      // removed before the new errors are added.
      CleanAllErrors(e.ErrorManager);
      foreach (var error in e.Errors)
      {
        AddError(error, errorProvider);
      }
    }

    private void ErrorsChanged(ErrorsChangedEventArgs e, IErrorProvider<T> errorProvider)
    {
      // Removals are handled before additions, so an error listed in both ends up reported.
      foreach (var removedError in e.ErrorsRemoved)
      {
        RemoveError(removedError);
      }

      foreach (var addedError in e.ErrorsAdded)
      {
        AddError(addedError, errorProvider);
      }
    }

    private void CleanAllErrors(ErrorManager errorManager)
    {
      // ToArray snapshots the matching keys first, since RemoveError takes entries out of the map
      // being walked.
      foreach (var dataSchemaError in myErrorToIdMap.Where(x => x.Value.ErrorManager == errorManager).Select(x => x.Key).ToArray())
      {
        RemoveError(dataSchemaError);
      }
    }

    private void RemoveError(DataSchemaError dataSchemaError)
    {
      if (myErrorToIdMap.TryRemove(dataSchemaError, out var dataSchemaErrorInfo))
      {
        RemoveError(dataSchemaErrorInfo);
      }
    }

    private void AddError(DataSchemaError dataSchemaError, IErrorProvider<T> errorProvider)
    {
      var problem = errorProvider.MapToRdProblem(dataSchemaError);

      // Errors the provider cannot map yield null and are neither stored nor reported.
      if (problem is null)
        return;

      var dataSchemaErrorInfo = new DataSchemaErrorInfo<T>(problem, errorProvider.ErrorManager);
      // TryAdd fails for an error already in the map, so a duplicate is not reported twice.
      if (myErrorToIdMap.TryAdd(dataSchemaError, dataSchemaErrorInfo))
      {
        AddError(dataSchemaErrorInfo);
      }
    }
  }

  /// <summary>
  /// Pushes problem additions and removals into the frontend model's Problems collection on its
  /// protocol scheduler, dropping them once the frontend model's lifetime has ended.
  /// </summary>
  class ProblemsReporterToFrontend : ProblemsReporter<RdSqlProjWorkerProblem>
  {
    private readonly RdModel<SqlProjWorkerToFrontendModel> mySsdtWorkerFrontend;

    public ProblemsReporterToFrontend(RdModels rdModels)
    {
      mySsdtWorkerFrontend = rdModels.Frontend;
    }

    protected override void RemoveError(DataSchemaErrorInfo<RdSqlProjWorkerProblem> dataSchemaErrorInfo)
    {
      // Sorry for formatting, fixes MelbeTra internal implementation warnings
       mySsdtWorkerFrontend.InvokeOrQueueIfAlive(() =>
       {
        mySsdtWorkerFrontend.Model.Problems.Remove(dataSchemaErrorInfo.RdProblem);
       });
    }

    protected override void AddError(DataSchemaErrorInfo<RdSqlProjWorkerProblem> dataSchemaErrorInfo)
    {
      // Sorry for formatting, fixes MelbeTra internal implementation warnings
      mySsdtWorkerFrontend.InvokeOrQueueIfAlive(() =>
      {
        mySsdtWorkerFrontend.Model.Problems.Add(dataSchemaErrorInfo.RdProblem);
      });
    }
  }
}
