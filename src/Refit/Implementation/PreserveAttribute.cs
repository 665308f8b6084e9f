namespace Visitors.appRefitInternalGenerated
{
    /// <summary>
    /// Marks the Refit implementations in Refit.g.cs so that a linker keeps them.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.All)]
    internal sealed class PreserveAttribute : global::System.Attribute
    {
    }
}
