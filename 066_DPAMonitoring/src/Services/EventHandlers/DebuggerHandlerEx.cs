/*
 * Adds an extension that passes signal events to a handler at once while the debugger is not
 * frozen. Otherwise it queues them in arrival order and replays them on the next change of the
 * frozen state.
 */
#nullable enable
using System;
using System.Collections.Generic;
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Clr;
using DPA.Core.Session;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services.EventHandlers
{
    public static class DebuggerHandlerEx
    {
        public static void WithDelayedEvent<T>(this IDebuggerHandler debuggerHandler, ISignalWithTimestamp<T> signal, Lifetime lifetime, Action<EventWithTimestamp<T>> handler)
        {
            List<EventWithTimestamp<T>>? delayedEvents = null;
            signal.AdviseWithTimestamp(lifetime, evt =>
            {
                if (!debuggerHandler.IsFrozen.Value)
                {
                    handler(evt);
                    return;
                }

                // The first event queued during a freeze subscribes once to the next frozen-state
                // change; later events only join the list.
                if (delayedEvents == null)
                {
                    delayedEvents = new List<EventWithTimestamp<T>>();
                    debuggerHandler.IsFrozen.Change.AdviseOnce(lifetime, _ =>
                    {
                        foreach (var delayedEvent in delayedEvents)
                        {
                            handler(delayedEvent);
                        }

                        // Cleared so the next freeze starts a fresh list and a new subscription.
                        delayedEvents = null;
                    });
                }

                delayedEvents.Add(evt);
            });
        }
    }
}
