using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client
{
  /// <summary>The members (and locals) the user pinned to the top of the value views, by tag.</summary>
  public interface IPrioritizedMembersManager
  {
    void AddPrioritizedMember([NotNull] string tag, [NotNull] string memberName);

    void AddPrioritizedMember(Lifetime lifetime, string parentTag, string memberName);

    void RemovePrioritizedMember([NotNull] string tag, [NotNull] string memberName);

    [NotNull] ISet<string> GetPrioritizedMembers([NotNull] string tag);

    ISet<string> GetMembersForType(IMetadataTypeLite type);
  }
}
