/*
 * Base for an archive publishing action. Subclasses supply a name and do their work in Execute.
 * They report text through OnOutput and completion through OnFinish, which fire the Output and
 * Finish signals that callers subscribe to.
 */
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives
{
    public abstract class PublishArchiveExecutor
    {
        [NotNull]
        public abstract string ActionName { get; }


        public abstract void Execute(Lifetime lifetime);


        [NotNull]
        public FileSystemPath ExportPath { get; }

        [NotNull] public Signal<string> Output { get; }
        [NotNull] public Signal<bool> Finish { get; }

        protected PublishArchiveExecutor([NotNull] FileSystemPath exportPath)
        {
            ExportPath = exportPath;
            Output = new Signal<string>();
            Finish = new Signal<bool>();
        }

        protected void OnOutput([CanBeNull] string message)
        {
            // Null messages are sent as empty strings, so Output subscribers never receive null.
            Output.Fire(message ?? string.Empty);
        }

        protected void OnFinish(bool success)
        {
            Finish.Fire(success);
        }
    }
}
