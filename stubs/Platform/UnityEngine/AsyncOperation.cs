// Stand-in for Unity's AsyncOperation: done when its task has ended.
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation
    {
        private readonly Task task;

        internal AsyncOperation(Task task)
        {
            this.task = task;
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }
    }
}
