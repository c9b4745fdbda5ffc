using SQLite;

namespace OrmTest;

/// <summary>
/// Type of type...
/// </summary>
[StoreAsText]
public enum InspectionTypeKind
{
	/// <summary>
	/// None is zero and is the default for any type not marked otherwise.
	/// </summary>
	None,
	FakeAudioType,
	FakeCustomType
}
