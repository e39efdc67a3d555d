// Stand-in for Microsoft.Bcl.Async's TaskEx, not served here: its Run, WhenAll and WhenAny are Task's own.
namespace System.Threading.Tasks
{
    public abstract class TaskEx : Task
    {
        private TaskEx() : base(null)
        {
        }
    }
}
