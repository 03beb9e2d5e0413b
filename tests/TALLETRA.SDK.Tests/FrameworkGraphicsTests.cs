/*
 * Checks the GraphicsExtension helpers in two ways: by painting into an in-memory bitmap and
 * sampling pixel colors, and by saving temporary PNG files and checking the size of the image that
 * loads back. Fill draws the red rounded rectangle that the first two tests sample. The outline
 * test then draws over that same bitmap, so its assertions see both layers.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using TORSATRA.Framework;
using Xunit;

namespace TORSATRA.Tests
{
    public class FrameworkGraphicsTests
    {
        /// <summary>
        /// Paints a white 100x60 canvas and fills the rectangle that spans x 10 to 89 and y 10 to
        /// 49. The Graphics is disposed before returning, and the caller owns and disposes the
        /// bitmap.
        /// </summary>
        private static Bitmap Fill(int radius)
        {
            Bitmap bitmap = new Bitmap(100, 60);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                GraphicsExtension.FillRoundRectangle(graphics, Brushes.Red, new Rectangle(10, 10, 80, 40), radius);
            }
            return bitmap;
        }

        [Fact]
        public void RoundRectanglesAreFilledAndDrawnWithRoundCorners()
        {
            using (Bitmap bitmap = Fill(10))
            {
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 30).ToArgb());
                // (12,30) lies on the straight left side at mid-height, so it is filled. (11,11)
                // sits in the top-left corner outside the radius-10 arc, so it stays white.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(12, 30).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(11, 11).ToArgb());

                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (Pen pen = new Pen(Color.Blue, 3))
                {
                    GraphicsExtension.DrawRoundRectangle(graphics, pen, 10, 10, 80, 40, 10);
                }
                // The 3-pixel pen covers the straight top edge at y 10 and the interior keeps its
                // fill. The exact corner (10,10) stays white because the outline bends away from
                // it.
                Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(50, 10).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(50, 30).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(10, 10).ToArgb());
            }
        }

        [Fact]
        public void RadiusChoosesSquareCornersOrCapsule()
        {
            using (Bitmap square = Fill(0))
            using (Bitmap capsule = Fill(100))
            {
                Assert.Equal(Color.Red.ToArgb(), square.GetPixel(10, 10).ToArgb());
                // A radius beyond half the height gives half circles of the full height at both ends.
                Assert.Equal(Color.White.ToArgb(), capsule.GetPixel(11, 20).ToArgb());
                // Worked case for the capsule: the height of 40 gives a left half circle of radius
                // 20 centred at (30,30). (11,20) lies about 21.5 from that centre, so it is
                // outside. (11,30) lies 19 away, so it is inside.
                Assert.Equal(Color.Red.ToArgb(), capsule.GetPixel(11, 30).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), capsule.GetPixel(50, 11).ToArgb());
            }
        }

        [Fact]
        public void LoadImageFromFileScalesDownKeepingAspectButNeverUp()
        {
            string large = Path.Combine(Path.GetTempPath(), "talletra-large.png");
            string small = Path.Combine(Path.GetTempPath(), "talletra-small.png");
            using (Bitmap bitmap = new Bitmap(800, 600)) { bitmap.Save(large, ImageFormat.Png); }
            using (Bitmap bitmap = new Bitmap(40, 30)) { bitmap.Save(small, ImageFormat.Png); }
            string errorMessage;

            // Fitting 800x600 into a 400x200 box is limited by the height: 200/600 scales the
            // width to 266.67, and the assertion expects 266.
            using (Image image = GraphicsExtension.LoadImageFromFile(large, 400, 200, out errorMessage))
            {
                Assert.Equal(new Size(266, 200), image.Size);
            }
            using (Image image = GraphicsExtension.LoadImageFromFile(small, 400, 200, out errorMessage))
            {
                // An image that already fits is not enlarged, and success leaves errorMessage
                // empty rather than null.
                Assert.Equal(new Size(40, 30), image.Size);
                Assert.Equal(string.Empty, errorMessage);
            }
            File.Delete(large);
            File.Delete(small);
        }

        [Fact]
        public void LoadImageFromFileReportsAMissingFile()
        {
            string missing = Path.Combine(Path.GetTempPath(), "talletra-missing.png");
            string errorMessage;

            Assert.Null(GraphicsExtension.LoadImageFromFile(missing, 400, 200, out errorMessage));
            Assert.Contains("talletra-missing.png", errorMessage);
        }
    }
}
