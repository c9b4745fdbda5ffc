/*
 * Describes one GoPro camera: its name, its shutter state with a change event and a setter, and
 * its recording time in milliseconds.
 */
using System.Threading.Tasks;

namespace WellaVik.Business.Logic.GoPro
{
	public interface IGoProCamInfo
	{
		string Name { get; }
		bool IsShutterOpen { get; }
		event System.EventHandler IsShutterOpenChanged;
		bool IsShutterAvailable { get; }
		Task SetShutterOpen(bool isOpen);
		long RecordingTimeMs { get; }
	}
}
