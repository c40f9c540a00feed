// Stand-in for Microsoft.Bcl.Async: the namespace of its awaiters. On .NET 4.5+ the compiler takes the awaiters of
// System.Runtime.CompilerServices, so nothing here is called; the namespace exists for the files that import it.
namespace Microsoft.Runtime.CompilerServices
{
    internal static class AwaiterNamespace
    {
    }
}
