/*
 * Declares a single Start method that takes an interruption lifetime, a completion source, a read
 * activity context and three callbacks named for start, run and completion, and returns a task.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JetBrains.dotCover.Ide.Core.Infrastructure.ClientServer;
using JetBrains.dotCover.Ide.Core.Infrastructure.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Reflection;

namespace JetBrains.dotCover.RiderPlugin.Backend.Highlighting;

public interface IReadActivityRunner
{
  Task<System.Reflection.Missing> Start(Lifetime interruptionLifetime, TaskCompletionSource<System.Reflection.Missing> taskCompletionSource, ReadActivityContext context, Action<ReadActivityContext> actionStart, Action<ReadActivityContext> actionRun, Action<ReadActivityContext> actionCompleted);
}
