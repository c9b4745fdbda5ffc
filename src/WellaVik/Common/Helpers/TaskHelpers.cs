using System;
using System.Threading.Tasks;

namespace WellaVik.Common.Helpers
{
    /// <summary>
    /// Due to Microsoft/Xamarin.Forms removing TaskEx's requirement, we have to do it ourseles
    /// https://msdn.microsoft.com/en-US/library/Hh873178(v=vs.110).aspx
    /// </summary>
    public class TaskHelpers
    {
        /// <summary>
        /// The _completed task
        /// </summary>
        private static Task _completedTask = Task.FromResult(false);

        /// <summary>Gets a task that has already been completed successfully. </summary>
        /// <returns>The successfully completed task.</returns>
        public static Task CompletedTask
        {
            // Every caller gets the same finished instance, so no task is allocated per call.
            get { return _completedTask; }
        }

        /// <summary>
        /// Wraps the action as a task to be executed asynchronously.
        /// </summary>
        /// <param name="action">The action.</param>
        public static Func<object, Task> WrapAsTaskFunc(Action action)
        {
            // The action runs synchronously when the returned func is invoked; the task only
            // signals completion. An exception from the action is thrown directly to the caller
            // instead of being stored in a faulted task.
            return (x) =>
            {
                action();
                return CompletedTask;
            };
        }
        /// <summary>
        /// Wraps the action as a task to be executed asynchronously.
        /// </summary>
        /// <param name="action">The action.</param>
        public static Func<TArg, Task> WrapAsTaskFunc<TArg>(Action<TArg> action)
        {
            return (x) =>
            {
                action(x);
                return CompletedTask;
            };
        }

        /// <summary>
        /// Wraps the action as a task to be executed asynchronously.
        /// </summary>
        /// <param name="action">The action.</param>
        public static Func<object, Task> WrapAsTaskFunc(Func<Task> action)
        {
            // The argument is ignored; the wrapped func's task is returned as-is, so a null from
            // it reaches the caller.
            return (x) =>
            {
                return action();
            };
        }
    }
}
