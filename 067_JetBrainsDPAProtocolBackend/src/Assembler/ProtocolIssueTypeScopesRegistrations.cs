using DPA.Core.Assembler;
using DPA.Core.Model;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Protocol.Backend.Assembler
{
  /// <summary>
  /// Gives each issue type its protocol persistence, in the issue type's own scope: the allocation
  /// types and the SQL counts, the types whose persistence the protocol model holds.
  /// </summary>
  public static class ProtocolIssueTypeScopesRegistrations
  {
    public static void RegisterBackendProcessingScopeIssueComponents(ProcessingScope scope, Lifetime lifetime)
    {
      BackendDpaScopeConfigurator.RegisterIssueTypeServices<ClosureAllocationIssueProtocolPersistence>(scope, lifetime, IssueType.Closure);
      BackendDpaScopeConfigurator.RegisterIssueTypeServices<LohAllocationIssueProtocolPersistence>(scope, lifetime, IssueType.Loh);
      BackendDpaScopeConfigurator.RegisterIssueTypeServices<TopSohAllocationIssueProtocolPersistence>(scope, lifetime, IssueType.TopSoh);
      BackendDpaScopeConfigurator.RegisterIssueTypeServices<SqlCommandCountIssueProtocolPersistence>(scope, lifetime, IssueType.SqlCommandCount);
      BackendDpaScopeConfigurator.RegisterIssueTypeServices<SqlRecordCountIssueProtocolPersistence>(scope, lifetime, IssueType.SqlRecordCount);
    }
  }
}
