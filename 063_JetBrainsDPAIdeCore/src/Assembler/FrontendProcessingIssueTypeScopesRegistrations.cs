/*
 * Registers a loader class as the IIssueLoader service for each of ten issue types. Each loader
 * goes into the scope builder for its own issue type, which is obtained from the processing scope.
 * The public extension method passes each pair of loader type and IssueType value to one private
 * helper. As a result, each issue type's scope gets its own loader, and every loader's lifetime is
 * bound to the caller's Lifetime.
 */
using JetBrains.Annotations;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.DPA.Protocol.Core;
using BeatyBit.Armature;

namespace JetBrains.DPA.Ide.Core.Assembler
{
    public static class FrontendProcessingIssueTypeScopesRegistrations
    {
        /// <summary>
        /// Each call pairs one loader type with one IssueType. An issue type not listed here gets
        /// no IIssueLoader registration from this method.
        /// </summary>
        public static void RegisterFrontendProcessingScopeIssueComponents(this global::DPA.Core.Assembler.ProcessingScope processingScope, Lifetime lifetime)
        {
            RegisterIssueTypeServices<ClosureAllocationIssueLoader>(processingScope, lifetime, global::DPA.Core.Model.IssueType.Closure);
            RegisterIssueTypeServices<LohAllocationIssueLoader>(processingScope, lifetime, global::DPA.Core.Model.IssueType.Loh);
            RegisterIssueTypeServices<TopSohAllocationIssueLoader>(processingScope, lifetime, global::DPA.Core.Model.IssueType.TopSoh);
            RegisterIssueTypeServices<SqlCommandCountIssueLoader>(processingScope, lifetime, global::DPA.Core.Model.IssueType.SqlCommandCount);
            RegisterIssueTypeServices<SqlRecordCountIssueLoader>(processingScope, lifetime, global::DPA.Core.Model.IssueType.SqlRecordCount);
            RegisterIssueTypeServices<SqlConnectionCountIssueLoader>(processingScope, lifetime, global::DPA.Core.Model.IssueType.SqlConnectionCount);
            RegisterIssueTypeServices<SqlCommandDurationIssueLoader>(processingScope, lifetime, global::DPA.Core.Model.IssueType.SqlCommandDuration);
            RegisterIssueTypeServices<AspControllerActionDurationIssueLoader>(processingScope, lifetime, global::DPA.Core.Model.IssueType.AspControllerActionDuration);
            RegisterIssueTypeServices<AspHandlerDurationIssueLoader>(processingScope, lifetime, global::DPA.Core.Model.IssueType.AspHandlerDuration);
            RegisterIssueTypeServices<AspViewComponentDurationIssueLoader>(processingScope, lifetime, global::DPA.Core.Model.IssueType.AspViewComponentDuration);
        }

        private static void RegisterIssueTypeServices<TIssueLoader>(global::DPA.Core.Assembler.ProcessingScope scope, Lifetime lifetime, global::DPA.Core.Model.IssueType issueType)
        {
            // The registration goes into the builder for issueType's scope, not into the
            // processing scope itself. Resolving IIssueLoader inside one issue type's scope
            // therefore yields that type's loader, held as a singleton for the given lifetime.
            scope.GetIssueTypeScopeBuilder(issueType).Builder.Treat<IIssueLoader>().AsCreated<TIssueLoader>().AsSingleton(lifetime);
        }
    }
}
