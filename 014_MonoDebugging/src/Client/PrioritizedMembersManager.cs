using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client
{
    /// <summary>
    /// Global Prioritized Members manager
    ///
    /// Manages a collection of Prioritized Members. Once added, a Prioritized Member is displayed at the top of the tooltip during all debugging sessions.
    /// </summary>
    /// <remarks>
    /// 
    /// [LIFETIME] 
    /// Do not store this object anywhere! Use <see cref="DebuggerContext.PrioritizedMembersManager"/> to get the actual instance.
    ///
    /// </remarks>
    [DebuggerSessionComponent(null)]
    public class PrioritizedMembersManager : IPrioritizedMembersManager
    {
        /// <summary>
        /// Members are grouped by tag: "Type#" tags hold type members and "Frame#" tags hold method
        /// locals. Sets drop duplicate names, so one Remove undoes any number of Adds.
        /// </summary>
        private readonly OneToSetMap<string, string> myTagToMembersMap = new OneToSetMap<string, string>();

        public void AddPrioritizedMember([NotNull] string tag, [NotNull] string memberName)
        {
            myTagToMembersMap.Add(tag, memberName);
        }

        public void RemovePrioritizedMember([NotNull] string tag, [NotNull] string memberName)
        {
            myTagToMembersMap.Remove(tag, memberName);
        }

        [NotNull]
        public ISet<string> GetPrioritizedMembers([NotNull] string tag)
        {
            // Returns an empty set when the tag has nothing pinned, never null.
            return myTagToMembersMap.GetValuesSafe(tag);
        }

        /// <summary>
        /// The pin lasts only for the lifetime. An earlier pin of the same member without a
        /// lifetime is removed as well when the lifetime ends.
        /// </summary>
        public void AddPrioritizedMember(Lifetime lifetime, string parentTag, string memberName)
        {
            AddPrioritizedMember(parentTag, memberName);
            lifetime.OnTermination(() => RemovePrioritizedMember(parentTag, memberName));
        }

        // retrieves potential pinned static fields
        public ISet<string> GetMembersForType(IMetadataTypeLite type)
        {
            return GetPrioritizedMembers(type.GetTag());
        }
    }

    public static class PrioritizedMembersManagerUtil
    {
        public static bool FrameHasPinnedItems(this PrioritizedMembersManager manager,  IMetadataMethodLite method)
        {
            return manager.GetPrioritizedMembers(method.GetTag()).Count > 0;
        }

        public static bool IsMemberPinned(this PrioritizedMembersManager manager, IMetadataTypeLite type, string memberName)
        {
            return manager.GetMembersForType(type).Contains(memberName);
        }

        public static bool IsLocalPinned(this PrioritizedMembersManager manager, IMetadataMethodLite method, string localName)
        {
            return manager.GetPrioritizedMembers(method.GetTag()).Contains(localName);
        }
    }
}
