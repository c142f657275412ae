/*
 * Pairs an enum member's name with its value stored as long.
 */
namespace Mono.Debugging.Evaluation
{
    public struct EnumMember
    {
        public string Name { get; set; }
        public long Value { get; set; }
    }
}
