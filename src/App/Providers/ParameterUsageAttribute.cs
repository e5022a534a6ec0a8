/*
 * Empty marker attribute that the compiler allows only on method parameters.
 */
namespace App.Providers
{
    [global::System.AttributeUsage((global::System.AttributeTargets.Parameter))]
    internal sealed class ParameterUsageAttribute : global::System.Attribute
    {
    }
}
