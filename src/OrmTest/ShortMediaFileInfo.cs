/*
 * Extends MediaFile with a position index and an overlay flag.
 */
using System;
using SQLite;

using WellaVik.Common.Utilities;

namespace OrmTest
{
    public class ShortMediaFileInfo : MediaFile
    {
        public int Index { get; set; }
        public bool HasOverlays { get; set; }
    }
}
