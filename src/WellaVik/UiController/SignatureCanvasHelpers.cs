/*
 * Computes and adjusts crop rectangles for a signature canvas. GetCropArea finds the box around
 * the image rectangle and every stroke point, padded by 5 and clamped to the canvas. CorrectAspect
 * widens or heightens a rectangle around its centre to hit a target ratio, CorrectSizes rounds to
 * whole even sizes, and ScaleRect scales only the size.
 */
using System;
using System.Collections.Generic;
using WellaVik.Common.Drawings;
using System.Linq;

namespace WellaVik.UiController
{
    public static class SignatureCanvasHelpers
    {
        public static RectangleF GetCropArea(float canvasWidth, float canvasHeight, RectangleF imageRect, IEnumerable<IPolyLine> lines)
        {
            float left, right, top, bottom;
            if (imageRect.Equals(RectangleF.Empty))
            {
                if (lines == null || !lines.Any())
                    return RectangleF.Empty;
                // Extremes start inverted, so the first padded point sets all four bounds.
                left = canvasWidth;
                right = 0;
                top = canvasHeight;
                bottom = 0;
            }
            else
            {
                left = imageRect.Left;
                right = imageRect.Right;
                top = imageRect.Top;
                bottom = imageRect.Bottom;
            }

            if (lines != null && lines.Any())
            {
                // For example, on a 100x50 canvas with no image and points (10,10) and (40,20),
                // this gives left 5, top 5, right 45 and bottom 25, a crop of (5,5,40,20).
                foreach (var point in lines.SelectMany(x => x.Points))
                {
                    var startX = point.X - 5;
                    var startY = point.Y - 5;
                    var endX = point.X + 5;
                    var endY = point.Y + 5;
                    if (startX < left)
                        left = startX;
                    if (startY < top)
                        top = startY;
                    if (endX > right)
                        right = endX;
                    if (endY > bottom)
                        bottom = endY;
                }
            }

            // Clamping keeps the right and bottom edges at most canvas size minus one.
            if (left < 0)
                left = 0;
            if (right >= canvasWidth)
                right = canvasWidth - 1;
            if (top < 0)
                top = 0;
            if (bottom >= canvasHeight)
                bottom = canvasHeight - 1;
            var width = right - left;
            var height = bottom - top;
            // Sizes are truncated before the test, so a width of 0.7 also yields Empty.
            if ((int) width == 0 || (int) height == 0)
                return RectangleF.Empty;
            return new RectangleF(left, top, width, height);
        }

        public static RectangleF CorrectAspect(RectangleF rect, double targetAspect, double tolerance = 0.002d)
        {
            var originalAspect = (double) rect.Width/rect.Height;
            // Differences below the tolerance leave the rectangle unchanged.
            if (Math.Abs(originalAspect - targetAspect) >= tolerance)
            {
                if (originalAspect > targetAspect)
                {
                    // For example, a 200x50 rectangle with target 2 has ratio 4, so the height
                    // becomes 100 and the top moves up by 25, which keeps the centre.
                    var newHeight = (double) rect.Width/targetAspect;
                    var diff = (newHeight - rect.Height)/2;
                    rect = new RectangleF(rect.Left, (float) (rect.Top - diff), rect.Width, (float) newHeight);
                }
                else if (originalAspect < targetAspect)
                {
                    var newWidth = rect.Height*targetAspect;
                    var diff = (newWidth - rect.Width)/2;
                    rect = new RectangleF((float) (rect.Left - diff), rect.Top, (float) newWidth, rect.Height);
                }
            }
            return rect;
        }

        public static RectangleF CorrectSizes(RectangleF rect)
        {
            // Sizes are made even; for example, a width of 101.4 rounds to 101 and becomes 102.
            var left = (int) Math.Round(rect.Left);
            var top = (int) Math.Round(rect.Top);
            var width = (int) Math.Round(rect.Width);
            var height = (int) Math.Round(rect.Height);
            if (width%2 == 1)
                width += 1;
            if (height%2 == 1)
                height += 1;
            return new RectangleF(left, top, width, height);
        }

        public static RectangleF ScaleRect(RectangleF rect, float scale)
        {
            // Width and height are truncated before scaling, and Left and Top are not scaled.
            var width = (int) rect.Width;
            var height = (int) rect.Height;
            return new RectangleF(rect.Left, rect.Top, width*scale, height*scale);
        }
    }
}
