/*
 * A set of events grouped under one key, with their count and a sample detail string.
 */
namespace JetBrains.DotTrace.Sdk
{
    public interface ITimelineEventGroup
    {
        string Key { get; }
        int Count { get; }
        string SampleDetail { get; }
    }
}
