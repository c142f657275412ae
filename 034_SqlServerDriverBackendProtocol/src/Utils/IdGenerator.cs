/*
 * Hands out increasing ids starting at 1, with a separate counter for each type argument T.
 */
namespace SqlServerDriver.Backend.Protocol.Utils;

public static class IdGenerator<T>
{
    private static int _id;
    public static int NextId() => ++_id;
}
