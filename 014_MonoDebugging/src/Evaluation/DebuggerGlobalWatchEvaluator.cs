/*
 * Collects properties that carry the global watch attribute from project-output modules as they
 * load, and shows their values as extra locals in managed stack frames. The constructor subscribes
 * to the session's module load and unload events. Loading scans the module's metadata and stores
 * one descriptor per match in a map keyed by module, and unloading drops that module's entries.
 * GetAdditionalLocals binds every stored descriptor to the requested frame, evaluates it, and
 * returns a single value as-is or several grouped under one node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Metadata.Access;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Debugger.Common.MetadataAndPdb;
using Mono.Debugging.Client;
using Mono.Debugging.Client.AppDomainsInfo;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Client.Values;

// MelbeTra disable InconsistentNaming

namespace Mono.Debugging.Evaluation
{
    public abstract class DebuggerGlobalWatchEvaluator<TValue> : IAdditionalValuesProvider where TValue : class
    {
        // MelbeTra disable once InconsistentNaming
        public const string DebuggerGlobalWatchAttrName = "JetBrains.Annotations.DebuggerGlobalWatchAttribute";
        /// <summary>
        /// Written by OnModuleLoaded, cleared one module at a time by OnModuleUnloaded, and
        /// flattened across all modules by GetWatchValues.
        /// </summary>
        private readonly OneToListMap<IModuleInfo, DebuggerGlobalWatchProperty> myGlobalWatchProperties;
        private readonly IValueServicesFacade<TValue> myServicesFacade;

        protected DebuggerGlobalWatchEvaluator(IDebuggerSession debuggerSession, IValueServicesFacade<TValue> servicesFacade)
        {
            myGlobalWatchProperties = new OneToListMap<IModuleInfo, DebuggerGlobalWatchProperty>();
            myServicesFacade = servicesFacade;
            debuggerSession.ModuleLoaded += OnModuleLoaded;
            debuggerSession.ModuleUnloaded += OnModuleUnloaded;
        }

        private void OnModuleLoaded([NotNull] object _, [NotNull] ModuleLoadedEventArgs args)
        {
            var moduleInfo = args.ModuleInfo;
            // Only project-output assemblies that have metadata are scanned, so attributed
            // properties in other loaded modules never become watches.
            if (!(moduleInfo is { IsProjectOutputAssembly: true, Metadata: { } moduleMetadata }))
                return;
            using (PerfStatCookie.MeasureScope(nameof(DebuggerGlobalWatchEvaluator<TValue>) + '.' + nameof(OnModuleLoaded)))
            {
                var metadataAssembly = moduleMetadata.MetadataAssembly;
                var metadataAccess = metadataAssembly.MetadataAccess;
                foreach (var metadataType in metadataAssembly.GetTypes())
                {
                    // Types that have type parameters are skipped, so properties declared on
                    // generic types are never collected.
                    if (metadataType.TypeParameters.Length != 0)
                        continue;
                    foreach (var propertyToken in metadataAccess.GetProperties(metadataType.Token))
                    {
                        foreach (var attributeToken in metadataAccess.GetCustomAttributes(propertyToken))
                        {
                            // The attribute is matched by its full type name rather than by a type
                            // reference, so an attribute of that name from any assembly qualifies.
                            if (!metadataAccess.GetCustomAttributeTypeName(attributeToken).FullName.EqualTo(DebuggerGlobalWatchAttrName))
                                continue;
                            // One entry is added per matching attribute, so a property that
                            // carries the attribute twice is added twice.
                            myGlobalWatchProperties.Add(moduleInfo, new DebuggerGlobalWatchProperty(metadataAssembly, propertyToken, attributeToken));
                        }
                    }
                }
            }
        }

        private void OnModuleUnloaded(object sender, ModuleLoadedEventArgs e)
        {
            // Removes every descriptor collected for the module in one step, so its properties
            // vanish from later frames.
            myGlobalWatchProperties.RemoveKey(e.ModuleInfo);
        }

        public IEnumerable<IValueEntity> GetAdditionalLocals(IStackFrame frame, Lifetime lifetime)
        {
            // Native frames get no global watches.
            if (frame.Properties.FrameKind == StackFrameKind.NativeFrame)
                return EmptyList<IValueEntity>.Instance;
            var watchValues = GetWatchValues(frame);
            // Zero or one value is returned directly; two or more become the children of one
            // "Global watches" group, so three watched properties give a single node with three
            // children.
            return watchValues.Count <= 1
                ? (IEnumerable<IValueEntity>)watchValues
                : new List<IValueEntity>(capacity: 1) {new SimpleEntityGroup("Global watches", watchValues)};
        }

        private IList<IValueEntity> GetWatchValues(IStackFrame frame)
        {
            // Each call builds a fresh value reference per descriptor for this frame and evaluates
            // it eagerly into the list, so the cost grows with the number of watched properties in
            // all loaded modules.
            return [.. myGlobalWatchProperties.Values
                .Select(property => new DebuggerGlobalWatchValueReference<TValue>(property, myServicesFacade.RoleFactory, frame, myServicesFacade.KnownTypes.Invocator))
                .Select<DebuggerGlobalWatchValueReference<TValue>, IValue<TValue>>(property => property.ToValue(myServicesFacade))
                .Cast<IValueEntity>()];
        }
    }
}
