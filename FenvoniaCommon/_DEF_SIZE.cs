/*
 * Fixed pixel sizes shared by the program's forms, text boxes and zoom box, kept read-only so no
 * caller can replace them.
 */
using System.Drawing;

namespace FenvoniaCommon
{
    public static class _DEF_SIZE
    {
        public static readonly Size FORM_SIZE_HD = new Size(1280, 720);
        /// <summary>
        /// These text boxes all share a 38-pixel height and differ only in width.
        /// </summary>
        public static readonly Size SIZE_TEXT_WHITE_FIRMWARE = new Size(500, 38);
        public static readonly Size SIZE_TEXT_WHITE_BIN_PATH = new Size(700, 38);
        public static readonly Size SIZE_TEXT_WHITE_C_ALTITUDE = new Size(500, 38);
        public static readonly Size SIZE_ZOOM_BOX = new Size(320, 240);
    }
}
