/*
 * The unit of a tree node's payload values: nanoseconds (0) or bytes (1).
 */
namespace JetBrains.DotTrace.Sdk
{
    public enum PayloadUnits
    {
        Nanoseconds = 0,
        Bytes = 1,
    }
}
