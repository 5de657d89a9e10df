/*
 * Chooses camera capture sizes using each size's height-to-width ratio. The picture method matches
 * a screen's ratio and prefers heights near 2048. The preview method takes a picture's dimensions
 * as its target and looks for a similarly shaped size at least 800 tall.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace Bratera.Helpers
{
	[System.Diagnostics.DebuggerDisplay("{Width}x{Height} : {Ratio}")]
	public class BrateraCameraSize
	{
		public int Width { get; set; }

		public int Height { get; set; }

		/// <summary>
		/// Rounded to one decimal, so 1920x1080 gives 1080/1920 = 0.5625, which becomes 0.6.
		/// </summary>
		public double Ratio { get { return Math.Round((double)Height / (double)Width, 1); } }

		public BrateraCameraSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public override string ToString()
		{
			return "WxH: " + Width + "x" + Height + ", Ratio: " + Ratio;
		}

		public static BrateraCameraSize GetOptimalPictureSize(List<BrateraCameraSize> sizes, int screenWidth, int screenHeight)
		{
			double preferedRatio = Math.Round((double)screenHeight / (double)screenWidth, 1);
			// A 1080x1920 screen gives 1.8. Sizes taller than 1000 with a ratio at or below
			// that are kept, nearest ratio first; if none exist, all sizes are used.
			IEnumerable<BrateraCameraSize> query = sizes.Where(size => (size.Height > 1000 && size.Ratio <= preferedRatio)).OrderBy(size => Math.Abs(preferedRatio - size.Ratio));
			List<BrateraCameraSize> sz = query.ToList();
			if (sz.Count == 0)
				sz = sizes.OrderBy(size => Math.Abs(preferedRatio - size.Ratio)).ToList();

			BrateraCameraSize result = null;
			// The first entry is the starting pick even if it is taller than 2048. An empty input
			// list throws here.
			int minDiff = Math.Abs(2048 - sz[0].Height);
			double minRatioDiff = Math.Abs(preferedRatio - sz[0].Ratio);
			int minIndex = 0;
			for (int i = 1; i < sz.Count; i++)
			{
				// A later size replaces the pick only if it is at most 2048 tall and neither its
				// height gap nor its ratio gap is larger. Ties go to the later size.
				if (2048 >= sz[i].Height && Math.Abs(2048 - sz[i].Height) <= minDiff && Math.Abs(preferedRatio - sz[i].Ratio) <= minRatioDiff)
				{
					minDiff = Math.Abs(2048 - sz[i].Height);
					minRatioDiff = Math.Abs(preferedRatio - sz[i].Ratio);
					minIndex = i;
				}
			}
			result = sz[minIndex];
			return result;
		}

        public static BrateraCameraSize GetOptimalPreviewSize(List<BrateraCameraSize> sizes, int pictureWidth, int pictureHeight)
        {
            var sz = sizes.OrderBy(s => s.Height).ToList();

            BrateraCameraSize result = null;
            var tolerance = 0.1;
            var targetRatio = (double)pictureHeight / pictureWidth;
            const double minHeight = 800;
            double ratio;

            // Heights ascend and the ratio here is unrounded, so the last match within 0.1 is the
            // tallest one.
            foreach (var s in sz.Where(s => s.Height >= minHeight))
            {
                ratio = (double)s.Height / s.Width;
                if (Math.Abs(ratio - targetRatio) <= tolerance)
                {
                    result = s;
                }
            }
            if (result == null)
                result = sz.Where(s => s.Height >= minHeight).OrderBy(s => Math.Abs(((double)s.Height / s.Width) - targetRatio)).FirstOrDefault();

            // If no size reaches 800 in height, the shortest size is returned.
            var optimalSize = result ?? sz.First();
            return optimalSize;
        }
    }
}
