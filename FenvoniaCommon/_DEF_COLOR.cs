/*
 * Shared colours for the forms, built once on first use of the class. The three-argument
 * Color.FromArgb sets alpha to 255, so all of them are opaque.
 */
using System.Drawing;

namespace FenvoniaCommon
{
    public static class _DEF_COLOR
    {
        public static readonly Color MAIN_FORM_BACKGROUND = Color.FromArgb(0x0F, 0x1C, 0x2E);
        public static readonly Color MAIN_FORM_BORDER = Color.FromArgb(0x16, 0x26, 0x3D);
        public static readonly Color FORM_INNER_LINE = Color.FromArgb(0x1F, 0x30, 0x4F);
        public static readonly Color TEXT_WHITE = Color.FromArgb(0xF5, 0xF7, 0xFA);
        public static readonly Color TEXT_SKY = Color.FromArgb(0x5B, 0xC0, 0xEB);
        /// <summary>
        /// Color.White is a named colour, unlike the FromArgb values above.
        /// </summary>
        public static readonly Color TEXT_BACK_WHITE = Color.White;
    }
}
