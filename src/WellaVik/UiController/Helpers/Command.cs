/*
 * Implements ICommand by running an asynchronous action through an ISafeRunner, labelled with the
 * command name and given warning and error log levels. Execute ignores calls while an earlier run
 * and its trailing delay are still in progress. CanExecute falls back to true when no predicate is
 * given, and ChangeCanExecute lets callers raise CanExecuteChanged.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;

namespace WellaVik.UiController.Helpers
{
    public class Command : ICommand
    {
        #region Fields

        private readonly ISafeRunner _safeRunner;
        private readonly string _commandName;
        private readonly Func<object, bool> _canExecute;
        private readonly Func<object, Task> _action;
        /// <summary>
        /// Set while an execution and its cool-down are running, so a second Execute call returns
        /// at once.
        /// </summary>
        private bool _tapped;
        #endregion

        #region Constructors

        public Command(
            ISafeRunner safeRunner,
            Func<object, Task> action,
            string commandName,
            Func<object, bool> canExecute = null,
            int doubleTapPreventionInterval = 800)
        {
            _safeRunner = safeRunner ?? throw new ArgumentNullException(nameof(safeRunner));
            _action = action ?? throw new ArgumentNullException(nameof(action));
            _commandName = commandName;
            _canExecute = canExecute;
            DoubleTapPreventionInterval = doubleTapPreventionInterval;
        }

        #endregion

        #region Properties

        public int DoubleTapPreventionInterval { get; }

        #endregion

        #region Events

        public event EventHandler CanExecuteChanged;

        #endregion

        #region Public methods

        public void ChangeCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual bool CanExecute(object parameter)
        {
            // A null predicate means the command can always execute.
            return _canExecute?.Invoke(parameter) ?? true;
        }

        public async void Execute(object parameter)
        {
            if (_tapped)
            {
                return;
            }

            _tapped = true;

            await _safeRunner.RunSafelly<object>(
                _action,
                parameter,
                "Execute " + _commandName,
                LogLevel.Warning,
                LogLevel.Error,
                null,
                "Execute");

            // After the action finishes, the flag stays set for this many milliseconds, 800 by
            // default, so a tap within that window is dropped. Zero or less skips the wait.
            if (DoubleTapPreventionInterval > 0)
            {
                await Task.Delay(DoubleTapPreventionInterval);
            }

            _tapped = false;
        }

        #endregion
    }
}
