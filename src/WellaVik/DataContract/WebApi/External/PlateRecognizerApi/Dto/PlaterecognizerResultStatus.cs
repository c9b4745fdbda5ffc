namespace WellaVik.DataContract.WebApi.External.PlateRecognizerApi.Dto
{
    /// <summary>
    /// The default value means the recognition ran.
    /// </summary>
    public enum PlaterecognizerResultStatus
    {
        Success = 0
    }
}
