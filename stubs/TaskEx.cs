// Stand-in for Microsoft.Bcl.Async's TaskEx, not served here.
namespace System.Threading.Tasks
{
    public static class TaskEx
    {
        public static Task<T> Run<T>(Func<T> function)
        {
            return Task.Run(function);
        }

        public static Task WhenAll(Task[] tasks)
        {
            return Task.WhenAll(tasks);
        }

        public static Task<Task> WhenAny(params Task[] tasks)
        {
            return Task.WhenAny(tasks);
        }
    }
}
