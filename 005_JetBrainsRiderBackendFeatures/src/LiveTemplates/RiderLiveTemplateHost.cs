/*
 * Answers frontend requests for the completion items of the current live template variable. It
 * remembers the last hotspot session run by RiderHotspotSessionExecutor and forgets it when the
 * executor's session UI becomes null. On a request it finds the variable's macro definition by
 * name and wraps the snapshot in a RiderHotspotSessionSnapshot built on that remembered session.
 * It then runs the macro against the template scopes at the caret and converts the resulting
 * lookup items into protocol models with frontend icons. When no definition or implementation is
 * found, the reply is an empty list with hard focus.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Context;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Macros;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.Lookup;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.LiveTemplates;
using JetBrains.RdBackend.Common.Features.LiveTemplates.Ui;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.LiveTemplates
{
    [SolutionComponent]
    public class RiderLiveTemplateHost
    {
        private readonly IconHost myIconHost;
        private readonly MacroManager myManager;
        private readonly ILogger myLogger;
        private readonly IThreading myThreading;
        /// <summary>
        /// Set each time the executor runs a session and cleared when the current session UI
        /// changes to null. It is the base session that every snapshot context delegates to.
        /// </summary>
        private HotspotSession myLastHotspotSession;

        public RiderLiveTemplateHost(Lifetime lifetime, ISolution solution, IconHost iconHost,
            RiderHotspotSessionExecutor executor, MacroManager manager, ILogger logger, IThreading threading)
        {
            myIconHost = iconHost;
            myManager = manager;
            myLogger = logger;
            myThreading = threading;
            executor.HotspotSessionExecuted.Advise(lifetime, session => { myLastHotspotSession = session; });
            executor.CurrentHotspotSessionUi.Change.Advise(lifetime, args =>
            {
                // Only an explicit change to null clears the field. A change to another UI leaves
                // the last executed session in place.
                if (args.HasNew && args.New == null) myLastHotspotSession = null;
            });
            // Installs the processor as the protocol's handler for lookup item requests from the
            // frontend.
            solution.GetProtocolSolution().GetLiveTemplateHost().RequestLookupItems.Set(RequestLookupItemsProcessor);
        }

        private LiveTemplateLookupModel RequestLookupItemsProcessor(LiveTemplateSnapshotModel rdSnapshot)
        {
            var lookupItems = new List<LiveTemplateLookupItemModel>();
            // Hard focus is the default, kept unless the macro returns an item set that carries
            // its own focus behaviour.
            var focusBehaviour = LookupFocusBehaviour.Hard;
            // CurrentVariable indexes Variables, and its Macro pair gives the macro name and its
            // argument list.
            var (name, args) = rdSnapshot.Variables[rdSnapshot.CurrentVariable].Macro;
            // The first definition whose GetMacroDefName result equals the requested name wins; if
            // none matches, no items are produced.
            var macroDef = myManager.Definitions.FirstOrDefault(def => RiderHotspotSessionExecutor.GetMacroDefName(def) == name);
            if (macroDef != null)
            {
                // Lifetime.Using ends this lifetime when the lambda returns, so the snapshot
                // session and the macro implementation created with lf are torn down after each
                // request.
                Lifetime.Using(lf =>
                {
                    using (ReadLockCookie.Create())
                    {
                        var session = new RiderHotspotSessionSnapshot(rdSnapshot, myLastHotspotSession, myThreading);
                        // Ending the session as Cancelled on termination keeps the snapshot from
                        // outliving the request.
                        lf.OnTermination(() => session.EndSession(TerminationType.Cancelled));

                        var context = CreateTemplateAcceptanceContext(rdSnapshot, session);
                        // The cookie sets the compilation context to the resolve context of the
                        // acceptance context's source file for the rest of the work.
                        using (var cookie = CompilationContextCookie.GetOrCreate(context.SourceFile.GetResolveContext()))
                        {
                            var scopeContexts = TemplateScopeManager.Instance.EnumerateRealScopePoints(context);

                            // Each argument's Value is passed as a constant parameter, so
                            // arguments are not evaluated against other hotspots.
                            var arguments = args.Select(arg => new ConstantMacroParameterValue(arg.Value));
                            var macroImplementation = MacroManager.Instance.CreateImplementation(lf, macroDef,
                                scopeContexts, session, arguments);
                            if (macroImplementation != null)
                            {
                                var documentRange = new DocumentRange(session.Context.Documents.First(),
                                    rdSnapshot.CaretOffset);
                                var hotspotContext = new HotspotContext(session.Context, documentRange, session);
                                var items = macroImplementation.GetLookupItems(hotspotContext);
                                // A null item set yields no items and leaves focus at Hard; a
                                // non-null one also supplies its focus behaviour.
                                var arrayItems = items?.Items ?? new ILookupItem[0];
                                if (items != null)
                                    focusBehaviour = items.FocusBehaviour;
                                lookupItems.AddRange(arrayItems.Select(ConvertLookupItem));
                            }
                        }
                    }
                });
            }

            myLogger.Verbose($"Got {lookupItems.Count} lookup items for expression...");
            // Focus is converted to its protocol form; the item list may be empty.
            return new LiveTemplateLookupModel(lookupItems, focusBehaviour.ToModelFocusBehaviour());
        }

        /// <summary>
        /// Places a template acceptance point at the caret of the session's first document, e.g.
        /// caret 42 gives offset 42 and the empty range 42..42.
        /// </summary>
        private static TemplateAcceptanceContext CreateTemplateAcceptanceContext(LiveTemplateSnapshotModel rdSnapshot,
            RiderHotspotSessionSnapshot session)
        {
            var document = session.Context.Documents.FirstOrDefault();
            return new TemplateAcceptanceContext(session.Context.Solution,
                new DocumentOffset(document, rdSnapshot.CaretOffset),
                new DocumentRange(document, TextRange.FromLength(rdSnapshot.CaretOffset, 0)));
        }

        /// <summary>
        /// Keeps only the display text and the icon, which the icon host converts into the
        /// frontend's form.
        /// </summary>
        private LiveTemplateLookupItemModel ConvertLookupItem(ILookupItem item)
        {
            return new LiveTemplateLookupItemModel(item.DisplayName.Text, myIconHost.Transform(item.Image));
        }
    }
}
