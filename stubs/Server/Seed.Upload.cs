// Stand-in for the app's back-ends: the seed of the upload area (the chunk size of the shop's settings).
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.Stubs.Server;

public partial class Seed
{
	/// <summary>Sent with every authentication answer; FileChunkSize is the chunk size the app uploads files in.</summary>
	public GlobalSettings GlobalSettings { get; set; }
}
