/*
 * Blocks the calling thread until the task completes, polling its state every sleepMs
 * milliseconds.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SoSTunnel.Core.Utils
{
    public static class TaskExtensions
    {
        public static void ActiveWaiting(this Task task, int sleepMs)
        {
            while (!task.IsCompleted) Thread.Sleep(sleepMs);
        }
    }
}
