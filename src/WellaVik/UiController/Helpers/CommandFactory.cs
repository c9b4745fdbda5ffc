/*
 * Builds Command instances from four delegate shapes and adapts the synchronous and parameterless
 * ones to the Func<object, Task> form that Command expects. Each command shares the factory's
 * ISafeRunner and gets no CanExecute predicate. Its name comes from GetFullCommandName, which
 * prefixes the view model's short type name. The default tap-prevention interval here is 500 ms
 * rather than Command's own 800.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.UiController.Interfaces;

namespace WellaVik.UiController.Helpers
{
    public class CommandFactory : ICommandFactory
    {
        #region Constructors

        public CommandFactory(ISafeRunner safeRunner)
        {
            _safeRunner = safeRunner ?? throw new ArgumentNullException(nameof(safeRunner));
        }

        #endregion

        #region Fields

        private readonly ISafeRunner _safeRunner;

        #endregion Fields

        #region Public methods

        /// <summary>
        /// Synchronous actions run inline and report completion with an already completed task. The
        /// command parameter is discarded.
        /// </summary>
        public ICommand Create(Action action, string commandName, object viewModel, int doubleTapPreventionInterval = 500)
        {
            return new Command(
                _safeRunner,
                o =>
                {
                    action();
                    return TaskHelpers.CompletedTask;
                },
                GetFullCommandName(commandName, viewModel),
                null,
                doubleTapPreventionInterval);
        }

        public ICommand Create(Func<Task> action, string commandName, object viewModel, int doubleTapPreventionInterval = 500)
        {
            return new Command(
                _safeRunner,
                o => action(),
                GetFullCommandName(commandName, viewModel),
                null,
                doubleTapPreventionInterval);
        }

        /// <summary>
        /// The command parameter is passed through to the action, which runs synchronously.
        /// </summary>
        public ICommand Create(Action<object> action, string commandName, object viewModel, int doubleTapPreventionInterval = 500)
        {
            return new Command(
                _safeRunner,
                o =>
                {
                    action(o);
                    return TaskHelpers.CompletedTask;
                },
                GetFullCommandName(commandName, viewModel),
                null,
                doubleTapPreventionInterval);
        }

        public ICommand Create(Func<object, Task> action, string commandName, object viewModel, int doubleTapPreventionInterval = 500)
        {
            return new Command(
                _safeRunner,
                action,
                GetFullCommandName(commandName, viewModel),
                null,
                doubleTapPreventionInterval);
        }

        #endregion Public methods

        #region Private methods

        private string GetFullCommandName(string commandName, object viewModel)
        {
            // A null or empty name is rejected with ArgumentNullException, even when it is empty
            // rather than null.
            if (string.IsNullOrEmpty(commandName))
                throw new ArgumentNullException(nameof(commandName));

            var fullCommandName = commandName;

            if (viewModel != null)
            {
                // For name Save with a view model, the result is ReflectionHelper.GetShortTypeName
                // of its type followed by ->Save. A null view model leaves just Save.
                fullCommandName = ReflectionHelper.GetShortTypeName(viewModel.GetType()) + "->" + commandName;
            }

            return fullCommandName;
        }

        #endregion
    }
}
