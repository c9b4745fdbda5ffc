namespace App3.Interfaces
{
	using System;

	/// <summary>
	/// Raised when the drawable state of the implementing view changes.
	/// </summary>
	public interface IDrawableStateNotifier
	{
		event EventHandler DrawableStateChanged;
	}
}
