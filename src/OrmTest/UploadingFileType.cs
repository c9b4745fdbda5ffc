/*
 * Enum of two upload kinds; Picture gets implicit value 0, so it is the default, and Signature
 * gets 1.
 */
#region


#endregion

namespace OrmTest
{
    public enum UploadingFileType
    {
        Picture,
        Signature,
    }
}
