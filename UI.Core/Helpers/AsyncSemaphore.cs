/*
 * Lets callers await a counted slot: WaitAsync takes a free slot or queues a pending task, and
 * Release completes the oldest queued task or, when none is waiting, returns the slot to the
 * count. The count and the queue change only under a lock on the queue.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UI.Core.Helpers
{
    public class AsyncSemaphore
    {
        private static readonly Task s_completed = TaskEx.FromResult(true);
        private readonly Queue<TaskCompletionSource<bool>> m_waiters = new Queue<TaskCompletionSource<bool>>();
        private int m_currentCount;

        public AsyncSemaphore(int initialCount = 1)
        {
            if (initialCount < 0)
            {
                throw new System.ArgumentOutOfRangeException("initialCount");
            }

            m_currentCount = initialCount;
        }

        public Task WaitAsync()
        {
            lock (m_waiters)
            {
                if (m_currentCount > 0)
                {
                    --m_currentCount;
                    return s_completed;
                }
                else
                {
                    var waiter = new TaskCompletionSource<bool>();
                    m_waiters.Enqueue(waiter);
                    return waiter.Task;
                }
            }
        }

        public void Release()
        {
            TaskCompletionSource<bool> toRelease = null;
            lock (m_waiters)
            {
                if (m_waiters.Count > 0)
                {
                    // The waiter takes over the released slot directly, so the count stays the
                    // same. With a count of 1, a second WaitAsync queues, and the next Release
                    // completes it.
                    toRelease = m_waiters.Dequeue();
                }
                else
                {
                    ++m_currentCount;
                }
            }

            // Completion runs outside the lock, so any continuation that executes inline doesn't
            // run while the lock is held.
            if (toRelease != null)
            {
                toRelease.SetResult(true);
            }
        }
    }
}
