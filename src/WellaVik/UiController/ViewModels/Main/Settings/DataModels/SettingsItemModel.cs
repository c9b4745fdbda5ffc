/*
 * Describes one entry in a settings list: a caption, plus the view model type and argument to open
 * for it. Goto asks the IApp service from the IoC container to show that view model from the given
 * view, passing the stored argument and true.
 */
using System;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Interfaces;
using WellaVik.Business;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main.Settings.DataModels
{
	public class SettingsItemModel
	{
		#region Fields
		
		private string _Caption;
		private Type _ViewModelType;
		private object _Arg;
		
		#endregion
		
		#region Constructors

		public SettingsItemModel(string caption, Type viewmodelType, object arg)
		{
			_Caption = caption;
			_ViewModelType = viewmodelType;
			_Arg = arg;
		}
		
		#endregion
		
		#region Properties
		
		public string Caption
		{
			get { return _Caption; }
		}
		
		public Type ViewModelType
		{
			get { return _ViewModelType; }
		}
		
		#endregion
		
		public void Goto(IView view)
		{
			IocHelper.Get<IApp>().ShowView(ViewModelType, view, _Arg, true);
		}
	}
}
