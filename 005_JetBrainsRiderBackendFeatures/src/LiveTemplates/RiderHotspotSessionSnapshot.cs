/*
 * Builds a read-only hotspot session from a frontend live template snapshot, so that macros can be
 * evaluated outside a live editor session. Each snapshot variable becomes one hotspot whose only
 * suggestion is the variable's current value. The session context is delegated to an already
 * executed session, and only its property bag is new. Moving to the next hotspot and binding
 * documents are both rejected with NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;
using JetBrains.MelbeTra.Feature.Services.Lookup;
using JetBrains.Rider.Model;
using JetBrains.Util;
using LiveTemplateSnapshotModel = JetBrains.Rider.Model.LiveTemplateSnapshotModel;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
    public class RiderHotspotSessionSnapshot : HotspotSessionBase
    {
        public RiderHotspotSessionSnapshot(LiveTemplateSnapshotModel rdSnapshot,
            [NotNull] IHotspotSession initialSession, IThreading threading) : base(
            GetHotspots(rdSnapshot), new SessionContextSnapshot(initialSession), threading)
        {
        }

        /// <summary>
        /// Maps each variable to a TemplateField anchored at the start offset of its first range,
        /// with no document ranges attached. A variable with an empty Ranges list makes First()
        /// throw.
        /// </summary>
        private static IEnumerable<HotspotInfo> GetHotspots(LiveTemplateSnapshotModel rdSnapshot)
        {
            // The lookup uses soft focus and offers exactly one item, the variable's current
            // value.
            return rdSnapshot.Variables.Select(v => new HotspotInfo(new TemplateField(v.Name,
                new TextHotspotExpression(new[] {v.CurrentValue}, LookupFocusBehaviour.Soft),
                v.Ranges.First().StartOffset), Array.Empty<DocumentRange>()));
        }

        /// <summary>
        /// The snapshot serves only lookup queries, so navigation between hotspots is rejected.
        /// </summary>
        protected override Task GoToNextHotspotInternalAsync(Task taskToAwait)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Forwards solution, offset, documents and lookup services to the initial session's
        /// context and turns off text control use.
        /// </summary>
        private class SessionContextSnapshot : IHotspotSessionContext
        {
            [NotNull] private readonly IHotspotSession myInitialSession;

            public SessionContextSnapshot([NotNull] IHotspotSession initialSession)
            {
                myInitialSession = initialSession;
                // The property bag is new, so values stored on the snapshot stay separate from the
                // initial session, though the bag lives only as long as that session's lifetime.
                Properties = new PropertyBag(initialSession.Lifetime, null);
            }

            public ISolution Solution => myInitialSession.Context.Solution;
            public DocumentOffset StartOffset => myInitialSession.Context.StartOffset;
            public IReadOnlyCollection<IDocument> Documents => myInitialSession.Context.Documents;
            public ILookupItemsOwner LookupItemsOwner => myInitialSession.Context.LookupItemsOwner;
            public ILookupResolveContext LookupResolveContext => myInitialSession.Context.LookupResolveContext;
            public bool IsTextControlAllowed => false;
            public string SessionName => "rd";
            public PropertyBag Properties { get; }

            /// <summary>
            /// No document can be added to the snapshot context.
            /// </summary>
            public void EnsureDocumentIsUsed(IDocument document)
            {
                throw new NotSupportedException();
            }
        }
    }
}
