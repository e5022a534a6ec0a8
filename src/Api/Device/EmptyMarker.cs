/*
 * Declares an empty internal class with no members, state or behavior.
 */
namespace Api.Device
{
    internal sealed class EmptyMarker 
    {
    }
}
