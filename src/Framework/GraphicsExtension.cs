using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TORSATRA.Framework {

    /// <summary>
    /// Drawing helpers for rectangles with rounded corners, plus an image loader that scales to fit
    /// a box.
    /// </summary>
    public static class GraphicsExtension {

        #region FillRoundRectangle

        /// <summary>
        /// Fills the round rectangle.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="radius">The radius.</param>
        public static void FillRoundRectangle(Graphics graphics, Brush brush, Rectangle rectangle, int radius) {
            // The integer overloads only convert to float and defer to the float version, which
            // does the work.
            float x = Convert.ToSingle(rectangle.X);
            float y = Convert.ToSingle(rectangle.Y);
            float width = Convert.ToSingle(rectangle.Width);
            float height = Convert.ToSingle(rectangle.Height);
            float rad = Convert.ToSingle(radius);
            FillRoundRectangle(graphics, brush, x, y, width, height, rad);
        }

        /// <summary>
        /// Fills the round rectangle.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="radius">The radius.</param>
        public static void FillRoundRectangle(Graphics graphics, Brush brush, int x, int y, int width, int height, int radius) {
            float left = Convert.ToSingle(x);
            float top = Convert.ToSingle(y);
            float w = Convert.ToSingle(width);
            float h = Convert.ToSingle(height);
            float rad = Convert.ToSingle(radius);
            FillRoundRectangle(graphics, brush, left, top, w, h, rad);
        }

        /// <summary>
        /// Fills the round rectangle.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="radius">The radius.</param>
        public static void FillRoundRectangle(Graphics graphics, Brush brush, float x, float y, float width, float height, float radius) {
            // The path is built by GetRoundedRect, so a zero radius gives plain square corners.
            RectangleF bounds = new RectangleF(x, y, width, height);
            GraphicsPath path = GetRoundedRect(bounds, radius);
  	        graphics.FillPath(brush, path);
        }

        #endregion FillRoundRectangle

        #region DrawRoundRectangle

        /// <summary>
        /// Draws the round rectangle.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="pen">The pen.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="radius">The radius.</param>
        public static void DrawRoundRectangle(Graphics graphics, Pen pen, Rectangle rectangle, int radius) {
            float x = Convert.ToSingle(rectangle.X);
            float y = Convert.ToSingle(rectangle.Y);
            float width = Convert.ToSingle(rectangle.Width);
            float height = Convert.ToSingle(rectangle.Height);
            float rad = Convert.ToSingle(radius);
            DrawRoundRectangle(graphics, pen, x, y, width, height, rad);
        }

        /// <summary>
        /// Draws the round rectangle.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="radius">The radius.</param>
        public static void DrawRoundRectangle(Graphics graphics, Pen pen, int x, int y, int width, int height, int radius) {
            float left = Convert.ToSingle(x);
            float top = Convert.ToSingle(y);
            float w = Convert.ToSingle(width);
            float h = Convert.ToSingle(height);
            float rad = Convert.ToSingle(radius);
            DrawRoundRectangle(graphics, pen, left, top, w, h, rad);
        }

        /// <summary>
        /// Draws the round rectangle.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="radius">The radius.</param>
        public static void DrawRoundRectangle(Graphics graphics, Pen pen, float x, float y, float width, float height, float radius) {
            // Same path as the fill version, so a filled shape and its outline match exactly.
            RectangleF bounds = new RectangleF(x, y, width, height);
            GraphicsPath path = GetRoundedRect(bounds, radius);
            graphics.DrawPath(pen, path);
        }

        #endregion DrawRoundRectangle

        #region Utils

        /// <summary>
        /// Gets the rounded rect.
        /// </summary>
        /// <param name="baseRect">The base rect.</param>
        /// <param name="radius">The radius.</param>
        /// <returns></returns>
        private static GraphicsPath GetRoundedRect(RectangleF baseRect, float radius) {
            // Builds the outline for a given corner radius; the radius decides which of three
            // shapes is used.
            GraphicsPath path;
            // A zero or negative radius yields a plain rectangle.
            if (radius <= 0.0F) {
                path = new GraphicsPath();
                path.AddRectangle(baseRect);
                path.CloseFigure();
                return path;
            }

            // Once the radius reaches half the shorter side the corners would overlap, so a
            // capsule is used. For a 100x40 rectangle, any radius of 20 or more gives the capsule.
            if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0) {
                return GetCapsule(baseRect);
            }
            // create the arc for the rectangle sides and declare
            // a graphics path object for the drawing
            float diameter = radius * 2.0F;
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(baseRect.Location, sizeF);
            path = new GraphicsPath();

            // top left arc  
            path.AddArc(arc, 180, 90);

            // top right arc  
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);

            // bottom right arc
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // bottom left arc 
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);

            // Closing the figure adds the left edge between the last arc and the first.
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Gets the capsule.
        /// </summary>
        /// <param name="baseRect">The base rect.</param>
        /// <returns></returns>
        private static GraphicsPath GetCapsule(RectangleF baseRect) {
            // Ends are half circles whose diameter is the shorter side; a square becomes a circle,
            // and an empty or negative size gives an empty path.
            GraphicsPath path = new GraphicsPath();
            try {
                float diameter;
                RectangleF arc;

                if (baseRect.Width > 0 && baseRect.Height > 0) {
                    if (baseRect.Width > baseRect.Height) {
                        // Horizontal Oriented Capsule
                        diameter = baseRect.Height;
                        SizeF sizeF = new SizeF(diameter, diameter);
                        arc = new RectangleF(baseRect.Location, sizeF);

                        // Left Arc
                        path.AddArc(arc, 90, 180);

                        // Right Arc
                        arc.X = baseRect.Right - diameter;
                        path.AddArc(arc, 270, 180);
                    } else if (baseRect.Width < baseRect.Height) {
                        // Vertical Oriented Capsule
                        diameter = baseRect.Width;
                        SizeF sizeF = new SizeF(diameter, diameter);
                        arc = new RectangleF(baseRect.Location, sizeF);

                        // Top Arc
                        path.AddArc(arc, 180, 180);

                        // Bottom Arc
                        arc.Y = baseRect.Bottom - diameter;
                        path.AddArc(arc, 0, 180);
                    } else {
                        // Circle
                        path.AddEllipse(baseRect);
                    }
                }
            } catch (Exception ex) {
                // On any drawing error the whole bounds are filled with an ellipse so the caller
                // still gets a usable shape.
                EventManager.LogException(ex);
                path.AddEllipse(baseRect);
            } finally {
                // Runs on every path, including the empty one, so the figure is always closed.
                path.CloseFigure();
            }
            return path;
        }

        #endregion Utils

        #region Image Loading

        /// <summary>
        /// Loads the image from file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="maxWidth">The max width.</param>
        /// <param name="maxHeight">The max height.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns></returns>
        public static Image LoadImageFromFile(string filename, int maxWidth, int maxHeight, out string errorMessage) {
            // Returns null with the exception message on failure; on success the image fits within
            // maxWidth by maxHeight and keeps its aspect ratio.
            Image image = null;
            errorMessage = string.Empty;
            try {
                // load it
                image = Image.FromFile(filename);

                // rotate and flip
                image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                image.RotateFlip(RotateFlipType.Rotate180FlipNone);

                // resize
                int width = maxWidth;
                // Images are never enlarged: the width is capped at both maxWidth and the source
                // width.
                if (image.Width < width) {
                    width = image.Width;
                }
                // Height follows the aspect ratio in integer math; if it exceeds the limit, width
                // is worked out again from maxHeight. For example, 800x600 into 400x200 gives
                // 400x300 first, then 266x200.
                int height = width * image.Height / image.Width;
                if (height > maxHeight) {
                    height = maxHeight;
                    width = height * image.Width / image.Height;
                }
                Image newImage = image.GetThumbnailImage(width, height, null, IntPtr.Zero);
                // The source is disposed once the thumbnail exists; this also releases the lock
                // Image.FromFile keeps on the file.
                image.Dispose();
                image = newImage;
            } catch (Exception err) {
                EventManager.LogException(err);
                errorMessage = err.Message;
            }
            return image;
        }

        #endregion Image Loading

    }
}
