using System.Drawing;
using System.Windows.Forms;
using Nice.Com.UI;
using Xunit;

namespace NiceComUI.Tests
{
    public class CustomSplitContainerTests
    {
        private static Color SplitterPixel(SplitContainer c)
        {
            c.Size = new Size(200, 100);
            using (var bmp = new Bitmap(200, 100))
            {
                c.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 100));
                return bmp.GetPixel(c.SplitterDistance + c.SplitterWidth / 2, 50);
            }
        }

        [Fact]
        public void PaintsWholeSurfaceWhite_AndTakesNoFocus()
        {
            using (var plain = new SplitContainer())
            using (var custom = new CustomSplitContainer())
            {
                Assert.NotEqual(Color.White.ToArgb(), SplitterPixel(plain).ToArgb());
                Assert.Equal(Color.White.ToArgb(), SplitterPixel(custom).ToArgb());
                Assert.False(custom.CanSelect);
            }
        }
    }
}
