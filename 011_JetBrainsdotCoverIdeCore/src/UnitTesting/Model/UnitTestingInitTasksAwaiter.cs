/*
 * A solution component that combines the Task of every injected init task into one with
 * Task.WhenAll. The combined task completes when all of them do and faults if any faults. With no
 * init tasks, it is already complete.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.UnitTestFramework.Initialization;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model
{
    [SolutionComponent]
    internal class UnitTestingInitTasksAwaiter : IUnitTestingInitTasksAwaiter
    {
        public Task Task { get; }

        public UnitTestingInitTasksAwaiter(IEnumerable<IUnitTestingInitTask> unitTestingInitTasks)
        {
            Task = Task.WhenAll(unitTestingInitTasks.Select(t => t.Task));
        }
    }
}
