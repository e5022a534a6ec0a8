/*
 * Plain mutable pair of a success flag and a message, with no checks.
 */
namespace Factories
{
    internal sealed class OperationResult
    {
        public bool Result { get; set; }

        public string Message { get; set; }
    }
}
