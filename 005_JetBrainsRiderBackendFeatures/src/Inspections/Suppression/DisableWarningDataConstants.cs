/*
 * Declares the data-context key under which inspection suppression data (a range plus tool and
 * severity ids) is published for the suppression actions.
 */
using JetBrains.Application.DataContext;
using JetBrains.Rider.Model.Inspections;

namespace JetBrains.Rider.Backend.Features.Inspections.Suppression
{
  public static class DisableWarningDataConstants
  {
    public static readonly DataConstant<RdIdeaInspectionBackendSuppressionDataConstant> DISABLE_INSPECTION_DATA =
      new DataConstant<RdIdeaInspectionBackendSuppressionDataConstant>("DisableInspectionData");
  }
}
