/*
 * Offers a type hierarchy entry among the inspect-this workflows and opens the hierarchy window
 * when the entry is picked. CreateWorkflow takes the applicable type hierarchy descriptor factory
 * from the feature parts and yields one workflow whose callback runs TryExecute with that factory
 * and the same data context. TryExecute checks the solution and applicability again, builds a
 * descriptor and hands it to the solution's HierarchyWindowRegistrar. Each early exit writes only
 * a trace line and shows nothing.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.MelbeTra.Feature.Services.InspectThis;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Features.Inspections;
using JetBrains.MelbeTra.Features.Inspections.Hierarchies.Core.Hierarchies;
using JetBrains.MelbeTra.Features.Inspections.Hierarchies.TypeHierarchy;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.TypeHierarchy
{
  [InspectThisProvider]
  public class RiderBrowseTypeHierarchyProvider : IInspectThisProvider
  {
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(RiderBrowseTypeHierarchyProvider));

    /// <summary>
    /// Sort position passed to the workflow, placing this entry among the other inspect-this
    /// groups.
    /// </summary>
    private const int Order = 32;

    private readonly IFeaturePartsContainer myFeatureParts;

    public RiderBrowseTypeHierarchyProvider(IFeaturePartsContainer featureParts)
    {
      myFeatureParts = featureParts;
    }

    /// <summary>
    /// Runs only when the user picks the workflow, which can be long after CreateWorkflow, so the
    /// context is checked again here.
    /// </summary>
    private static void TryExecute(IHierarchyDescriptorFactory descriptorFactory, IDataContext context)
    {
      // The stopwatch cookie traces how long the call takes. A universal compilation context is
      // set only if none is already active, and it is released on dispose.
      using (ourLogger.Trace().StopwatchCookie("RiderBrowseTypeHierarchyProvider.TryExecute"))
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
        if (solution == null)
        {
          ourLogger.Trace("solution == null");
          return;
        }

        // Applicability was already used to filter factories in CreateWorkflow, but the context
        // may have changed by the time the callback fires.
        if (!descriptorFactory.IsApplicable(context))
        {
          ourLogger.Trace("IsApplicable == false");
          return;
        }

        var descriptor = descriptorFactory.CreateDescriptor(context);
        if (descriptor == null)
        {
          ourLogger.Trace("descriptor == null");
          return;
        }

        // The registrar is resolved per call from the solution, so a solution-level override such
        // as the Rider registrar decides how the descriptor is shown.
        solution.GetComponent<HierarchyWindowRegistrar>().Show(descriptor);
      }
    }

    public IEnumerable<InspectGroupWorkflow> CreateWorkflow(IDataContext dataContext)
    {
      // When this yields null, no workflow is offered and the method yields nothing.
      var descriptorFactory = myFeatureParts.GetFeatureParts<ITypeHierarchyDescriptorFactory>(f => f.IsApplicable(dataContext))
        .SingleItem();
      if (descriptorFactory != null)
      {
        // Because this is an iterator, nothing runs until the caller enumerates. The lambda
        // captures the factory and context, and it executes only on selection.
        yield return new InspectGroupWorkflow(RiderBrowseTypeHierarchyAction.Title,
          RiderBrowseTypeHierarchyAction.ActionId, InspectGroup.Other,
          () => TryExecute(descriptorFactory, dataContext), Order, icon: ServicesThemedIcons.TypeHierarchyToolWindow.Id);
      }
    }
  }
}
