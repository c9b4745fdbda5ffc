/*
 * Contract for creating ICommand instances from synchronous or asynchronous actions, with or
 * without a command parameter. Each command is named after a command name and an owning view
 * model, and its double-tap interval defaults to 500.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using WellaVik.Common.Interfaces;

namespace WellaVik.UiController.Interfaces
{
    public interface ICommandFactory
    {
        ICommand Create(Action action, string commandName, object viewModel, int doubleTapPreventionInterval = 500);

        ICommand Create(Func<Task> action, string commandName, object viewModel, int doubleTapPreventionInterval = 500);

        ICommand Create(Action<object> action, string commandName, object viewModel, int doubleTapPreventionInterval = 500);

        ICommand Create(Func<object, Task> action, string commandName, object viewModel, int doubleTapPreventionInterval = 500);
    }
}
