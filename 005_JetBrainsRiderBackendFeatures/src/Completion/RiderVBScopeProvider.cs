/*
 * Registers, as a shell component, a VB live-template scope provider whose scope factory is
 * overridden to ignore all of its arguments.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.Rider.Backend.Features.Debugger.DFA;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.DebuggerWorker;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.LiveTemplates.CSharp.Scope;
using JetBrains.MelbeTra.LiveTemplates.VB.Scope;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.CodeAnalysis.CSharp;

namespace JetBrains.Rider.Backend.Features.Completion
{
    [ShellComponent]
    public class RiderVBScopeProvider : VBScopeProvider
    {
        public override ITemplateScopePoint CreateScope(Guid scopeGuid, string typeName,
            IEnumerable<Pair<string, string>> customProperties)
        {
            // Every scope GUID, type name and custom property set yields null here, so this
            // override never creates a scope point.
            return null;
        }
    }
}
