/*
 * Empty marker attribute with no members that may be applied to any kind of target.
 */
namespace Api.Device
{
    [global::System.AttributeUsage((global::System.AttributeTargets.All))]
    internal sealed class AllUsageAttribute : global::System.Attribute
    {
    }
}
