namespace WellaVik.Common
{
	/// <summary>
	/// Undo history: each applied command is recorded, and the commands applied between
	/// BeginTransaction and CommitTransaction form one step; outside a transaction each command is
	/// a step of its own.
	/// </summary>
	public class HistoryTransactionManager
	{
		private readonly Stack<List<IRevertableCommand>> _Steps = new Stack<List<IRevertableCommand>>();
		private List<IRevertableCommand> _Transaction;

		public bool IsTransactionStarted => _Transaction != null;

		/// <summary>Commits a started transaction first, so the new one is a separate step.</summary>
		public void BeginTransaction()
		{
			CommitTransaction();
			_Transaction = new List<IRevertableCommand>();
		}

		public void CommitTransaction()
		{
			if (_Transaction != null && _Transaction.Count > 0)
				_Steps.Push(_Transaction);
			_Transaction = null;
		}

		public void ClearCommandStack()
		{
			_Steps.Clear();
			_Transaction?.Clear();
		}

		/// <summary>Applies the command and records it.</summary>
		public void Do(IRevertableCommand command)
		{
			command.Do();
			if (_Transaction != null)
				_Transaction.Add(command);
			else
				_Steps.Push(new List<IRevertableCommand> { command });
		}

		/// <summary>
		/// Reverts the last step, its commands in reverse order; a started transaction is committed
		/// first, so an undo during a gesture reverts the gesture so far. False when nothing is left.
		/// </summary>
		public bool Undo()
		{
			CommitTransaction();
			if (_Steps.Count == 0)
				return false;
			List<IRevertableCommand> step = _Steps.Pop();
			for (int i = step.Count - 1; i >= 0; i--)
				step[i].Undo();
			return true;
		}
	}
}
