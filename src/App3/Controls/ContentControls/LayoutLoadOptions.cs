/*
 * Lists four named options for when a layout is loaded.
 */
namespace App3.Controls.ContentControls
{
	public enum LayoutLoadOptions
	{
		InConstructor,
		OnLayout,
		Custom,
		All
	}
}
