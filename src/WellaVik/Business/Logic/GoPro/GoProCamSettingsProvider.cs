/*
 * Keeps the remembered GoPro camera names, loading them lazily from a semicolon-separated user
 * setting and writing them back on every assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WellaVik.Common.Helpers;
using OrmTest;

namespace WellaVik.Business.Logic.GoPro
{
	public class GoProCamSettingsProvider : IGoProCamSettingsProvider
	{
		IReadOnlyList<string> _SavedCamNames;

		public GoProCamSettingsProvider()
		{
		}

		public IReadOnlyList<string> SavedCamNames
		{
			get
			{
				// The setting is read once and cached, so "Cam1;Cam2" gives two names, while a
				// null or empty setting gives an empty list.
				if (_SavedCamNames == null)
					_SavedCamNames = string.IsNullOrEmpty(UserSettingsLogic.Instance.SavedGoProCamNamesCsv) ?
						new List<string>() : UserSettingsLogic.Instance.SavedGoProCamNamesCsv.Split(';').ToList();

				return _SavedCamNames;
			}

			set
			{
				// Null is stored as an empty list, and the setting is saved at once.
				_SavedCamNames = value ?? new List<string>();
				UserSettingsLogic.Instance.SavedGoProCamNamesCsv = StringHelper.ToCsv(_SavedCamNames, ";");
				UserSettingsLogic.Save();
			}
		}
	}
}
