/*
 * Parses "x, y, width, height" text into a System.Drawing.Rectangle; for example, "0, 4, 100, 20"
 * gives x 0, y 4, width 100 and height 20. Null or empty text returns the default.
 */
using System;
using Android.Util;
using Android.Graphics;
using System.Drawing;
using Android.Views;

namespace App3.Helpers
{
    public static class AttributeSetHelpers
    {
        public static Rectangle ParceRectangle(string str, Rectangle defaultValue)
        {
            if (string.IsNullOrEmpty(str))
            {
                return defaultValue;
            }

            var items = str.Split(',');
            if (items.Length != 4)
            {
                // Any count other than four comma-separated parts throws here, while a non-integer
                // part makes int.Parse throw instead.
                throw new InvalidOperationException($"Can't parce \"{str}\" as Rectangle");
            }

            var x = int.Parse(items[0].Trim());
            var y = int.Parse(items[1].Trim());
            var width = int.Parse(items[2].Trim());
            var height = int.Parse(items[3].Trim());

            return new Rectangle(x, y, width, height);
        }
    }
}
