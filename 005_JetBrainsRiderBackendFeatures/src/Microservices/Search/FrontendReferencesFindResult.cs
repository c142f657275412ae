/*
 * Wraps the reference data for a frontend endpoint usage, together with the solution, as a find
 * result. Equality and hash code use only the usage data, so two results with equal data but
 * different solutions compare equal.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi.Search;

namespace JetBrains.Rider.Backend.Features.Microservices.Search
{
  public class FrontendReferencesFindResult : FindResult
  {
    [NotNull]
    public RdFrontendReferenceData FrontendEndpointUsageData { get; }
    public ISolution Solution { get; }

    public FrontendReferencesFindResult(RdFrontendReferenceData frontendEndpointUsageData, ISolution solution)
    {
      FrontendEndpointUsageData = frontendEndpointUsageData;
      Solution = solution;
    }

    public override bool Equals(object obj)
    {
      if (obj is null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The exact type check means an instance of a subclass never equals an instance of this
      // class, even when their data is equal.
      if (obj.GetType() != GetType()) return false;
      return Equals((FrontendReferencesFindResult) obj);
    }
    
    protected bool Equals(FrontendReferencesFindResult other)
    {
      return Equals(FrontendEndpointUsageData, other.FrontendEndpointUsageData);
    }

    public override int GetHashCode()
    {
      return FrontendEndpointUsageData.GetHashCode();
    }
  }
}
