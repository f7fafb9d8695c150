/*
 * Blends a foreground color over a background color by the foreground's alpha. AlphaBlend uses
 * integer weights and shortcuts, while WeightedBlend uses float weights; both are static and share
 * no state.
 */
using System;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace ColorBlending
{
    /// <summary>
    /// 用于图片转换透明度的类
    /// </summary>
    public class ColorBlender
    {
        public static string DefaultText = "";

        /// <summary>
        /// 将前景色按照透明度叠加在背影色上面,返回值为叠加后的色彩
        /// </summary>
        /// <param name="foreColor">叠加在上面的Color</param>
        /// <param name="backColor">背影色Color</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Drawing.Color AlphaBlend(System.Drawing.Color foreColor, System.Drawing.Color backColor)
        {
            int foreWeight, backWeight;
            if (foreColor.A == 255)
                return foreColor;
            // A fully transparent background passes the foreground through unchanged, even when it
            // is partly transparent.
            if (backColor.A == 0)
                return foreColor;
            if (foreColor.A == 0)
                return backColor;
            foreWeight = foreColor.A;
            backWeight = 255 - foreWeight;
            // Alpha adds the background alpha left showing; fore A=128 over back A=255 gives
            // 128+255*127/255=255.
            int alpha = foreColor.A + backColor.A * backWeight / 255;
            // Each term is divided by 255 on its own, so it truncates twice; R 255 over 0 at A=128
            // gives 128.
            int red = foreColor.R * foreWeight / 255 + backColor.R * backWeight / 255;
            int green = foreColor.G * foreWeight / 255 + backColor.G * backWeight / 255;
            int blue = foreColor.B * foreWeight / 255 + backColor.B * backWeight / 255;
            return System.Drawing.Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// 将前景色按照透明度叠加在背影色上面,返回值为叠加后的色彩
        /// </summary>
        /// <param name="foreColor">叠加在上面的Color</param>
        /// <param name="backColor">背影色Color</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Drawing.Color WeightedBlend(System.Drawing.Color foreColor, System.Drawing.Color backColor)
        {
            float foreWeight, backWeight;
            if (foreColor.A == 255)
                return foreColor;
            // Alpha is also weighted here; fore A=128 over back A=255 gives about
            // 128*0.502+255*0.498=191.
            foreWeight = foreColor.A / 255f;
            backWeight = 1f - foreWeight;
            float alpha = foreColor.A * foreWeight + backColor.A * backWeight;
            float red = foreColor.R * foreWeight + backColor.R * backWeight;
            float green = foreColor.G * foreWeight + backColor.G * backWeight;
            float blue = foreColor.B * foreWeight + backColor.B * backWeight;
            // Convert.ToInt32 rounds to the nearest value instead of truncating.
            return System.Drawing.Color.FromArgb(System.Convert.ToInt32(alpha), System.Convert.ToInt32(red), System.Convert.ToInt32(green), System.Convert.ToInt32(blue));
        }
    }
}
