/*
 * Opens an empty solution in a shell composed in this process, turns continuous testing on and
 * asks the solution builder for a build request, then checks that the trigger fired exactly once.
 * The trigger is advised before Enable and before the request, so a firing caused by either is
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Threading;
using JetBrains.Util;
using Xunit;

public class ContinuousTestingTests
{
  // In a solution that the backend's host opens, with continuous testing on, a build that the user
  // starts fires the continuous-testing build trigger.
  [Fact]
  public void AUserBuildFiresTheTriggerWhileContinuousTestingIsOn()
  {
    using var definition = Lifetime.Define();
    var (container, _) = BackendPluginsTests.ComposeShell(definition.Lifetime, 1);
    var solution = container.GetComponent<SolutionsManager>().OpenSolution(
      VirtualFileSystemPath.Parse(Directory.CreateTempSubdirectory("solution").FullName, InteractionContext.Local));
    var fired = new List<ContinuousTestingTriggerEventArgs>();
    solution.GetComponent<IContinuousTestingTrigger>().Fired.Advise(definition.Lifetime, fired.Add);
    solution.GetComponent<IContinuousTestingController>().Enable();

    solution.GetComponent<ISolutionBuilder>().GetOrCreateBuildRequest();

    // Waits up to 10 seconds while nothing has fired; Single then requires exactly one firing.
    JetDispatcher.RunOrSleep(() => fired.Count == 0, TimeSpan.FromSeconds(10));
    Assert.Single(fired);
  }
}
