// Stand-in for Microsoft.Bcl.Async (the async back-port for .NET 4.0, served by no registry): TaskEx forwards to the
// Task methods of .NET 4.5+ that it back-ported, holding only the members this project calls.
namespace System.Threading.Tasks
{
    public static class TaskEx
    {
        public static Task Delay(int millisecondsDelay) => Task.Delay(millisecondsDelay);

        public static Task Delay(int millisecondsDelay, CancellationToken cancellationToken) => Task.Delay(millisecondsDelay, cancellationToken);

        public static Task<Task> WhenAny(params Task[] tasks) => Task.WhenAny(tasks);

        public static Task<TResult> FromResult<TResult>(TResult result) => Task.FromResult(result);
    }
}
