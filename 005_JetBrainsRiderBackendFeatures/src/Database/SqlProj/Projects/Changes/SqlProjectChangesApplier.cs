/*
 * Applies a batch of SQL project changes to an MSBuild-hosted project as one unit that either
 * fully succeeds or is undone. Apply checks that the project has a mark and an MSBuild host. It
 * suspends async project reloading while DoUpdate runs, then asks for an async reload. DoUpdate
 * opens a command scope, takes the write lock and an ensure-writable cookie, and creates a
 * transaction cookie, then hands over to EditProject. Inside the host's edit session, EditProject
 * gathers commands from every applier, runs them and commits. On failure it undoes the executed
 * commands newest first and returns an RdSqlProjectUpdateFailure.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.CommandProcessing;
using JetBrains.Application.Components;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Transaction;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Appliers;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Exceptions;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes
{
  [SolutionComponent]
  internal class SqlProjectChangesApplier
  {
    private readonly ILogger myLogger;
    private readonly ISolution mySolution;
    /// <summary>
    /// All the appliers this component was given; GetCommands asks each in turn for its commands.
    /// </summary>
    private readonly IEnumerable<ISqlProjectChangesApplier> myProjectChangesAppliers;
    public SqlProjectChangesApplier([NotNull] ILogger logger,
      [NotNull] ISolution solution,
      [NotNull] IEnumerable<ISqlProjectChangesApplier> projectChangesAppliers)
    {
      myLogger = logger;
      mySolution = solution;
      myProjectChangesAppliers = projectChangesAppliers;
    }

    public RdSqlProjectUpdateResult Apply([NotNull] IProject project,
      [NotNull] RdSqlProjectChanges projectChanges)
    {
      // Apply must be called on the main thread; the assertion enforces that before any lock is
      // taken.
      mySolution.Locks.AssertMainThread();

      var projectMark = project.GetProjectMark();
      // Without a mark the host cannot find the project, so this is reported as "not ready"
      // instead of throwing.
      if (projectMark == null)
        return new RdSqlProjectUpdateFailure(Strings.SqlProj_Project_Not_Ready);

      var host = mySolution.ProjectsHostContainer().GetComponent<ISolutionHost>();
      // Only MSBuild-hosted projects can be edited; any other host gets the same "not ready"
      // failure.
      if (host.GetProjectHost(projectMark) is not MsBuildProjectHost msBuildProjectHost)
        return new RdSqlProjectUpdateFailure(Strings.SqlProj_Project_Not_Ready);

      // Lifetime.Using ends updateLifetime when the lambda returns, so reloading is suspended only
      // while DoUpdate runs.
      var result = Lifetime.Using(updateLifetime =>
      {
        host.SuspendAsyncProjectsReloading(updateLifetime);
        return DoUpdate(project, projectChanges, msBuildProjectHost, projectMark);
      });

      // The reload is requested after the suspension ends, whether the update succeeded or failed,
      // so the host re-reads the project file either way.
      host.ReloadProjectAsync(projectMark);
      return result;
    }

    private RdSqlProjectUpdateResult DoUpdate(IProject project,
      RdSqlProjectChanges projectChanges,
      MsBuildProjectHost msBuildProjectHost,
      IProjectMark projectMark)
    {
      try
      {
        using (mySolution.GetComponent<ICommandProcessor>().UsingCommand("SQL Project Model Modification"))
        using (mySolution.Locks.UsingWriteLock())
        using (var writeCookie = GetProjectFileModificationCookie(project))
        {
          // If the project file cannot be made writable, the method returns before any transaction
          // is opened or any command is run.
          if (writeCookie.EnsureWritableResult != EnsureWritableResult.SUCCESS)
            return new RdSqlProjectUpdateFailure(Strings.SqlProj_ProjectUpdate_Project_Is_Readonly);
          // With Rollback as the default action, a cookie disposed without a successful Commit
          // does not keep its model changes.
          using var cookie = mySolution.CreateTransactionCookie(DefaultAction.Rollback, "ApplySQLProjectChanges");
          return EditProject(project, cookie, projectChanges, msBuildProjectHost, projectMark);
        }
      }
      catch (SqlProjectUpdateCancelledException ucex)
      {
        // This exception carries the failed commit result; its writable status and message are
        // logged as a warning, and the caller gets the generic failure text.
        var commitResult = ucex.TransactionCommitResult;
        var failReason = commitResult.EnsureWritableResult.ToString();
        var message = $"Transaction failed: {failReason}, {commitResult.EnsureWritableMessage}";
        myLogger.Warn(message);
        return new RdSqlProjectUpdateFailure(Strings.SqlProj_ProjectUpdate_Failed);
      }
      catch (UnauthorizedAccessException ex)
      {
        // Access errors get their own message about the project files failing to update, distinct
        // from the generic failure below.
        myLogger.Error(ex, "Error during Sql Project update");
        return new RdSqlProjectUpdateFailure(Strings.SqlProj_ProjectUpdate_Project_Files_Update_Failure);
      }
      catch (Exception ex)
      {
        myLogger.Error(ex, "Error during Sql Project update");
        return new RdSqlProjectUpdateFailure(Strings.SqlProj_ProjectUpdate_Failed);
      }
    }

    private RdSqlProjectUpdateResult EditProject(
      [NotNull] IProject project,
      [NotNull] IProjectModelTransactionCookie cookie,
      [NotNull] RdSqlProjectChanges projectChanges,
      [NotNull] MsBuildProjectHost msBuildProjectHost,
      [NotNull] IProjectMark projectMark)
    {
      RdSqlProjectUpdateResult updateResult = null;
      // Placeholder until ExecuteCommands runs; the catch below reads its ExecutedCommands to undo
      // work.
      CommandsExecutionResult executionResult = CommandsExecutionResult.Success(null!);
      try
      {
        msBuildProjectHost.EditProject(
          projectMark,
          session =>
          {
            var commands = GetCommands(project, projectChanges, session, projectMark);

            // Commands run inside the edit session callback, so they act on this session's view of
            // the MSBuild project.
            executionResult = ExecuteCommands(commands);
            if (executionResult.IsSuccess)
            {
              var result = cookie.Commit(NullProgressIndicator.Create());
              if (result.Succeded)
              {
                updateResult = new RdSqlProjectUpdateSuccess();
              }
              else
              {
                // The commit failed, so the side effects of every executed command are undone
                // before the exception leaves the session.
                RollbackCommands(executionResult.ExecutedCommands);
                updateResult = new RdSqlProjectUpdateFailure(Strings.SqlProj_ProjectUpdate_Project_Files_Update_Failure);
                throw new SqlProjectUpdateCancelledException(result);
              }
            }
            else
            {
              // A command failed, so the transaction is rolled back explicitly, executed commands
              // are undone, and the failing command's own reason is returned.
              cookie.Rollback();
              RollbackCommands(executionResult.ExecutedCommands);
              updateResult = new RdSqlProjectUpdateFailure(executionResult.FailureReason);
              throw new SqlProjectUpdateFailedException();
            }
          });
      }
      catch (SqlProjectUpdateException)
      {
      }
      catch (Exception)
      {
        // For any other exception, executed commands are undone and the exception is rethrown to
        // DoUpdate's handlers.
        RollbackCommands(executionResult.ExecutedCommands);
        throw;
      }

      // The value set inside the edit session callback.
      return updateResult;
    }

    private static CommandsExecutionResult ExecuteCommands([NotNull] IEnumerable<SqlProjectUpdateCommand> commandsToExecute)
    {
      // A stack enumerates newest first, so rollback undoes commands in reverse. Example: A and B
      // succeed and C fails; the stack enumerates C, B, A, and that is the rollback order. The
      // failing command is pushed too, so it is rolled back as well.
      var executedCommands = new Stack<SqlProjectUpdateCommand>();

      foreach (var command in commandsToExecute)
      {
        var result = command.Execute();
        executedCommands.Push(command);
        // Execution stops at the first failure, so later commands never run.
        if (!result.IsSuccess)
          return CommandsExecutionResult.Failure(result.FailureReason, executedCommands);
      }

      return CommandsExecutionResult.Success(executedCommands);
    }

    private static void RollbackCommands([NotNull] IEnumerable<SqlProjectUpdateCommand> commandsToRollback)
    {
      foreach (var command in commandsToRollback)
        command.Rollback();
    }

    private IEnumerable<SqlProjectUpdateCommand> GetCommands(
      [NotNull] IProject project,
      [NotNull] RdSqlProjectChanges projectChanges,
      [NotNull] MsBuildProjectModelSession session,
      [NotNull] IProjectMark projectMark)
    {
      var commands = new List<SqlProjectUpdateCommand>();
      // Commands are concatenated in the order the appliers are enumerated, and every applier gets
      // the same session and changes.
      foreach (var projectChangesApplier in myProjectChangesAppliers)
      {
        var appliersCommands = projectChangesApplier.CreateCommands(projectChanges, project, projectMark, session);
        commands.AddRange(appliersCommands);
      }

      return commands;
    }

    private static ModificationCookie GetProjectFileModificationCookie(IProject project)
    {
      // The collection holds only this project. DoUpdate checks the cookie's EnsureWritableResult
      // and disposes the cookie when its using block ends.
      var ensureWritableCollection = project.GetComponent<IEnsureWritableHandler>().CreateCollection();
      ensureWritableCollection.AddProject(project);
      return ensureWritableCollection.CreateCookie();
    }
  }
}
