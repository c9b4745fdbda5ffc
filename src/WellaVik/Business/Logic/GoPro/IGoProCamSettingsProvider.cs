/*
 * Stores and returns the camera names remembered for automatic connection.
 */
using System.Collections.Generic;

namespace WellaVik.Business.Logic.GoPro
{
	public interface IGoProCamSettingsProvider
	{
		IReadOnlyList<string> SavedCamNames { get; set; }
	}
}
