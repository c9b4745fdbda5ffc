/*
 * Holds build switches and a JPEG quality value. All but IDLE_TIMER_DISABLED are const, so their
 * values are compiled into every place that reads them; only that one field can change at run
 * time.
 */
namespace WellaVik.Common.Constants
{
    public static class Features
    {
        public static bool IDLE_TIMER_DISABLED = false;
        public const bool COMMING_SOON = true;
        public const bool SHARED_INSPECTIONS = true;
        public const bool MOVE_TO_NEXT_SYSTEM = true;
        public const bool FAKE_VINQUERY_RESULT = false;
        public const bool STORE_CRASH_FLAG = false;
        public const bool USE_OUTER_BASE = false;
        public const bool JPEG = true;
        public const int JPEG_QUALITY = 100;
    }
}
