/*
 * Mirrors a bindable view into a lifetime-bound event list. The list is seeded with the view's
 * current items, and then Add and Remove notifications from the source are applied to it until the
 * lifetime ends. Every other kind of change throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ResxEditor
{
    public static class CollectionsUtils
    {
        [NotNull]
        public static IListEvents<T> ToListEvents<T>([NotNull] this IBindableView<T> source, Lifetime lifetime,
            [NotNull] string id)
        {
            var events = new ListEvents<T>(lifetime, @id);
            // The existing items are copied before the handler is attached, so the list starts out
            // in the same state as the source.
            events.AddRange(source);
            NotifyCollectionChangedEventHandler rootsOnCollectionChanged = (sender, args) =>
            {
                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Inserting the new items in reverse order at one fixed index keeps their
                        // original order. For example, with A and B added at index 3, B goes to 3
                        // first, and then A is inserted at 3, which pushes B to 4.
                        foreach (var item in Assertion.NotNull(args.NewItems, "args.NewItems").OfType<T>()
                            .Reverse())
                            events.Insert(args.NewStartingIndex, item);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        // Removal goes by item value through RemoveRange. The event's old starting
                        // index is not used.
                        var oldItems = Assertion.NotNull(args.OldItems, "args.oldItems != null").OfType<T>();
                        events.RemoveRange(oldItems);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        throw new NotImplementedException("NotifyCollectionChangedAction.Replace");
                    case NotifyCollectionChangedAction.Move:
                        throw new NotImplementedException("NotifyCollectionChangedAction.Move");
                    case NotifyCollectionChangedAction.Reset:
                        throw new NotImplementedException("NotifyCollectionChangedAction.Reset");
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            };

            // Attaches the handler now and detaches it when the lifetime terminates, so the list
            // stops following the source after that point.
            lifetime.Bracket(
                () => source.CollectionChanged += rootsOnCollectionChanged,
                () => source.CollectionChanged -= rootsOnCollectionChanged
            );

            source.Evaluate();

            return events;
        }
    }
}
