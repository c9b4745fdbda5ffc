namespace WellaVik.Business.DataAccess.Entities.Enums;

/// <summary>
/// Members carry no explicit values, so inserting or reordering one changes the stored or passed
/// numbers.
/// </summary>
public enum FlashMode {
	/// <summary>Indicates the flash should be used automatically.</summary>
	Auto,

	/// <summary>Indicates the flash should be turned off.</summary>
	Off,

	/// <summary>Indicates the flash should be turned on.</summary>
	On,

	/// <summary>Indicates that the flash should always be on.</summary>
	Torch,

	/// <summary>Indicates the device should remove pupils caused by flash photography.</summary>
	RedEye,
}
