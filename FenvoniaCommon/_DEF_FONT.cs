/*
 * Shared Font objects, all in one family. They are created once when the class is first used and
 * are never disposed here, so every control reuses the same instance.
 */
using System.Drawing;

namespace FenvoniaCommon
{
    // Fonts named by point size, weight (_B_ = bold) and use.
    public static class _DEF_FONT
    {
        private const string FAMILY = "Arial";
        /// <summary>
        /// Sizes are in points, the default unit of this Font constructor.
        /// </summary>
        public static readonly Font S08_SMALL = new Font(FAMILY, 8f);
        public static readonly Font S08_B_SMALL = new Font(FAMILY, 8f, FontStyle.Bold);
        public static readonly Font S09_BASE = new Font(FAMILY, 9f);
        public static readonly Font S09_B_BASE = new Font(FAMILY, 9f, FontStyle.Bold);
        public static readonly Font S11_B_BTN_SKY_SMALL = new Font(FAMILY, 11f, FontStyle.Bold);
        /// <summary>
        /// Same face, size and style as S11_B_BTN_SKY_SMALL but a separate object. Disposing either
        /// one leaves the other usable.
        /// </summary>
        public static readonly Font S11_B_GRIDVIEW_HEAD = new Font(FAMILY, 11f, FontStyle.Bold);
        public static readonly Font S12_GRIDVIEW_BODY = new Font(FAMILY, 12f);
        public static readonly Font S16_B_PROGRESS_LABEL = new Font(FAMILY, 16f, FontStyle.Bold);
        public static readonly Font S18_B_INPUT_TEXT_LOGIN = new Font(FAMILY, 18f, FontStyle.Bold);
    }
}
