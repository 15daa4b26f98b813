/*
 * Awaits a task without blocking the caller and discards its outcome: a null task is ignored and
 * any exception is swallowed.
 */
using System;
using System.Threading.Tasks;

namespace ObviVik.Here.Droid.Extensions
{
    static class TaskExtensions
    {
        public static async void FireAndForget(this Task task)
        {
            if (task == null)
            {
                return;
            }

            try
            {
                await task.ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
        }
    }
}
