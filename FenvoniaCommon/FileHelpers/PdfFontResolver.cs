using System;
using System.Collections.Generic;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Fonts;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace FenvoniaCommon.FileHelpers
{
	// PdfSharpCore's resolver, but a missing Arial / Malgun Gothic (Linux) is taken from an installed stand-in.
	public class PdfFontResolver : FontResolver
	{
		private static readonly Dictionary<string, string> s_alias = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "Arial", "Liberation Sans" },
			{ "Malgun Gothic", "NanumGothic" }
		};

		public PdfFontResolver()
		{
			NullIfFontNotFound = true;
		}

		public override FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			string alias;
			return base.ResolveTypeface(familyName, isBold, isItalic)
				?? (s_alias.TryGetValue(familyName, out alias) ? base.ResolveTypeface(alias, isBold, isItalic) : null)
				?? base.ResolveTypeface("DejaVu Sans", isBold, isItalic);
		}

		// Called before the first PDF is built: sets this resolver and the image source MigraDocCore reads images with.
		public static void F_Register()
		{
			lock (s_alias)
			{
				if (!(GlobalFontSettings.FontResolver is PdfFontResolver))
				{
					GlobalFontSettings.FontResolver = new PdfFontResolver();
				}
				if (ImageSource.ImageSourceImpl == null)
				{
					ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
				}
			}
		}
	}
}
