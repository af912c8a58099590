/*
 * Supplies shared images, each created once as an empty bitmap of a fixed size. The sizes are 32
 * by 32 for the feature icons and LOADING, 24 by 24 for the small icons and BTN_DARK_C set, and 20
 * by 20 for the map pair. Each feature icon comes in a plain, an _ENTER and a _DISABLE variant.
 * ICON_MANAGEMENT is the one field that is not readonly.
 */
using System.Drawing;

namespace FenvoniaCommon
{
    // The images are blank placeholders; ICON_MANAGEMENT is set by the program at start.
    public static class _DEF_IMAGE
    {
        /// <summary>
        /// Null until assigned, so any use before assignment must allow for null.
        /// </summary>
        public static Icon ICON_MANAGEMENT;

        public static readonly Image ICON_ADD_USER = F_Blank(32, 32);
        public static readonly Image ICON_ADD_USER_ENTER = F_Blank(32, 32);
        public static readonly Image ICON_ADD_USER_DISABLE = F_Blank(32, 32);
        public static readonly Image ICON_DIAGNOSTIC = F_Blank(32, 32);
        public static readonly Image ICON_DIAGNOSTIC_ENTER = F_Blank(32, 32);
        public static readonly Image ICON_DIAGNOSTIC_DISABLE = F_Blank(32, 32);
        public static readonly Image ICON_CALIBRATION = F_Blank(32, 32);
        public static readonly Image ICON_CALIBRATION_ENTER = F_Blank(32, 32);
        public static readonly Image ICON_CALIBRATION_DISABLE = F_Blank(32, 32);
        public static readonly Image ICON_PAIRING = F_Blank(32, 32);
        public static readonly Image ICON_PAIRING_ENTER = F_Blank(32, 32);
        public static readonly Image ICON_PAIRING_DISABLE = F_Blank(32, 32);
        public static readonly Image ICON_FIRMWARE = F_Blank(32, 32);
        public static readonly Image ICON_FIRMWARE_ENTER = F_Blank(32, 32);
        public static readonly Image ICON_FIRMWARE_DISABLE = F_Blank(32, 32);
        public static readonly Image ICON_SETTINGS = F_Blank(24, 24);
        public static readonly Image ICON_LOGDOWN = F_Blank(24, 24);
        public static readonly Image ICON_LOGOUT = F_Blank(24, 24);

        public static readonly Image BTN_DARK_C_NORMAL = F_Blank(24, 24);
        public static readonly Image BTN_DARK_C_ENTER = F_Blank(24, 24);
        public static readonly Image BTN_DARK_C_DISABLE = F_Blank(24, 24);

        public static readonly Image GOOGLE_MAPS = F_Blank(20, 20);
        public static readonly Image GOOGLE_MAPS_DIS = F_Blank(20, 20);
        public static readonly Image LOADING = F_Blank(32, 32);

        /// <summary>
        /// Each call returns a new Bitmap in 32-bit ARGB format, so no two fields share an object
        /// even when their sizes are equal. readonly stops a field from being reassigned, but it
        /// does not stop drawing onto its bitmap.
        /// </summary>
        private static Image F_Blank(int _w, int _h)
        {
            return new Bitmap(_w, _h);
        }
    }
}
