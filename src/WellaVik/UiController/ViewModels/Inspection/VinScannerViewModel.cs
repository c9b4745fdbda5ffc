/*
 * Holds the VIN a scanner screen reports and hands it back as a VinScanningResult through Result,
 * which each ApplyVin call replaces.
 */
using WellaVik.Business.Logic;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Inspection
{
	public class VinScannerViewModel : ViewModelBase
	{
		public VinScannerViewModel() : base(null, null)
		{
		}

		public string ScannedVin { get; private set; }

		public void ApplyVin(string vin)
		{
			ScannedVin = vin;
			
			Result = new VinScanningResult() { Vin = ScannedVin };
		}
	}
}
