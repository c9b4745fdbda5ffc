/*
 * Wraps one parameter and a pair of delegates into a command object, so a caller can hand do and
 * undo work to HistoryTransactionManager.Do without writing a command class.
 */
namespace WellaVik.Common
{
	public static class HistoryTransactionManagerHelper
	{
		/// <summary>Runs add with the parameter now and records unDo with the same parameter.</summary>
		public static void Do<T>(HistoryTransactionManager manager, T parameter, Action<T> add, Action<T> unDo)
		{
			manager.Do(new RevertableAction<T>(parameter, add, unDo));
		}

		/// <summary>
		/// Keeps the parameter, so Do and Undo each pass that same value to their delegate.
		/// </summary>
		private class RevertableAction<T> : IRevertableCommand
		{
			private readonly T _Parameter;
			private readonly Action<T> _Do;
			private readonly Action<T> _Undo;

			public RevertableAction(T parameter, Action<T> doAction, Action<T> undoAction)
			{
				_Parameter = parameter;
				_Do = doAction;
				_Undo = undoAction;
			}

			public void Do()
			{
				_Do(_Parameter);
			}

			public void Undo()
			{
				_Undo(_Parameter);
			}
		}
	}
}
