using System;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Drawing.Drawing2D;
using GdiplusNative = GdiPlus;
using BrushBase = Brush2;
using SolidBrushHandle = SolidFillBrush;
using FloatBounds = Bounds;
using IntBounds = IntRect;
using GdiplusImage = NativeImage;
using GraphicsPath = VectorPath;
using Region = ClipRegion;
using InkPalette = ItemCollection;
using InkMode = EvreRex.MessageBox.GradientFillDirection;
using NativeImageAttributes = ImageAttributeSet;
using DeviceContext = PointerHandle;
using WindowHandle = NativePointer;
using HardwareDevice = HandleWrapper;
using PenHandle = NullableHandle;
using PathHandle = LineCapHandle;
using GraphicsState2 = System.UInt32;
using FillMode = System.Drawing.Drawing2D.FillMode;
using FlushIntention = System.Drawing.Drawing2D.FlushIntention;
using RectangleSides = RoundedInkPainter.RoundedCorners;

/// <summary>
/// Provides access to Windows GDI+ graphics functionality.
/// </summary>
internal sealed class NativeGraphics : IDisposable
{
      #region " Declarations"

      protected GdiplusStatus LastStatus;
      // handle to the Gdiplus::Graphics native object
      internal GraphicsHandle Handle;
      private ResourceManager resources;

      #endregion

      #region " Constructors"

      protected NativeGraphics(GraphicsHandle handle)
      {
            // This constructor records Ok. The public constructors store the creation result
            // directly rather than through SetStatus, so a successful creation also writes Ok.
            this.LastStatus = GdiplusStatus.Ok;
            this.SetHandle(handle);

            // The resource base name comes from ResourceStrings. The manager is read only when
            // GetGradientExtents rejects a palette.
            this.resources = new ResourceManager(Messages.GetString(445986736),
                                                Assembly.GetExecutingAssembly());
      }

      /// <summary>
      /// Gets a new instance of a graphics object from a device context handle.
      /// </summary>
      /// <param name="hdc">A device context handle.</param>
      public NativeGraphics(DeviceContext hdc)
      {
            GraphicsHandle graphics;

            // The handle is stored whatever the result. A failed creation shows only in
            // LastStatus, not as an exception.
            this.LastStatus = GdiplusNative.GdipCreateFromHDC(hdc, out graphics);

            this.SetHandle(graphics);

            this.resources = new ResourceManager(Messages.GetString(445986736),
                                                Assembly.GetExecutingAssembly());
      }

      /// <summary>
      /// Gets a new instance of a graphics object from an existing image.
      /// </summary>
      /// <param name="image">Refer to the image object that will be drawn on.</param>
      public NativeGraphics(GdiplusImage image)
      {
            GraphicsHandle graphics = default(GraphicsHandle);
            // With a null image no native call is made: Handle stays default and LastStatus keeps
            // its initial value.
            if (image != null)
                  this.LastStatus = GdiplusNative.GdipGetImageGraphicsContext(image.nativeImage, out graphics);

            this.SetHandle(graphics);

            this.resources = new ResourceManager(Messages.GetString(445986736),
                                                Assembly.GetExecutingAssembly());
      }

      // Create a Graphics object from a device context, and a device
      // handle. The device handle is used to retrieve a handle to the
      // current clipping region for the device context, if any.
      public NativeGraphics(DeviceContext hdc, HardwareDevice hdevice)
      {
            GraphicsHandle graphics;

            // The device handle is passed to the native call as a raw IntPtr.
            this.LastStatus = GdiplusNative.GdipCreateFromHDC2(hdc, (IntPtr)hdevice, out graphics);

            this.SetHandle(graphics);

            this.resources = new ResourceManager(Messages.GetString(445986736),
                                                Assembly.GetExecutingAssembly());
      }

      // Create a Graphics object from a window handle, optionally using
      // ICM color adjustment.
      public NativeGraphics(WindowHandle hwnd, bool icm)
      {
            GraphicsHandle graphics;

            // icm selects the colour-managed variant of creating graphics from a window.
            if (icm)
                  this.LastStatus = GdiplusNative.GdipCreateFromHWNDICM(hwnd, out graphics);
            else
                  this.LastStatus = GdiplusNative.GdipCreateFromHWND(hwnd, out graphics);

            this.SetHandle(graphics);

            this.resources = new ResourceManager(Messages.GetString(445986736),
                                                Assembly.GetExecutingAssembly());
      }

      #endregion

      #region " Methods"

      /// <summary>
      /// Clear this Graphics object to a specified color.
      /// </summary>
      /// <param name="color">Color to fill the Graphics object.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus Clear(System.Drawing.Color color)
      {
            // ToArgb packs alpha, red, green and blue into the single 32-bit value the native call
            // takes.
            return SetStatus(GdiplusNative.Clear(Handle, color.ToArgb()));
      }

      /// <summary>
      /// Calling Dispose again does nothing more, because ReleaseHandle resets Handle after
      /// deleting the native object.
      /// </summary>
      public void Dispose()
      {
            ReleaseHandle(true);
            GC.SuppressFinalize(this);
      }

      protected void ReleaseHandle(bool disposing)
      {
            // The zero check and the reset below together make release idempotent and keep the
            // native object from being deleted twice.
            if ((IntPtr)Handle != IntPtr.Zero)
            {
                  GdiplusNative.GdipDeleteGraphics(Handle);
                  Handle = default(GraphicsHandle);
            }
      }

      /// <summary>
      /// Draws an arc that represents a portion of an ellipse specified by a bounding rectangle.
      /// </summary>
      /// <param name="pen">Pen object that determines the color, width, and style of the arc.</param>
      /// <param name="rect">Rectangle object that represents the bounds an ellipse.</param>
      /// <param name="startAngle">Starting angle of the arc, specified in degrees, measured clockwise from the x-axis.</param>
      /// <param name="sweepAngle">Angle of the arc, specified in degrees, measured clockwise from the startAngle parameter.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawArc(NativePen pen, IntBounds rect,
                                    float startAngle, float sweepAngle)
      {
            // Integer bounds go to the integer overload, so the integer native entry point is
            // used.
            return DrawArc(pen,
                           rect.X, rect.Y,
                           rect.Width, rect.Height,
                           startAngle, sweepAngle);
      }

      /// <summary>
      /// Draws an arc that represents a portion of an ellipse specified by a bounding rectangle.
      /// </summary>
      /// <param name="pen">Pen object that determines the color, width, and style of the arc.</param>
      /// <param name="rect">RectangleF object that represents the bounds an ellipse.</param>
      /// <param name="startAngle">Starting angle of the arc, specified in degrees, measured clockwise from the x-axis.</param>
      /// <param name="sweepAngle">Angle of the arc, specified in degrees, measured clockwise from the startAngle parameter.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawArc(NativePen pen, FloatBounds rect,
                                    float startAngle, float sweepAngle)
      {
            return DrawArc(pen,
                           rect.X, rect.Y,
                           rect.Width, rect.Height,
                           startAngle, sweepAngle);
      }

      /// <summary>
      /// Draws an arc that represents a portion of an ellipse specified by a pair of coordinates,
      /// a width, and a height.
      /// </summary>
      /// <param name="pen">Pen object that determines the color, width, and style of the arc.</param>
      /// <param name="x">The x-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
      /// <param name="y">The y-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
      /// <param name="width">Width of the rectangle that defines the ellipse.</param>
      /// <param name="height">Height of the rectangle that defines the ellipse.</param>
      /// <param name="startAngle">Starting angle of the arc, specified in degrees, measured clockwise from the x-axis.</param>
      /// <param name="sweepAngle">Angle of the arc, specified in degrees, measured clockwise from the startAngle parameter.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawArc(NativePen pen,
                            int x, int y,
                            int width, int height,
                            float startAngle, float sweepAngle)
      {
            // A null pen throws NullReferenceException here, before any native call is made.
            return SetStatus(GdiplusNative.GdipDrawArcI(Handle,
                                           pen.penHandle,
                                           x, y, width, height,
                                           startAngle, sweepAngle));
      }

      /// <summary>
      /// Draws an arc that represents a portion of an ellipse specified by a pair of coordinates,
      /// a width, and a height.
      /// </summary>
      /// <param name="pen">Pen object that determines the color, width, and style of the arc.</param>
      /// <param name="x">The x-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
      /// <param name="y">The y-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
      /// <param name="width">Width of the rectangle that defines the ellipse.</param>
      /// <param name="height">Height of the rectangle that defines the ellipse.</param>
      /// <param name="startAngle">Starting angle of the arc, specified in degrees, measured clockwise from the x-axis.</param>
      /// <param name="sweepAngle">Angle of the arc, specified in degrees, measured clockwise from the startAngle parameter.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawArc(NativePen pen,
                            float x, float y,
                            float width, float height,
                            float startAngle, float sweepAngle)
      {
            return SetStatus(GdiplusNative.GdipDrawArc(Handle,
                                          pen.penHandle,
                                          x, y, width, height,
                                          startAngle, sweepAngle));
      }

      /// <summary>
      /// Draws a cubic Bezier curve defined by four points.
      /// </summary>
      /// <param name="pen">
      /// Structure that determines the color, width, and height of the curve.
      /// </param>
      /// <param name="pt1">Structure that represents the starting point of the curve.</param>
      /// <param name="pt2">Structure that represents the first control point for the curve.</param>
      /// <param name="pt3">Structure that represents the second control point for the curve.</param>
      /// <param name="pt4">Structure that represents the ending point of the curve.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawBezier(NativePen pen,
                                         Point pt1,
                                         Point pt2,
                                         Point pt3,
                                         Point pt4)
      {
            return DrawBezier(pen,
                              pt1.X, pt1.Y,
                              pt2.X, pt2.Y,
                              pt3.X, pt3.Y,
                              pt4.X, pt4.Y);
      }

      public GdiplusStatus DrawBezier(NativePen pen,
                                         FloatPoint pt1,
                                         FloatPoint pt2,
                                         FloatPoint pt3,
                                         FloatPoint pt4)
      {
            return DrawBezier(pen,
                              pt1.X, pt1.Y,
                              pt2.X, pt2.Y,
                              pt3.X, pt3.Y,
                              pt4.X, pt4.Y);
      }

      public GdiplusStatus DrawBezier(NativePen pen,
                                         int x1, int y1,
                                         int x2, int y2,
                                         int x3, int y3,
                                         int x4, int y4)
      {
            return SetStatus(GdiplusNative.GdipDrawBezierI(Handle,
                                              pen.penHandle,
                                              x1, y1, x2, y2,
                                              x3, y3, x4, y4));
      }

      public GdiplusStatus DrawBezier(NativePen pen,
                                         float x1, float y1,
                                         float x2, float y2,
                                         float x3, float y3,
                                         float x4, float y4)
      {
            return SetStatus(GdiplusNative.GdipDrawBezier(Handle,
                                             pen.penHandle,
                                             x1, y1, x2, y2,
                                             x3, y3, x4, y4));
      }

      public GdiplusStatus DrawBeziers(NativePen pen,
                                          Point[] points)
      {
            // GDI+ expects 3n + 1 points for a Bezier chain: one start point, then three per
            // segment. The array length is passed as the count.
            return SetStatus(GdiplusNative.GdipDrawBeziersI(Handle,
                                               pen.penHandle,
                                               points,
                                               points.Length));
      }

      public GdiplusStatus DrawBeziers(NativePen pen,
                                          FloatPoint[] points)
      {
            return SetStatus(GdiplusNative.GdipDrawBeziers(Handle,
                                              pen.penHandle,
                                              points,
                                              points.Length));
      }

      public GdiplusStatus DrawClosedCurve(NativePen pen,
                                              Point[] points)
      {
            return SetStatus(GdiplusNative.GdipDrawClosedCurveI(Handle,
                                                   pen.penHandle,
                                                   points,
                                                   points.Length));
      }

      public GdiplusStatus DrawClosedCurve(NativePen pen,
                                              FloatPoint[] points)
      {
            return SetStatus(GdiplusNative.GdipDrawClosedCurve(Handle,
                                                  pen.penHandle,
                                                  points,
                                                  points.Length));
      }

      /// <summary>
      /// A tension of 0 gives straight segments and larger values bend the curve more. The
      /// overloads without tension use the GDI+ default.
      /// </summary>
      public GdiplusStatus DrawClosedCurve(NativePen pen,
                                              Point[] points,
                                              float tension)
      {
            return SetStatus(GdiplusNative.GdipDrawClosedCurve2I(Handle,
                                                    pen.penHandle,
                                                    points,
                                                    points.Length,
                                                    tension));
      }

      public GdiplusStatus DrawClosedCurve(NativePen pen,
                                              FloatPoint[] points,
                                              float tension)
      {
            return SetStatus(GdiplusNative.GdipDrawClosedCurve2(Handle,
                                                   pen.penHandle,
                                                   points,
                                                   points.Length,
                                                   tension));
      }

      public GdiplusStatus DrawCurve(NativePen pen, Point[] points)
      {
            return SetStatus(GdiplusNative.GdipDrawCurveI(Handle,
                                             pen.penHandle,
                                             points,
                                             points.Length));
      }

      public GdiplusStatus DrawCurve(NativePen pen, FloatPoint[] points)
      {
            return SetStatus(GdiplusNative.GdipDrawCurve(Handle,
                                            pen.penHandle,
                                            points,
                                            points.Length));
      }

      public GdiplusStatus DrawCurve(NativePen pen,
                                        Point[] points,
                                        float tension)
      {
            return SetStatus(GdiplusNative.GdipDrawCurve2I(Handle,
                                              pen.penHandle,
                                              points,
                                              points.Length,
                                              tension));
      }

      public GdiplusStatus DrawCurve(NativePen pen,
                                        FloatPoint[] points,
                                        float tension)
      {
            return SetStatus(GdiplusNative.GdipDrawCurve2(Handle,
                                             pen.penHandle,
                                             points,
                                             points.Length,
                                             tension));
      }

      public GdiplusStatus DrawCurve(NativePen pen,
                                        Point[] points,
                                        int offset, int numberOfSegments,
                                        float tension)
      {
            // offset is the index of the first point to draw from and numberOfSegments is how many
            // segments to draw. All the points still shape the curve.
            return SetStatus(GdiplusNative.GdipDrawCurve3I(Handle,
                                              pen.penHandle,
                                              points,
                                              points.Length,
                                              offset,
                                              numberOfSegments,
                                              tension));
      }

      public GdiplusStatus DrawCurve(NativePen pen,
                                        FloatPoint[] points,
                                        int offset, int numberOfSegments,
                                        float tension)
      {
            return SetStatus(GdiplusNative.GdipDrawCurve3(Handle,
                                             pen.penHandle,
                                             points,
                                             points.Length,
                                             offset,
                                             numberOfSegments,
                                             tension));
      }

      public GdiplusStatus DrawEllipse(NativePen pen,
                                          IntBounds rect)
      {
            return DrawEllipse(pen,
                               rect.X, rect.Y,
                               rect.Width, rect.Height);
      }

      public GdiplusStatus DrawEllipse(NativePen pen,
                                          FloatBounds rect)
      {
            return DrawEllipse(pen,
                               rect.X, rect.Y,
                               rect.Width, rect.Height);
      }

      public GdiplusStatus DrawEllipse(NativePen pen,
                                          int x, int y,
                                          int width, int height)
      {
            return SetStatus(GdiplusNative.GdipDrawEllipseI(Handle,
                                               pen.penHandle,
                                               x, y, width, height));
      }

      public GdiplusStatus DrawEllipse(NativePen pen,
                                          float x, float y,
                                          float width, float height)
      {
            return SetStatus(GdiplusNative.GdipDrawEllipse(Handle,
                                              pen.penHandle,
                                              x, y, width, height));
      }

      public void DrawCircleIn(NativePen p, FloatBounds r)
      {
            // The diameter is the shorter side, and the circle sits at the top-left of r rather
            // than centred. Example: 40 x 30 at (0,0) gives a 30-unit circle in (0,0,30,30).
            float diameter = (r.Width < r.Height) ? r.Width : r.Height;
            this.DrawCircle(p, r.X, r.Y, diameter);
      }

      /// <summary>
      /// Draws a circle.
      /// </summary>
      /// <param name="p">Pen used to draw the circle.</param>
      /// <param name="x">The x-coordinate of the upper-left corner of the bounding square.</param>
      /// <param name="y">The y-coordinate of the upper-left corner of the bounding square.</param>
      /// <param name="diameter">Diameter of the circle.</param>
      public void DrawCircle(NativePen p, float x, float y, float diameter)
      {
            // A square bounds makes CreatePillPath return a full ellipse, which here is a circle.
            GraphicsPath path = CreatePillPath(new FloatBounds(x, y, diameter, diameter));
            this.DrawPath(p, path);
            // The temporary path is disposed right after drawing, so native path objects are not
            // left waiting for collection.
            path.Dispose();
      }

      public GdiplusStatus DrawImageByPoints(
                              GdiplusImage image,
                              Point[] destPoints)
      {
            int count = destPoints.Length;

            // Any count other than 3 or 4 is rejected before the native call and recorded as
            // InvalidParameter, just like a native failure.
            if (count != 3 && count != 4)
                  return SetStatus(GdiplusStatus.InvalidParameter);

            // A null image is passed as a default native handle. Any error comes back as the
            // returned status rather than an exception.
            return SetStatus(GdiplusNative.GdipDrawImagePointsI(Handle,
                                                       image != null ? image.nativeImage : default(ImageHandle),
                                                       destPoints,
                                                       count));
      }

      public GdiplusStatus DrawImageByPoints(
                              GdiplusImage image,
                              FloatPoint[] destPoints)
      {
            int count = destPoints.Length;

            if (count != 3 && count != 4)
                  return SetStatus(GdiplusStatus.InvalidParameter);

            return SetStatus(GdiplusNative.GdipDrawImagePoints(Handle,
                                                      image != null ? image.nativeImage : default(ImageHandle),
                                                      destPoints,
                                                      count));
      }

      public GdiplusStatus DrawImageAtPoint(GdiplusImage image,
                                        FloatPoint point)
      {
            return DrawImageAt(image, point.X, point.Y);
      }

      /// <summary>
      /// Draws an image at the location specified a point.
      /// </summary>
      /// <param name="image">Image object to draw.</param>
      /// <param name="point">Point structure that specifies the location of the top-left corner of the drawn image.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawImageAtPoint(GdiplusImage image,
                                        Point point)
      {
            return DrawImageAt(image, point.X, point.Y);
      }

      public GdiplusStatus DrawImageInRect(GdiplusImage image,
                                        IntBounds rect)
      {
            return DrawImageInRect(image, rect.X, rect.Y, rect.Width, rect.Height);
      }

      public GdiplusStatus DrawImageInRect(GdiplusImage image,
                                        FloatBounds rect)
      {
            FloatBounds srcRect;
            GraphicsUnit srcUnit;

            // The whole source image is used. Its bounds give the width and height, and the source
            // origin is fixed at 0,0, so the image is scaled to fill rect in the image's own unit.
            image.GetBounds(out srcRect, out srcUnit);

            return DrawImageRectRect(image,
                             rect,
                             0.0f, 0.0f,
                             srcRect.Width, srcRect.Height,
                             srcUnit,
                             null);
      }

      /// <summary>
      /// Draws an image at a location.
      /// </summary>
      /// <param name="image">Image object to draw.</param>
      /// <param name="x">x-coordinate of the upper-left corner.</param>
      /// <param name="y">y-coordinate of the upper-left corner.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawImageAt(GdiplusImage image, int x, int y)
      {
            FloatBounds srcRect;
            GraphicsUnit srcUnit;

            image.GetBounds(out srcRect, out srcUnit);
            // The destination is the image's bounds moved by (x, y), so the image is drawn at its
            // own size. Example: a 16 x 16 image whose bounds start at 0,0, drawn at (5,7), lands
            // in (5,7,16,16).
            srcRect.Translate((float)x, (float)y);

            return DrawImageRectRect(image,
                             srcRect,
                             0.0f, 0.0f,
                             srcRect.Width, srcRect.Height,
                             srcUnit,
                             null);
      }

      public GdiplusStatus DrawImageAt(GdiplusImage image,
                                        float x, float y)
      {
            return SetStatus(GdiplusNative.GdipDrawImage(Handle,
                                                image != null ? image.nativeImage : default(ImageHandle),
                                                x, y));
      }

      /// <summary>
      /// Draws an image at a location.
      /// </summary>
      /// <param name="image">Image object to draw.</param>
      /// <param name="x">x-coordinate of the upper-left corner.</param>
      /// <param name="y">y-coordinate of the upper-left corner.</param>
      /// <param name="width">Width of the drawn image.</param>
      /// <param name="height">Height of the drawn image.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawImageInRect(GdiplusImage image,
                              int x, int y,
                              int width, int height)
      {
            // Integer coordinates go through the float path, so source and destination share the
            // same scaling logic.
            return DrawImageInRect(image, new FloatBounds((float)x, (float)y, (float)width, (float)height));
      }

      /// <summary>
      /// Draws an image at a location.
      /// </summary>
      /// <param name="image">Image object to draw.</param>
      /// <param name="x">x-coordinate of the upper-left corner.</param>
      /// <param name="y">y-coordinate of the upper-left corner.</param>
      /// <param name="width">Width of the drawn image.</param>
      /// <param name="height">Height of the drawn image.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawImageInRect(GdiplusImage image,
                                        float x, float y,
                                        float width, float height)
      {
            FloatBounds srcRect;
            GraphicsUnit srcUnit;

            image.GetBounds(out srcRect, out srcUnit);

            return DrawImageRectRect(image,
                             new FloatBounds(x, y, width, height),
                             0.0f, 0.0f,
                             srcRect.Width, srcRect.Height,
                             srcUnit,
                             null);
      }

      /// <summary>
      /// Draws a part of an image at a location.
      /// </summary>
      /// <param name="image">Image object to draw.</param>
      /// <param name="x">The x-coordinate of the upper-left corner of the destination point.</param>
      /// <param name="y">The y-coordinate of the upper-left corner of the destination point.</param>
      /// <param name="srcx">The x-coordinate of the upper-left corner of the part of the source image to draw.</param>
      /// <param name="srcy">The y-coordinate of the upper-left corner of the part of the source image to draw.</param>
      /// <param name="srcwidth">Width of the part of the source image to draw.</param>
      /// <param name="srcheight">Height of the part of the source image to draw.</param>
      /// <param name="srcUnit">Units of measure used by the source values.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawImagePointRect(GdiplusImage image,
                                    int x, int y,
                                    int srcx, int srcy,
                                    int srcwidth, int srcheight,
                                    GraphicsUnit srcUnit)
      {
            return SetStatus(GdiplusNative.GdipDrawImagePointRectI(
                             Handle,
                             image != null ? image.nativeImage : default(ImageHandle),
                             x, y,
                             srcx, srcy,
                             srcwidth, srcheight,
                             srcUnit
                         ));
      }

      /// <summary>
      /// Draws an image by using a parallelogram.
      /// </summary>
      /// <param name="image">Image object to draw.</param>
      /// <param name="destPoints">
      /// Array of Point structures that define a parallelogram. The drawn image automatically
      /// fills the parallelogram.
      /// </param>
      /// <param name="srcx">The x-coordinate of the upper-left corner of the part of the source image to draw.</param>
      /// <param name="srcy">The y-coordinate of the upper-left corner of the part of the source image to draw.</param>
      /// <param name="srcwidth">Width of the portion of the source image to draw.</param>
      /// <param name="srcheight">Height of the portion of the source image to draw.</param>
      /// <param name="srcUnit">Units of measure used to determine the source rectangle.</param>
      /// <param name="imageAttributes">ImageAttributes object that specifies recoloring and gamma information for this image.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawImagePointsRect(GdiplusImage image,
                                    Point[] destPoints,
                                    int srcx,
                                    int srcy,
                                    int srcwidth,
                                    int srcheight,
                                    GraphicsUnit srcUnit,
                                    NativeImageAttributes imageAttributes)
      {
            return SetStatus(GdiplusNative.GdipDrawImagePointsRectI(
                             Handle,
                             image != null ? image.nativeImage : default(ImageHandle),
                             destPoints,
                             destPoints.Length,
                             srcx,
                             srcy,
                             srcwidth,
                             srcheight,
                             srcUnit,
                             imageAttributes != null ? imageAttributes.Handle : default(ImageAttributesHandle),
                             IntPtr.Zero,
                             IntPtr.Zero));
      }

      /// <summary>
      /// Draws an image.
      /// </summary>
      /// <param name="image">Image to draw.</param>
      /// <param name="destRect">Rectangle that specifies the location and size of the drawn image.</param>
      /// <param name="srcx">The x-coordinate of the upper-left corner of the part of the source image to draw.</param>
      /// <param name="srcy">The y-coordinate of the upper-left corner of the part of the source image to draw.</param>
      /// <param name="srcwidth">Width of the portion of the source image to draw.</param>
      /// <param name="srcheight">Height of the portion of the source image to draw.</param>
      /// <param name="srcUnit">Units of measure used to determine the source rectangle.</param>
      /// <param name="imageAttributes">ImageAttributes object that specifies recoloring and gamma information for this image.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawImageRectRect(GdiplusImage image,
                                    IntBounds destRect,
                                    int srcx,
                                    int srcy,
                                    int srcwidth,
                                    int srcheight,
                                    GraphicsUnit srcUnit,
                                    NativeImageAttributes imageAttributes)
      {
            return SetStatus(
                        GdiplusNative.GdipDrawImageRectRectI(
                            Handle,
                            image != null ? image.nativeImage : default(ImageHandle),
                            destRect.X,
                            destRect.Y,
                            destRect.Width,
                            destRect.Height,
                            srcx,
                            srcy,
                            srcwidth,
                            srcheight,
                            srcUnit,
                            imageAttributes != null ? imageAttributes.Handle : default(ImageAttributesHandle),
                            IntPtr.Zero,
                            IntPtr.Zero
                            ));

      }

      /// <summary>
      /// Draws an image by using a parallelogram.
      /// </summary>
      /// <param name="image">Image to draw.</param>
      /// <param name="destPoints">
      /// Array of points that define a parallelogram. The drawn image automatically
      /// fills the parallelogram.
      /// </param>
      /// <param name="srcx">The x-coordinate of the upper-left corner of the part of the source image to draw.</param>
      /// <param name="srcy">The y-coordinate of the upper-left corner of the part of the source image to draw.</param>
      /// <param name="srcwidth">Width of the portion of the source image to draw.</param>
      /// <param name="srcheight">Height of the portion of the source image to draw.</param>
      /// <param name="srcUnit">Units of measure used to determine the source rectangle.</param>
      /// <param name="imageAttributes">ImageAttributes object that specifies recoloring and gamma information for this image.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus DrawImagePointsRect(
                              GdiplusImage image,
                              FloatPoint[] destPoints,
                              float srcx,
                              float srcy,
                              float srcwidth,
                              float srcheight,
                              GraphicsUnit srcUnit,
                              NativeImageAttributes imageAttributes)
      {
            return SetStatus(
                        GdiplusNative.GdipDrawImagePointsRect(
                            Handle,
                            image != null ? image.nativeImage : default(ImageHandle),
                            destPoints,
                            destPoints.Length,
                            srcx,
                            srcy,
                            srcwidth,
                            srcheight,
                            srcUnit,
                            imageAttributes != null ? imageAttributes.Handle : default(ImageAttributesHandle),
                            IntPtr.Zero,
                            IntPtr.Zero));
      }

      public GdiplusStatus DrawImageRectRect(
                              GdiplusImage image,
                              FloatBounds destRect,
                              float srcx,
                              float srcy,
                              float srcwidth,
                              float srcheight,
                              GraphicsUnit srcUnit, NativeImageAttributes imageAttributes)
      {
            return SetStatus(
                        GdiplusNative.GdipDrawImageRectRect(
                            Handle,
                            image != null ? image.nativeImage : default(ImageHandle),
                            destRect.X,
                            destRect.Y,
                            destRect.Width,
                            destRect.Height,
                            srcx,
                            srcy,
                            srcwidth,
                            srcheight,
                            srcUnit,
                            imageAttributes != null ? imageAttributes.Handle : default(ImageAttributesHandle),
                            IntPtr.Zero,
                            IntPtr.Zero));
      }

      public GdiplusStatus DrawImageInRectUnit(
                              GdiplusImage image,
                              float x, float y,
                              float srcx, float srcy,
                              float width,
                              float height,
                              GraphicsUnit srcUnit)
      {
            FloatBounds srcRect;
            GraphicsUnit tmpsrcUnit;
            image.GetBounds(out srcRect, out tmpsrcUnit);

            // The same width and height serve as both destination size and source size, so the
            // chosen part is copied one to one without scaling.
            return DrawImageRectRect(image,
                             new FloatBounds(x, y, width, height),
                             srcx, srcy,
                             width, height,
                             srcUnit,
                             null);
      }

      public GdiplusStatus DrawLine(NativePen pen, IntPoint pt1, IntPoint pt2)
      {
            return DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
      }

      public GdiplusStatus DrawLine(NativePen pen, FloatPoint pt1, FloatPoint pt2)
      {
            return DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
      }

      public GdiplusStatus DrawLine(NativePen pen, int x1, int y1, int x2, int y2)
      {
            return SetStatus(GdiplusNative.GdipDrawLineI(Handle,
                                                pen.penHandle,
                                                x1, y1, x2, y2));
      }

      public GdiplusStatus DrawLine(NativePen pen, float x1, float y1, float x2, float y2)
      {
            return SetStatus(GdiplusNative.GdipDrawLine(Handle,
                                               pen.penHandle,
                                               x1, y1, x2, y2));
      }

      public GdiplusStatus DrawLines(NativePen pen, Point[] points)
      {
            return SetStatus(GdiplusNative.GdipDrawLinesI(Handle,
                                                 pen.penHandle,
                                                 points,
                                                 points.Length));
      }

      public GdiplusStatus DrawLines(NativePen pen, FloatPoint[] points)
      {
            return SetStatus(GdiplusNative.GdipDrawLines(Handle,
                                                pen.penHandle,
                                                points,
                                                points.Length));
      }

      public GdiplusStatus DrawPath(NativePen pen, GraphicsPath path)
      {
            return SetStatus(GdiplusNative.GdipDrawPath(Handle,
                                               pen != null ? pen.penHandle : default(PenHandle),
                                               path != null ? path.Handle : default(PathHandle)));
      }

      public GdiplusStatus DrawPie(NativePen pen,
                                      IntBounds rect,
                                      float startAngle,
                                      float sweepAngle)
      {
            return DrawPie(pen,
                           rect.X, rect.Y, rect.Width, rect.Height,
                           startAngle, sweepAngle);
      }

      public GdiplusStatus DrawPie(NativePen pen,
                                      FloatBounds rect,
                                      float startAngle,
                                      float sweepAngle)
      {
            return DrawPie(pen,
                           rect.X, rect.Y, rect.Width, rect.Height,
                           startAngle, sweepAngle);
      }

      public GdiplusStatus DrawPie(NativePen pen,
                                      int x, int y,
                                      int width, int height,
                                      float startAngle,
                                      float sweepAngle)
      {
            return SetStatus(GdiplusNative.GdipDrawPieI(Handle,
                                               pen.penHandle,
                                               x, y, width, height,
                                               startAngle, sweepAngle));
      }

      public GdiplusStatus DrawPie(NativePen pen,
                                      float x, float y,
                                      float width, float height,
                                      float startAngle,
                                      float sweepAngle)
      {
            return SetStatus(GdiplusNative.GdipDrawPie(Handle,
                                              pen.penHandle,
                                              x, y, width, height,
                                              startAngle, sweepAngle));
      }

      public GdiplusStatus DrawPolygon(NativePen pen, Point[] points)
      {
            return SetStatus(GdiplusNative.GdipDrawPolygonI(Handle,
                                                   pen.penHandle,
                                                   points,
                                                   points.Length));
      }

      public GdiplusStatus DrawPolygon(NativePen pen, FloatPoint[] points)
      {
            return SetStatus(GdiplusNative.GdipDrawPolygon(Handle,
                                                  pen.penHandle,
                                                  points,
                                                  points.Length));
      }

      public GdiplusStatus DrawRectangle(NativePen pen, IntBounds rect)
      {
            return DrawRectangle(pen,
                                 rect.X, rect.Y, rect.Width, rect.Height);
      }

      public GdiplusStatus DrawRectangle(NativePen pen, FloatBounds rect)
      {
            return DrawRectangle(pen,
                                 rect.X, rect.Y, rect.Width, rect.Height);
      }

      public GdiplusStatus DrawRectangle(NativePen pen,
                                            int x, int y,
                                            int width, int height)
      {
            return SetStatus(GdiplusNative.GdipDrawRectangleI(Handle,
                                                     pen.penHandle,
                                                     x, y, width, height));
      }

      public GdiplusStatus DrawRectangle(NativePen pen,
                                            float x, float y,
                                            float width, float height)
      {
            return SetStatus(GdiplusNative.GdipDrawRectangle(Handle,
                                                    pen.penHandle,
                                                    x, y, width, height));
      }

      public GdiplusStatus DrawRectangles(NativePen pen,
                                             IntBounds[] rects)
      {
            return SetStatus(GdiplusNative.GdipDrawRectanglesI(Handle,
                                                      pen.penHandle,
                                                      rects,
                                                      rects.Length));
      }

      public GdiplusStatus DrawRectangles(NativePen pen,
                                             FloatBounds[] rects)
      {
            return SetStatus(GdiplusNative.GdipDrawRectangles(Handle,
                                                     pen.penHandle,
                                                     rects,
                                                     rects.Length));
      }

      public void DrawTopRoundedRect(NativePen p, float x, float y, float width,
                                        float height, float radius)
      {
            GraphicsPath path = CreateTopRoundedRectPath(x, y, width, height, radius);
            this.DrawPath(p, path);
            path.Dispose();
      }

      public void DrawBottomRoundedRect(NativePen p, float x, float y, float width,
                                float height, float radius)
      {
            GraphicsPath path = CreateBottomRoundedRectPath(x, y, width, height, radius);
            this.DrawPath(p, path);
            path.Dispose();
      }

      public void DrawRoundedRectangle(NativePen p, System.Drawing.RectangleF r, float radius)
      {
            this.DrawRoundedRectangle(p, r.X, r.Y, r.Width,
                               r.Height, radius);
      }

      public void DrawRoundedRectangle(NativePen p, float x, float y, float width,
                                       float height, float radius)
      {
            GraphicsPath path = CreateRoundedRectPath(x, y, width, height, radius);
            this.DrawPath(p, path);
            path.Dispose();
      }

      #region " FillClosedCurve"

      public GdiplusStatus FillClosedCurve(BrushBase brush,
                                              Point[] points)
      {
            return SetStatus(GdiplusNative.GdipFillClosedCurveI(Handle,
                                                       brush.nativeBrush,
                                                       points,
                                                       points.Length));
      }

      public GdiplusStatus FillClosedCurve(BrushBase brush,
                                              FloatPoint[] points)
      {
            return SetStatus(GdiplusNative.GdipFillClosedCurve(Handle,
                                                      brush.nativeBrush,
                                                      points,
                                                      points.Length));
      }

      public GdiplusStatus FillClosedCurve(BrushBase brush,
                                              Point[] points,
                                              FillMode fillmode,
                                              float tension)
      {
            return SetStatus(GdiplusNative.GdipFillClosedCurve2I(Handle,
                                                        brush.nativeBrush,
                                                        points,
                                                        points.Length,
                                                        tension,
                                                        fillmode));
      }

      public GdiplusStatus FillClosedCurve(BrushBase brush,
                                              FloatPoint[] points,
                                              FillMode fillmode,
                                              float tension)
      {
            return SetStatus(GdiplusNative.GdipFillClosedCurve2(Handle,
                                                       brush.nativeBrush,
                                                       points,
                                                       points.Length,
                                                       tension,
                                                       fillmode));
      }

      #endregion

      public void FillEllipse(BrushBase brush, IntBounds rect)
      {
            this.FillEllipse(brush, rect.X, rect.Y, rect.Width, rect.Height);
      }

      public void FillEllipse(BrushBase brush, FloatBounds rect)
      {
            this.FillEllipse(brush, rect.X, rect.Y, rect.Width, rect.Height);
      }

      public void FillEllipse(BrushBase brush, int x, int y, int width, int height)
      {
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(x, y, width, height);
            this.FillPath(brush, path);
            path.Dispose();
      }

      public void FillEllipse(BrushBase brush, float x, float y, float width, float height)
      {
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(x, y, width, height);
            this.FillPath(brush, path);
            path.Dispose();
      }

      public GdiplusStatus FillPath(BrushBase brush,
                                       GraphicsPath path)
      {
            return SetStatus(GdiplusNative.GdipFillPath(Handle,
                                               brush.nativeBrush,
                                               path.Handle));
      }

      public GdiplusStatus FillPie(BrushBase brush,
                                      IntBounds rect,
                                      float startAngle,
                                      float sweepAngle)
      {
            return FillPie(brush,
                           rect.X, rect.Y, rect.Width, rect.Height,
                           startAngle, sweepAngle);
      }

      public GdiplusStatus FillPie(BrushBase brush,
                                      FloatBounds rect,
                                      float startAngle,
                                      float sweepAngle)
      {
            return FillPie(brush,
                           rect.X, rect.Y, rect.Width, rect.Height,
                           startAngle, sweepAngle);
      }

      /// <summary>
      /// Fills a pie section which represents a portion of an ellipse.
      /// </summary>
      /// <param name="brush">Brush that determines the characteristics of the fill.</param>
      /// <param name="x">The x-coordinate of the upper-left corner of the rectangle that defines the
      /// ellipse.</param>
      /// <param name="y">The y-coordinate of the upper-left corner of the rectangle that defines the
      /// ellipse.</param>
      /// <param name="width">Width of the rectangle that defines the complete ellipse.</param>
      /// <param name="height">Height of the rectangle that defines the complete ellipse.</param>
      /// <param name="startAngle">Starting angle of the arc, specified in degrees,
      /// measured clockwise from the x-axis.</param>
      /// <param name="sweepAngle">Angle of the arc, specified in degrees, measured clockwise from
      /// the startAngle parameter.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus FillPie(BrushBase brush,
                                      int x, int y,
                                      int width, int height,
                                      float startAngle,
                                      float sweepAngle)
      {
            return SetStatus(GdiplusNative.GdipFillPieI(Handle,
                                               brush.nativeBrush,
                                               x, y, width, height,
                                               startAngle, sweepAngle));
      }

      /// <summary>
      /// Fills a pie section, which is a region bounded by the arc of an ellipse and two radial lines in
      /// the ellipse.
      /// </summary>
      /// <param name="brush">Brush that determines the characteristics of the fill.</param>
      /// <param name="x">The x-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
      /// <param name="y">The y-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
      /// <param name="width">Width of the rectangle that defines the complete ellipse.</param>
      /// <param name="height">Height of the rectangle that defines the complete ellipse.</param>
      /// <param name="startAngle">Starting angle of the arc, specified in degrees, measured clockwise from the x-axis.</param>
      /// <param name="sweepAngle">Angle of the arc, specified in degrees, measured clockwise from the startAngle.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus FillPie(BrushBase brush,
                                      float x, float y,
                                      float width, float height,
                                      float startAngle,
                                      float sweepAngle)
      {
            return SetStatus(GdiplusNative.GdipFillPie(Handle,
                                              brush.nativeBrush,
                                              x, y, width, height,
                                              startAngle, sweepAngle));
      }

      public GdiplusStatus FillPolygon(BrushBase brush, Point[] points)
      {
            // Alternate (even-odd) filling is the default when no fill mode is given.
            return FillPolygon(brush, points, FillMode.Alternate);
      }

      public GdiplusStatus FillPolygon(BrushBase brush, FloatPoint[] points)
      {
            return FillPolygon(brush, points, points.Length, FillMode.Alternate);
      }

      public GdiplusStatus FillPolygon(BrushBase brush,
                                          Point[] points,
                                          FillMode fillMode)
      {
            return SetStatus(GdiplusNative.GdipFillPolygonI(Handle,
                                                   brush.nativeBrush,
                                                   points,
                                                   points.Length,
                                                   fillMode));
      }

      public GdiplusStatus FillPolygon(BrushBase brush,
                                          FloatPoint[] points,
                                          int count,
                                          FillMode fillMode)
      {
            return SetStatus(GdiplusNative.GdipFillPolygon(Handle,
                                                  brush.nativeBrush,
                                                  points,
                                                  points.Length,
                                                  fillMode));
      }

      public GdiplusStatus FillRectangleFromRect(BrushBase brush, IntBounds rect)
      {
            return this.FillRectangleFromInts(brush, rect.X, rect.Y, rect.Width, rect.Height);
      }

      public GdiplusStatus FillRectangleFromRectF(BrushBase brush, FloatBounds rect)
      {
            return this.FillRectangleFromFloats(brush, rect.X, rect.Y, rect.Width, rect.Height);
      }

      public GdiplusStatus FillRectangleFromInts(BrushBase brush,
                                            int x, int y,
                                            int width, int height)
      {
            return SetStatus(GdiplusNative.GdipFillRectangleI(Handle,
                                                     brush.nativeBrush,
                                                     x, y, width, height));
      }

      public GdiplusStatus FillRectangleFromFloats(BrushBase brush,
                                            float x, float y,
                                            float width, float height)
      {
            return SetStatus(GdiplusNative.GdipFillRectangle(Handle,
                                                    brush.nativeBrush,
                                                    x, y, width, height));
      }

      public GdiplusStatus FillRectangles(BrushBase brush,
                                             IntBounds[] rects)
      {
            return SetStatus(GdiplusNative.GdipFillRectanglesI(Handle,
                                                      brush.nativeBrush,
                                                      rects,
                                                      rects.Length));
      }

      public GdiplusStatus FillRectangles(BrushBase brush,
                                             FloatBounds[] rects)
      {
            return SetStatus(GdiplusNative.GdipFillRectangles(Handle,
                                                     brush.nativeBrush,
                                                     rects,
                                                     rects.Length));
      }

      public GdiplusStatus FillRegion(BrushBase brush,
                                         Region region)
      {
            return SetStatus(GdiplusNative.GdipFillRegion(Handle,
                                                 brush.nativeBrush,
                                                 region.Handle));
      }

      public void FillRoundedRect(BrushBase brush, int x, int y, int width,
                                       int height, int radius)
      {
            // The int arguments are converted and handed to the float overload, so int and float
            // calls build the same path.
            float fX = Convert.ToSingle(x);
            float fY = Convert.ToSingle(y);
            float fWidth = Convert.ToSingle(width);
            float fHeight = Convert.ToSingle(height);
            float fRadius = Convert.ToSingle(radius);

            this.FillRoundedRect(brush, fX, fY, fWidth, fHeight, fRadius);
      }

      public void FillRoundedRect(BrushBase brush, float x, float y, float width,
                                        float height, float radius)
      {
            FloatBounds r = new FloatBounds(x, y, width, height);
            GraphicsPath path = CreateRoundedRectPath(r, radius);
            // The path is disposed once filled. The brush stays owned by the caller.
            this.FillPath(brush, path);
            path.Dispose();
      }

      public void FillRoundedRectangle(InkPalette palette, System.Drawing.RectangleF r, float radius)
      {
            this.FillGradientRect(palette, r.X, r.Y, r.Width, r.Height, radius);
      }

      /// <summary>
      /// A single extent means exactly two stops, at 0 and 100, painted as one gradient over the
      /// whole rounded rectangle. Otherwise the bands are filled one after another, and every mode
      /// other than Horizontal takes the vertical path.
      /// </summary>
      public void FillGradientRect(InkPalette palette, float x, float y, float width,
                                   float height, float radius)
      {
            System.Drawing.RectangleF rect = new System.Drawing.RectangleF(x, y, width, height);
            // The extents are computed before any drawing, so an invalid palette throws without
            // leaving a half-painted rectangle.
            int[] extents = this.GetGradientExtents(palette, rect);
            if (extents.Length == 1)
            {
                  FillSimpleGradient(palette, rect, extents, radius);
                  return;
            }
            if (palette.Mode == InkMode.LeftToRight)
            {
                  FillHorizontalGradient(palette, rect, extents, radius);
                  return;
            }
            FillVerticalGradient(palette, rect, extents, radius);
      }

      public void FillTopRoundedRect(BrushBase brush, int x, int y, int width,
                               int height, int radius)
      {
            float fX = Convert.ToSingle(x);
            float fY = Convert.ToSingle(y);
            float fWidth = Convert.ToSingle(width);
            float fHeight = Convert.ToSingle(height);
            float fRadius = Convert.ToSingle(radius);

            this.FillTopRoundedRect(brush, fX, fY, fWidth, fHeight, fRadius);
      }

      public void FillTopRoundedRect(BrushBase brush, float x, float y, float width,
                                      float height, float radius)
      {
            FloatBounds r = new FloatBounds(x, y, width, height);
            GraphicsPath path = CreateTopRoundedRectPath(r, radius);
            this.FillPath(brush, path);
            path.Dispose();
      }

      public void FillBottomRoundedRect(BrushBase brush, int x, int y, int width,
                                      int height, int radius)
      {
            float fX = Convert.ToSingle(x);
            float fY = Convert.ToSingle(y);
            float fWidth = Convert.ToSingle(width);
            float fHeight = Convert.ToSingle(height);
            float fRadius = Convert.ToSingle(radius);

            this.FillBottomRoundedRect(brush, fX, fY, fWidth, fHeight, fRadius);
      }

      public void FillBottomRoundedRect(BrushBase brush, float x, float y, float width,
                                        float height, float radius)
      {
            FloatBounds r = new FloatBounds(x, y, width, height);
            GraphicsPath path = CreateBottomRoundedRectPath(r, radius);
            this.FillPath(brush, path);
            path.Dispose();
      }

      public void FillShadedRoundedRectangle(System.Drawing.RectangleF r, System.Drawing.Color color, System.Drawing.Color colorLight, float radius)
      {
            // The gradient runs top to bottom even though the rounding is on one side.
            FloatPoint pStart = new FloatPoint(r.X, r.Y);  // start point for gradient
            FloatPoint pEnd = new FloatPoint(r.X, r.Bottom); // end point for gradient
            // using releases the native brush after the fill, including when the fill throws.
            using (LinearGradientBrush grad = new LinearGradientBrush(
                                                              pStart, pEnd, color, colorLight)) {
                  this.FillRoundedRectRight(
                                 grad,
                                 r.X, r.Y, r.Width, r.Height,
                                 radius);
            }
      }

      public void FillRoundedRectRight(BrushBase brush, float x, float y, float width,
                                       float height, float radius)
      {
            FloatBounds r = new FloatBounds(x, y, width, height);
            GraphicsPath path = CreateRoundedRectRightPath(r, radius);
            this.FillPath(brush, path);
            path.Dispose();
      }

      public void FillGradientRoundedRectangle(System.Drawing.RectangleF r, System.Drawing.Color color, System.Drawing.Color colorLight, float radius)
      {
            FloatPoint pStart = new FloatPoint(r.X, r.Y);  // start point for gradient
            FloatPoint pEnd = new FloatPoint(r.X, r.Bottom); // end point for gradient
            using (LinearGradientBrush grad = new LinearGradientBrush(
                                                              pStart, pEnd, color, colorLight)) {
                  this.FillRoundedRectLeft(
                                 grad,
                                 r.X, r.Y, r.Width, r.Height,
                                 radius);
            }
      }

      public void FillRoundedRectLeft(BrushBase brush, float x, float y, float width,
                                      float height, float radius)
      {
            FloatBounds r = new FloatBounds(x, y, width, height);
            GraphicsPath path = CreateRoundedRectLeftPath(r, radius);
            this.FillPath(brush, path);
            path.Dispose();
      }

      /// <summary>
      /// Goes through the same release path as Dispose but does not suppress finalization.
      /// </summary>
      private void Release()
      {
            ReleaseHandle(false);
      }

      /// <summary>
      /// Ensures that any queued graphics operations will terminate and changes the graphics state accordingly.
      /// </summary>
      /// <param name="intention">Specifies how queued operations are flushed.</param>
      public void Flush(FlushIntention intention)
      {
            // The status of Flush is discarded and never reaches LastStatus.
            GdiplusNative.GdipFlush(Handle, intention);
      }

      /// <summary>
      /// Gets a new instance of the Graphics class.
      /// </summary>
      /// <param name="hdc">
      /// Handle to a device context.
      /// </param>
      /// <returns>A Graphics object.</returns>
      public static NativeGraphics FromHdc(DeviceContext hdc)
      {
            return new NativeGraphics(hdc);
      }

      /// <summary>
      /// Gets a new instance of a Graphics class from a device context handle, and a device handle.
      /// The device handle is used to retrieve a handle to the current clipping region for the device context,
      /// if any.
      /// </summary>
      /// <param name="hdc">
      /// Handle to a device context.
      /// </param>
      /// <param name="hdevice">
      /// Handle to a device.
      /// </param>
      /// <returns>A Graphics object.</returns>
      public static NativeGraphics FromDeviceContextWithHandle(DeviceContext hdc, HardwareDevice hdevice)
      {
            return new NativeGraphics(hdc, hdevice);
      }

      /// <summary>
      /// Gets a new instance of a Graphics object from an existing window handle,
      /// and a value specifying whether to use an ICM color adjustment handle to direct
      /// the new Graphics object.
      /// </summary>
      /// <param name="hwnd">
      /// Handle to an existing window.
      /// </param>
      /// <param name="icm">
      /// true to have the underlying graphics system use an ICM color adjustment handle to direct the
      /// new instance of a Graphics class; otherwise, use false.
      /// </param>
      /// <returns>
      /// A new instance of a Graphics.
      /// </returns>
      public static NativeGraphics FromWindowHandle(WindowHandle hwnd, bool icm)
      {
            return new NativeGraphics(hwnd, icm);
      }

      public static NativeGraphics FromImage(GdiplusImage image)
      {
            return new NativeGraphics(image);
      }

      /// <summary>
      /// Builds a stadium shape. The shorter side becomes the diameter of two half circles at the
      /// ends. GraphicsPath joins consecutive arcs with straight lines, and those lines form the
      /// long flat sides. Example: a 100 x 20 rectangle at (0,0) gets half circles in (0,0,20,20)
      /// and (80,0,20,20), joined by lines at y=0 and y=20.
      /// </summary>
      private GraphicsPath CreatePillPath(FloatBounds r)
      {
            GraphicsPath arr = new GraphicsPath();
            try
            {
                  float diameter;
                  FloatBounds tr;
                  SizeF size;
                  if (r.Width > r.Height)
                  {
                        diameter = r.Height;
                        size = new SizeF(diameter, diameter);
                        tr = new FloatBounds(r.X, r.Y, size.Width, size.Height);
                        // 90 to 270 degrees is the left half of the circle. Angles grow clockwise
                        // because y points down.
                        arr.AddArc(tr, 90f, 180f);
                        tr.X = r.GetRight() - diameter;
                        // Only tr.X moves, so the right cap stays on the same row as the left one.
                        arr.AddArc(tr, 270f, 180f);
                        return arr;
                  }
                  if (r.Width < r.Height)
                  {
                        diameter = r.Width;
                        size = new SizeF(diameter, diameter);
                        tr = new FloatBounds(r.X, r.Y, size.Width, size.Height);
                        // Taller than wide: the top cap sweeps 180..360 and the bottom cap 0..180,
                        // joined by vertical lines.
                        arr.AddArc(tr, 180f, 180f);
                        tr.Y = r.GetBottom() - diameter;
                        arr.AddArc(tr, 0f, 180f);
                        return arr;
                  }
                  // With equal sides the pill becomes a circle.
                  arr.AddEllipse(r);
                  return arr;
            }
            catch (Exception)
            {
                  // If building the arcs throws, the path falls back to the ellipse fitted to r,
                  // so callers still get something drawable. Any points already added stay in the
                  // path.
                  arr.AddEllipse(r);
            }
            finally
            {
                  // finally also runs for the early returns inside try, so every path returned
                  // from here is closed before the caller sees it.
                  arr.CloseFigure();
            }
            return arr;
      }

      /// <summary>
      /// GDI+ locks the Graphics while a device context taken from it is out. Pair every GetDC with
      /// ReleaseDC before drawing through this object again.
      /// </summary>
      public DeviceContext GetDC()
      {
            DeviceContext hdc;
            // A failure does not throw; it shows only in LastStatus.
            SetStatus(GdiplusNative.GdipGetDC(Handle, out hdc));
            return hdc;
      }

      /// <summary>
      /// Read-and-reset: a second call returns Ok unless another failure happened in between.
      /// </summary>
      private GdiplusStatus GetLastStatus()
      {
            GdiplusStatus status = LastStatus;
            LastStatus = GdiplusStatus.Ok;
            return status;
      }

      internal GraphicsHandle GetNativeHandle()
      {
            return Handle;
      }

      internal PenHandle GetPenHandle(NativePen pen)
      {
            return pen.penHandle;
      }

      public GdiplusStatus GetRenderingOrigin(out int x, out int y)
      {
            return SetStatus(GdiplusNative.GdipGetRenderingOrigin(Handle, out x, out y));
      }

      #region " CreateRoundedRectPath"

      /// <summary>
      /// The radius is limited by shape rather than by value. Zero or negative gives square
      /// corners. A radius reaching half the shorter side gives the pill, so corner arcs never
      /// overlap. Example: 100 x 20 with a radius of 10 or more yields the pill, while a radius of
      /// 4 yields four arcs in 8 x 8 boxes.
      /// </summary>
      private GraphicsPath CreateRoundedRectPath(FloatBounds r, float radius)
      {
            GraphicsPath arr;
            if (radius <= 0.0F) {
                  arr = new GraphicsPath();
                  arr.AddRectangle(r);
                  arr.CloseFigure();
                  return arr;
            }
            // The comparison is done in double because of the 2.0 literal; equality counts as too
            // large.
            if (radius >= (Math.Min(r.Width, r.Height)) / 2.0) {
                  return CreatePillPath(r);
            }
            float diameter = radius * 2.0F;
            FloatBounds tr = new FloatBounds(r.X, r.Y, diameter, diameter);
            GraphicsPath path = new GraphicsPath();
            // Corners are added clockwise from the top-left. One box is moved rather than rebuilt,
            // and each move changes a single coordinate, so the X and Y updates must stay in this
            // order.
            path.AddArc(tr, 180, 90);
            tr.X = r.GetRight() - diameter;
            path.AddArc(tr, 270, 90);
            tr.Y = r.GetBottom() - diameter;
            path.AddArc(tr, 0, 90);
            tr.X = r.GetLeft();
            path.AddArc(tr, 90, 90);
            // Closing adds the left edge from the bottom-left arc back to the start.
            path.CloseFigure();
            return path;
      }

      #endregion 

      #region " CreateTopRoundedRectPath"

      /// <summary>
      /// Rounds only the top two corners. The path goes up the left side, over the top arcs and
      /// down the right side, and CloseFigure supplies the flat bottom edge. A non-positive radius
      /// gives a plain rectangle.
      /// </summary>
      private GraphicsPath CreateTopRoundedRectPath(FloatBounds r, float radius)
      {
            GraphicsPath arr;
            if (radius <= 0.0F) {
                  arr = new GraphicsPath();
                  arr.AddRectangle(r);
                  arr.CloseFigure();
                  return arr;
            }

            float diameter = (radius * 2.0F);
            // When the two corners would meet across the width, the whole top becomes the upper
            // half of the ellipse fitted to r instead of two separate arcs.
            if (diameter >= r.Width) {
                  arr = new GraphicsPath();
                  if (r.GetBottom() > r.Y + radius) {
                        arr.AddLine(r.X, r.GetBottom(), r.X, r.Y + radius);
                  }
                  arr.AddArc(r, 180, 180);
                  if (r.GetBottom() > r.Y + radius) {
                        arr.AddLine(r.GetRight(), r.Y + radius, r.GetRight(), r.GetBottom());
                  }
                  arr.CloseFigure();
                  return arr;
            }

            FloatBounds tr = new FloatBounds(r.X, r.Y, diameter, diameter);
            arr = new GraphicsPath();
            if (r.GetBottom() > r.Y + radius) {
                  arr.AddLine(r.X, r.GetBottom(), r.X, r.Y + radius);
            }
            // The corner arcs use a diameter-sized box in each top corner, placed left then right,
            // so the path runs clockwise.
            arr.AddArc(tr, 180, 90);
            tr.X = r.GetRight() - diameter;
            arr.AddArc(tr, 270, 90);
            if (r.GetBottom() > r.Y + radius) {
                  arr.AddLine(r.GetRight(), r.Y + radius, r.GetRight(), r.GetBottom());
            }
            arr.CloseFigure();
            return arr;
      }

      #endregion 

      #region " CreateBottomRoundedRectPath"

      /// <summary>
      /// Mirror of the top-rounded path. It rounds the bottom corners, working from the top-right
      /// down and round the bottom, and CloseFigure supplies the flat top edge.
      /// </summary>
      private GraphicsPath CreateBottomRoundedRectPath(FloatBounds r, float radius)
      {
            GraphicsPath arr;
            if (radius <= 0.0F) {
                  arr = new GraphicsPath();
                  arr.AddRectangle(r);
                  arr.CloseFigure();
                  return arr;
            }

            float diameter = radius * 2.0F;
            // When the corners would meet across the width, the bottom becomes the lower half of
            // the ellipse fitted to r.
            if (diameter >= r.Width) {
                  arr = new GraphicsPath();
                  if (r.Height - radius > 0f) {
                        arr.AddLine(r.X, r.Y, r.X, r.GetBottom() - radius);
                  }
                  arr.AddArc(r, 0, 180);
                  if (r.Height - radius > 0f) {
                        arr.AddLine(r.GetRight(), r.GetBottom() - radius, r.GetRight(), r.Y);
                  }
                  arr.CloseFigure();
                  return arr;
            }

            // The box starts in the bottom-right corner and then moves to the left edge, keeping
            // its y, so the arcs run clockwise from right to left.
            FloatBounds tr = new FloatBounds(r.GetRight() - diameter, r.GetBottom() - diameter, diameter, diameter);
            arr = new GraphicsPath();
            if (r.GetBottom() > r.Y + radius) {
                  arr.AddLine(r.GetRight(), r.Y, r.GetRight(), r.GetBottom() - radius);
            }
            arr.AddArc(tr, 0, 90);
            tr.X = r.GetLeft();
            arr.AddArc(tr, 90, 90);
            if (r.GetBottom() > r.Y + radius) {
                  arr.AddLine(r.X, r.GetBottom() - radius, r.X, r.Y);
            }
            arr.CloseFigure();
            return arr;
      }

      #endregion 

      /// <summary>
      /// The arcs here sit at r.X, so the two left corners are rounded and the right edge stays
      /// square. Negative sweeps trace the arcs counterclockwise: the path runs from the top-right
      /// corner leftwards, down round the left end, and back right along the bottom.
      /// FillHorizontalGradient uses it for its first band.
      /// </summary>
      private GraphicsPath CreateRoundedRectRightPath(FloatBounds r, float radius)
      {
            GraphicsPath arr = new GraphicsPath();
            GraphicsPath rectPath;
            if (radius <= 0.0F) {
                  rectPath = new GraphicsPath();
                  rectPath.AddRectangle(r);
                  rectPath.CloseFigure();
                  return rectPath;
            }

            float diameter = radius * 2.0F;
            // When the corners would meet across the height, the left end becomes the left half of
            // the ellipse fitted to r, swept from 270 back to 90.
            if (diameter >= r.Height) {
                  if (r.Width - radius > 0f) {
                        arr.AddLine(r.GetRight(), r.Y, r.X + radius, r.Y);
                  }
                  arr.AddArc(r, 270, -180);
                  if (r.Width - radius > 0f) {
                        arr.AddLine(r.GetRight() - radius, r.GetBottom(), r.GetRight(), r.GetBottom());
                  }
                  arr.CloseFigure();
                  return arr;
            }

            FloatBounds tr = new FloatBounds(r.X, r.Y, diameter, diameter);
            if (r.Width > radius) {
                  arr.AddLine(r.GetRight(), r.Y, r.X + radius, r.Y);
            }
            arr.AddArc(tr, 270, -90);
            tr.Y = r.GetBottom() - diameter;
            arr.AddArc(tr, 180, -90);
            if (r.Width > radius) {
                  arr.AddLine(r.X + radius, r.GetBottom(), r.GetRight(), r.GetBottom());
            }
            arr.CloseFigure();
            return arr;
      }

      /// <summary>
      /// The arcs here sit at the right edge, so the two right corners are rounded and the left
      /// edge stays square. Positive sweeps go clockwise: from the top-left along the top, round
      /// the right end and back along the bottom. FillHorizontalGradient uses it for its last band.
      /// </summary>
      private GraphicsPath CreateRoundedRectLeftPath(FloatBounds r, float radius)
      {
            GraphicsPath arr = new GraphicsPath();
            GraphicsPath rectPath;
            if (radius <= 0.0F) {
                  rectPath = new GraphicsPath();
                  rectPath.AddRectangle(r);
                  rectPath.CloseFigure();
                  return rectPath;
            }

            float diameter = radius * 2.0F;
            // When the corners would meet across the height, the right end becomes the right half
            // of the ellipse fitted to r.
            if (diameter >= r.Height) {
                  if (r.Width - radius > 0f) {
                        arr.AddLine(r.X, r.Y, r.GetRight() - radius, r.Y);
                  }
                  arr.AddArc(r, 270, 180);
                  if (r.Width - radius > 0f) {
                        arr.AddLine(r.GetRight() - radius, r.GetBottom(), r.X, r.GetBottom());
                  }
                  arr.CloseFigure();
                  return arr;
            }

            FloatBounds tr = new FloatBounds(r.GetRight() - diameter, r.Y, diameter, diameter);
            if (r.Width > radius) {
                  arr.AddLine(r.X, r.Y, r.GetRight() - radius, r.Y);
            }
            arr.AddArc(tr, 270, 90);
            tr.Y = r.GetBottom() - diameter;
            arr.AddArc(tr, 0, 90);
            if (r.Width > radius) {
                  arr.AddLine(r.GetRight() - radius, r.GetBottom(), r.X, r.GetBottom());
            }
            arr.CloseFigure();
            return arr;
      }

      public GraphicsPath CreateRoundedRectPath(float x, float y, float width,
                                                float height, float radius)
      {
            FloatBounds r = new FloatBounds(x, y, width, height);
            return CreateRoundedRectPath(r, radius);
      }

      public GraphicsPath CreateTopRoundedRectPath(float x, float y, float width,
                                                   float height, float radius)
      {
            FloatBounds r = new FloatBounds(x, y, width, height);
            return CreateTopRoundedRectPath(r, radius);
      }

      public GraphicsPath CreateBottomRoundedRectPath(float x, float y, float width,
                                                      float height, float radius)
      {
            FloatBounds r = new FloatBounds(x, y, width, height);
            return CreateBottomRoundedRectPath(r, radius);
      }

      public SmoothingMode GetSmoothingMode()
      {
            SmoothingMode mode;

            SetStatus(GdiplusNative.GdipGetSmoothingMode(Handle,
                                                out mode));

            return mode;
      }

      private bool IsVisibleClipPoint(Point point)
      {
            bool boolean = false;

            this.SetStatus(GdiplusNative.GdipIsVisiblePathPointI(
                         default(PathHandle),
                         point.X,
                         point.Y, Handle, out boolean));

            return boolean;
      }

      private bool IsVisibleClipPoint(FloatPoint point)
      {
            bool boolean = false;

            this.SetStatus(GdiplusNative.GdipIsVisiblePathPoint(
                         default(PathHandle),
                         point.X,
                         point.Y, Handle, out boolean));

            return boolean;
      }

      /// <summary>
      /// Gets a value indicating whether the point specified by a pair of coordinates is visible.
      /// </summary>
      /// <param name="x">The x-coordinate of the point.</param>
      /// <param name="y">The y-coordinate of the point.</param>
      /// <returns>A value indicating whether the given point is visible.</returns>
      private bool IsVisibleClipPoint(int x, int y)
      {
            return this.IsVisibleClipPoint(new Point(x, y));
      }

      /// <summary>
      /// Gets a value indicating whether the point specified by a pair of coordinates is visible.
      /// </summary>
      /// <param name="x">The x-coordinate of the point.</param>
      /// <param name="y">The y-coordinate of the point.</param>
      /// <returns>A value indicating whether the given point is visible.</returns>
      private bool IsVisibleClipPoint(float x, float y)
      {
            return this.IsVisibleClipPoint(new FloatPoint(x, y));
      }

      /// <summary>
      /// Releases the internal references that the graphics object has on the specified device context.
      /// </summary>
      /// <param name="hdc">Handle to the Windows device context.</param>
      public void ReleaseDC(DeviceContext hdc)
      {
            SetStatus(GdiplusNative.GdipReleaseDC(Handle, hdc));
      }

      private GdiplusStatus Restore(GraphicsState2 gstate)
      {
            return SetStatus(GdiplusNative.GdipRestoreGraphics(Handle, gstate));
      }

      /// <summary>
      /// The returned token is what Restore expects. Restoring an earlier token also drops any
      /// states saved after it.
      /// </summary>
      private GraphicsState2 Save()
      {
            GraphicsState2 state;
            SetStatus(GdiplusNative.GdipSaveGraphics(Handle, out state));
            return state;
      }

      // Used internally. Sets the native graphics handle.
      protected void SetHandle(GraphicsHandle handle)
      {
            // Overwrites the handle without deleting the previous one, so any native object it
            // held must be released first.
            this.Handle = handle;
      }

      /// <summary>
      /// Sets the offset for the rendering origin.
      /// </summary>
      /// <param name="x">x-coordinate of the rendering origin.</param>
      /// <param name="y">y-coordinate of the rendering origin.</param>
      /// <returns>Error status.</returns>
      public GdiplusStatus SetRenderingOrigin(int x, int y)
      {
            return SetStatus(GdiplusNative.GdipSetRenderingOrigin(Handle, x, y));
      }

      public GdiplusStatus SetSmoothingMode(SmoothingMode smoothingMode)
      {
            return SetStatus(GdiplusNative.GdipSetSmoothingMode(Handle,
                                                       smoothingMode));
      }

      /// <summary>
      /// Records the status of a graphics call if it reports an error.
      /// </summary>
      /// <param name="status">Error status returned by Windows GDI+.</param>
      /// <returns>Error status returned by Windows GDI+.</returns>
      protected GdiplusStatus SetStatus(GdiplusStatus status)
      {
            // Only failures are stored, so a later successful call never clears LastStatus. It
            // keeps the most recent error until GetLastStatus reads and resets it. The status is
            // returned unchanged either way.
            if (status != GdiplusStatus.Ok)
                  return LastStatus = status;
            else
                  return status;
      }

      /// <summary>
      /// Fills the rectangle as a vertical stack of bands whose heights come from extents. The
      /// first band gets the rounded top, the middle bands are square, and the last gets the
      /// rounded bottom, so the radius only shapes the outer corners. j walks palette entries and i
      /// walks extents. They differ by one when a leading solid band exists.
      /// </summary>
      private void FillVerticalGradient(InkPalette palette, System.Drawing.RectangleF rect, int[] extents, float radius)
      {
            int j = 0;
            int i = 0;
            // RectangleF is a struct, so rect is the caller's value copied. Moving it band by band
            // leaves the caller's rectangle untouched.
            rect.Height = (float)extents[i];
            BrushBase brush;
            // A first stop after 0 leaves the area above it as a solid band in that stop's colour.
            // A first stop at 0 means the first band already blends into the next stop, so j moves
            // past the interval it used up.
            if (palette.GetEntry(j).Position > 0)
            {
                  brush = new SolidBrushHandle(palette.GetEntry(j).Color);
            }
            else
            {
                  brush = new LinearGradientBrush(new FloatPoint(rect.X, rect.Y), new FloatPoint(rect.X, rect.Bottom),
                                                  palette.GetEntry(j).Color, palette.GetEntry(j + 1).Color);
                  j++;
            }
            i++;
            FillTopRoundedRect(brush, rect.X, rect.Y, rect.Width, rect.Height, radius);
            // Each band's brush is disposed as soon as its band is filled, so at most one native
            // brush is alive at a time.
            brush.Dispose();

            while (j < palette.Count - 1)
            {
                  // Stops sharing a position give a zero-height slot, so no fill is made for it. i
                  // and j still advance below, which keeps the two indexes in step. After a
                  // leading solid band j is still 0, and there is no earlier stop to compare.
                  if (j == 0 || palette.GetEntry(j - 1).Position != palette.GetEntry(j).Position)
                  {
                        // When the next stop is at 100, its interval is left for the final rounded
                        // band, so the loop ends here without using that slot.
                        if (palette.GetEntry(j + 1).Position >= 100)
                        {
                              j++;
                              break;
                        }
                        // Each middle band starts where the previous one ended. Because the
                        // extents sum to the full height, no gap or overlap builds up.
                        rect.Y = rect.Bottom;
                        rect.Height = (float)extents[i];

                        // The brush line runs one pixel past the band on both sides. This keeps
                        // the band's top and bottom rows inside the colour range instead of on the
                        // point where the gradient starts to repeat.
                        LinearGradientBrush band = new LinearGradientBrush(new FloatPoint(rect.X, rect.Y - 1f), new FloatPoint(rect.X, rect.Bottom + 1f),
                                                                          palette.GetEntry(j).Color, palette.GetEntry(j + 1).Color);
                        brush = band;
                        using (band) {
                              FillRectangleFromFloats(brush, rect.X, rect.Y, rect.Width, rect.Height);
                        }
                  }

                  j++;
                  i++;
            }
            // the last band gets the rounded bottom
            rect.Y = rect.Bottom;
            rect.Height = (float)extents[i];

            // A last stop before 100 leaves a trailing solid band in its colour. A last stop at
            // 100 makes the band blend from the previous stop, with the start point one pixel
            // above so the top row is not at the repeat point.
            if (palette.GetEntry(j).Position < 100)
            {
                  brush = new SolidBrushHandle(palette.GetEntry(j).Color);
            }
            else
            {
                  brush = new LinearGradientBrush(new FloatPoint(rect.X, rect.Y - 1f), new FloatPoint(rect.X, rect.Bottom),
                                                  palette.GetEntry(j - 1).Color, palette.GetEntry(j).Color);
            }
            FillBottomRoundedRect(brush, rect.X, rect.Y, rect.Width, rect.Height, radius);
            brush.Dispose();
      }

      /// <summary>
      /// Horizontal twin of FillVerticalGradient: bands run left to right. The first band goes
      /// through a path that rounds its left corners, the last through one that rounds its right
      /// corners, and the middle bands are square.
      /// </summary>
      private void FillHorizontalGradient(InkPalette palette, System.Drawing.RectangleF rect, int[] extents, float radius)
      {
            int j = 0;
            int i = 0;
            rect.Width = (float)extents[i];
            BrushBase brush;
            if (palette.GetEntry(j).Position > 0)
            {
                  brush = new SolidBrushHandle(palette.GetEntry(j).Color);
            }
            else
            {
                  // The brush axis runs from left to right across the first band's width, so the
                  // colour changes along x only.
                  brush = new LinearGradientBrush(new FloatPoint(rect.X, rect.Y), new FloatPoint(rect.Right, rect.Y),
                                                  palette.GetEntry(j).Color, palette.GetEntry(j + 1).Color);
                  j++;
            }
            i++;
            FillRoundedRectRight(brush, rect.X, rect.Y, rect.Width, rect.Height, radius);
            brush.Dispose();

            while (j < palette.Count - 1)
            {
                  if (j == 0 || palette.GetEntry(j - 1).Position != palette.GetEntry(j).Position)
                  {
                        if (palette.GetEntry(j + 1).Position >= 100)
                        {
                              j++;
                              break;
                        }
                        rect.X = rect.Right;
                        rect.Width = (float)extents[i];

                        // The brush line extends one pixel past each side of the band, so its
                        // leftmost and rightmost columns stay inside the colour range.
                        LinearGradientBrush band = new LinearGradientBrush(new FloatPoint(rect.X - 1f, rect.Y), new FloatPoint(rect.Right + 1f, rect.Y),
                                                                          palette.GetEntry(j).Color, palette.GetEntry(j + 1).Color);
                        brush = band;
                        using (band) {
                              FillRectangleFromFloats(brush, rect.X, rect.Y, rect.Width, rect.Height);
                        }
                  }

                  j++;
                  i++;
            }
            // the last band gets the rounded end
            rect.X = rect.Right;
            rect.Width = (float)extents[i];

            if (palette.GetEntry(j).Position < 100)
            {
                  brush = new SolidBrushHandle(palette.GetEntry(j).Color);
            }
            else
            {
                  brush = new LinearGradientBrush(new FloatPoint(rect.X - 1f, rect.Y), new FloatPoint(rect.Right, rect.Y),
                                                  palette.GetEntry(j - 1).Color, palette.GetEntry(j).Color);
            }
            FillRoundedRectLeft(brush, rect.X, rect.Y, rect.Width - 1f, rect.Height, radius);
            brush.Dispose();
      }

      /// <summary>
      /// Reached only when there are exactly two stops, at 0 and 100, so entries 0 and 1 span the
      /// full rectangle and a single brush covers it.
      /// </summary>
      private void FillSimpleGradient(InkPalette palette, System.Drawing.RectangleF rect, int[] extents, float radius)
      {
            FloatPoint p1 = new FloatPoint(rect.X, rect.Y);
            FloatPoint p2;

            if (palette.Mode == InkMode.TopToBottom)
            {
                  p2 = new FloatPoint(rect.X, rect.Bottom);
            }
            else if (palette.Mode == InkMode.LeftToRight)
            {
                  p2 = new FloatPoint(rect.Right, rect.Y);
            }
            else
            {
                  p2 = new FloatPoint(0f, (extents[0] + radius));
            }

            // using disposes the native brush once the fill returns, including when the fill
            // throws.
            using (LinearGradientBrush brush = new LinearGradientBrush(p1, p2, palette.GetEntry(0).Color, palette.GetEntry(1).Color)) {
                  FillRoundedRect(brush, rect.X, rect.Y, rect.Width, rect.Height, radius);
            }
      }

      /// <summary>
      /// Splits the gradient's length into whole-pixel bands: height for Vertical, width for
      /// Horizontal. There is one band per interval between neighbouring colour stops. A leading
      /// band is added when the first stop sits after 0, and a trailing band when the last stop
      /// sits before 100. Positions are read as percentages, so they are expected to lie in 0..100
      /// in ascending order. A descending pair gives a negative band size.
      /// </summary>
      private int[] GetGradientExtents(InkPalette palette, System.Drawing.RectangleF rect)
      {
            int j = 0;
            int i = 0;

            // A null palette, or one with fewer than two entries, has no interval to blend across.
            // The short-circuit keeps Count from being read on null. The message text comes from
            // the resource manager set up in the constructor.
            if (palette == null || palette.Count < 2)
            {
                  throw new ArgumentException(resources.GetString(Messages.GetString(445985884)));
            }

            // Example: stops at 20, 60 and 100 give 2 intervals plus a leading band, so 3 slots.
            // Stops at exactly 0 and 100 give a single slot, which FillGradientRect treats as the
            // plain two-colour case.
            int count = palette.Count - 1;

            if (palette.GetEntry(0).Position > 0)
            {
                  count++;
            }
            if (palette.GetEntry(palette.Count - 1).Position < 100)
            {
                  count++;
            }

            // With any mode other than Vertical or Horizontal, no branch below writes to the
            // array, so every slot stays zero.
            int[] extents = new int[count];

            // The leading band covers 0 up to the first stop and is later filled solid in that
            // stop's colour. From here on j is the slot index and runs one ahead of the palette
            // index.
            if (palette.GetEntry(j).Position > 0)
            {
                  if (palette.Mode == InkMode.TopToBottom)
                  {
                        // Example: height 50 with a first stop at 20 gives round(50 * 20 / 100) =
                        // 10. i keeps the running total of pixels handed out so far.
                        extents[j] = (int)Math.Round((double)rect.Height * (double)palette.GetEntry(j).Position / 100d);
                        i += extents[j];
                  }
                  else if (palette.Mode == InkMode.LeftToRight)
                  {
                        extents[j] = (int)Math.Round((double)rect.Width * (double)palette.GetEntry(j).Position / 100d);
                        i += extents[j];
                  }
                  j++;
            }

            int temp = 0;
            // One slot per pair of neighbouring stops, sized from the difference of their
            // positions. Two stops at the same position give a zero-size slot, which the fill
            // loops step over without drawing.
            while (temp < palette.Count - 1)
            {
                  if (palette.Mode == InkMode.TopToBottom)
                  {
                        // Math.Round rounds halves to even. Height 33 with stops 0, 50, 100 gives
                        // round(16.5) = 16 for both intervals, which leaves one pixel for the
                        // remainder step below.
                        extents[j] = (int)Math.Round((double)rect.Height * (double)(palette.GetEntry(temp + 1).Position - palette.GetEntry(temp).Position) / 100d);
                  }
                  else if (palette.Mode == InkMode.LeftToRight)
                  {
                        extents[j] = (int)Math.Round((double)rect.Width * (double)(palette.GetEntry(temp + 1).Position - palette.GetEntry(temp).Position) / 100d);
                  }
                  i += extents[j];

                  temp++;
                  j++;
            }

            // Rounding can leave the bands summing to more or less than the full length. The last
            // slot absorbs the difference, so the bands always tile the whole rectangle. When the
            // last stop is before 100, the last slot is the trailing band and is set to the
            // remainder outright. Example: height 50 with stops 0 and 40 gives 20, then 30.
            if (palette.GetEntry(palette.Count - 1).Position < 100)
            {
                  int index = extents.Length - 1;
                  if (palette.Mode == InkMode.TopToBottom)
                  {
                        extents[index] = (int)(rect.Height - i);
                  }
                  else if (palette.Mode == InkMode.LeftToRight)
                  {
                        extents[index] = (int)(rect.Width - i);
                  }
            }
            else
            {
                  // When the last stop is at 100, the remainder is added to the final interval
                  // instead. In the 33-pixel example, 16 + 1 gives the result [16, 17].
                  int index = extents.Length - 1;
                  if (palette.Mode == InkMode.TopToBottom)
                  {
                        extents[index] += (int)(rect.Height - i);
                  }
                  else if (palette.Mode == InkMode.LeftToRight)
                  {
                        extents[index] += (int)(rect.Width - i);
                  }
            }
            return extents;
      }

      // Rounding of chosen corners only.

	public void DrawRoundedRectangle(NativePen pen, float x, float y, float width, float height, RectangleSides sides, float radius)
	{
		DrawRoundedRectangle(pen, new RectangleF(x, y, width, height), sides, radius);
	}

	public void DrawRoundedRectangle(NativePen pen, RectangleF rect, RectangleSides sides, float radius)
	{
		if (!rect.IsEmpty)
		{
			VectorPath path = CreateRoundedRectanglePath(new Bounds(rect.X, rect.Y, rect.Width, rect.Height), sides, radius);
			DrawPath(pen, path);
			path.Dispose();
		}
	}

	public void FillRoundedRectangle(Brush2 brush, float x, float y, float width, float height, RectangleSides sides, float radius)
	{
		Bounds rect = new Bounds(x, y, width, height);
		VectorPath path = CreateRoundedRectanglePath(rect, sides, radius);
		FillPath(brush, path);
		path.Dispose();
	}

	/// <summary>
	/// Chooses the fill path: a single brush when GetGradientExtents returns one band, a horizontal
	/// band fill for left-to-right, and a vertical band fill for every other direction.
	/// GetGradientExtents throws ArgumentException when gradient is null or has fewer than two stops.
	/// </summary>
	public void FillGradientRoundedRectangle(ItemCollection gradient, float x, float y, float width, float height, RectangleSides sides, float radius)
	{
		RectangleF rect = new RectangleF(x, y, width, height);
		int[] ratio = GetGradientExtents(gradient, rect);
		if (ratio.Length == 1)
		{
			FillSingleGradient(gradient, rect, ratio, sides, radius);
			return;
		}
		if (gradient.Mode == EvreRex.MessageBox.GradientFillDirection.LeftToRight)
		{
			FillHorizontalGradient(gradient, rect, ratio, sides, radius);
			return;
		}
		FillVerticalGradient(gradient, rect, ratio, sides, radius);
	}

	/// <summary>
	/// Walks the rectangle clockwise from the top-left corner. Each flag tested in turn picks a
	/// quarter arc, or a straight edge when that flag is absent. A radius of zero or less, or no
	/// sides, gives a plain rectangle.
	/// </summary>
	private VectorPath CreateRoundedRectanglePath(Bounds rect, RectangleSides sides, float radius)
	{
		VectorPath path = new VectorPath();

		if (radius <= 0.0F || sides == 0)
		{
			path.AddRectangle(rect);
			path.CloseFigure();
			return path;
		}

		float diameter = GetCorrectRadius(rect, sides, radius);
		// The same arc box is moved corner by corner, so the order of the X and Y updates below
		// sets which corner each arc lands on.
		Bounds arc = new Bounds(rect.X, rect.Y, diameter, diameter);

		if ((sides & RectangleSides.TopLeft) == RectangleSides.TopLeft)
			path.AddArc(arc, 180, 90);
		else
			path.AddLine(rect.X, rect.Y, rect.GetRight() - diameter / 2.0F, rect.Y);

		arc.X = rect.GetRight() - diameter;
		if ((sides & RectangleSides.TopRight) == RectangleSides.TopRight)
			path.AddArc(arc, 270, 90);
		else
			path.AddLine(rect.GetRight(), rect.Y, rect.GetRight(), rect.GetBottom() - diameter / 2.0F);

		arc.Y = rect.GetBottom() - diameter;
		if ((sides & RectangleSides.BottomRight) == RectangleSides.BottomRight)
			path.AddArc(arc, 0, 90);
		else
			path.AddLine(rect.GetRight(), rect.GetBottom(), rect.X + diameter / 2.0F, rect.GetBottom());

		arc.X = rect.X;
		if ((sides & RectangleSides.BottomLeft) == RectangleSides.BottomLeft)
			path.AddArc(arc, 90, 90);
		else
			path.AddLine(rect.X, rect.GetBottom(), rect.X, rect.Y + diameter / 2.0F);

		path.CloseFigure();
		return path;
	}

	/// <summary>
	/// Fills top to bottom in bands. The first band keeps only the Left and Right flags of the
	/// requested sides, and the last band keeps only Top and Bottom. Middle bands are plain
	/// rectangles. Band heights come from ratio in order, so ratio must be the output of
	/// GetGradientExtents for the same gradient and rect.
	/// </summary>
	private void FillVerticalGradient(ItemCollection gradient, RectangleF rect, int[] ratio, RectangleSides sides, float radius)
	{
		int colorIndex = 0;
		int ratioIndex = 0;

		rect.Height = ratio[ratioIndex];
		Brush2 brush;
		// A first stop past zero means ratio[0] is a solid lead-in band. Otherwise the first band
		// already blends the first two stops, and colorIndex moves on past that pair.
		if (gradient.GetEntry(colorIndex).Position > 0)
		{
			brush = new SolidBrushHandle(gradient.GetEntry(colorIndex).Color);
		}
		else
		{
			brush = new LinearGradientBrush(new FloatPoint(rect.X, rect.Y), new FloatPoint(rect.X, rect.Bottom), gradient.GetEntry(colorIndex).Color, gradient.GetEntry(colorIndex + 1).Color);
			colorIndex++;
		}
		ratioIndex++;

		// The flag subset passed for each band decides which corners that band rounds in
		// CreateRoundedRectanglePath.
		RectangleSides curSides = sides & (RectangleSides.TopLeft | RectangleSides.TopRight);
		if (!rect.IsEmpty)
			FillRoundedRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height, curSides, radius);
		brush.Dispose();

		while (colorIndex < gradient.Count - 1)
		{
			// After a solid lead-in band colorIndex is still 0, and there is no earlier stop to
			// compare.
			if (colorIndex == 0 || gradient.GetEntry(colorIndex - 1).Position != gradient.GetEntry(colorIndex).Position)
			{
				// A pair that ends at 100 is left for the final band, which rounds the outer
				// corners. Breaking here moves colorIndex onto that last stop.
				if (gradient.GetEntry(colorIndex + 1).Position >= 100)
				{
					colorIndex++;
					break;
				}

				rect.Y = rect.Bottom;
				rect.Height = ratio[ratioIndex];
				// The brush reaches one pixel past each edge of the band, so the colour ramp
				// covers the band fully.
				LinearGradientBrush bandBrush = new LinearGradientBrush(new FloatPoint(rect.X, rect.Y - 1f), new FloatPoint(rect.X, rect.Bottom + 1f), gradient.GetEntry(colorIndex).Color, gradient.GetEntry(colorIndex + 1).Color);
				brush = bandBrush;
				using (bandBrush)
				{
					if (!rect.IsEmpty)
						FillRectangleFromFloats(brush, rect.X, rect.Y, rect.Width, rect.Height);
				}
			}
			colorIndex++;
			ratioIndex++;
		}

		rect.Y = rect.Bottom;
		rect.Height = ratio[ratioIndex];
		// A last stop below 100 means the tail is solid in that colour. A last stop at 100 means
		// the tail band blends from the previous stop up to it.
		if (gradient.GetEntry(colorIndex).Position < 100)
		{
			brush = new SolidBrushHandle(gradient.GetEntry(colorIndex).Color);
		}
		else
		{
			brush = new LinearGradientBrush(new FloatPoint(rect.X, rect.Y - 1f), new FloatPoint(rect.X, rect.Bottom), gradient.GetEntry(colorIndex - 1).Color, gradient.GetEntry(colorIndex).Color);
		}

		curSides = sides & (RectangleSides.BottomLeft | RectangleSides.BottomRight);
		if (!rect.IsEmpty)
			FillRoundedRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height, curSides, radius);
		brush.Dispose();
	}

	/// <summary>
	/// The same band algorithm as FillVerticalGradient, run left to right along the width. The
	/// first band keeps only Left and Top, and the last band keeps only Right and Bottom.
	/// </summary>
	private void FillHorizontalGradient(ItemCollection gradient, RectangleF rect, int[] ratio, RectangleSides sides, float radius)
	{
		int colorIndex = 0;
		int ratioIndex = 0;

		rect.Width = ratio[ratioIndex];
		Brush2 brush;
		if (gradient.GetEntry(colorIndex).Position > 0)
		{
			brush = new SolidBrushHandle(gradient.GetEntry(colorIndex).Color);
		}
		else
		{
			brush = new LinearGradientBrush(new FloatPoint(rect.X, rect.Y), new FloatPoint(rect.Right, rect.Y), gradient.GetEntry(colorIndex).Color, gradient.GetEntry(colorIndex + 1).Color);
			colorIndex++;
		}
		ratioIndex++;

		RectangleSides curSides = sides & (RectangleSides.TopLeft | RectangleSides.BottomLeft);
		if (!rect.IsEmpty)
			FillRoundedRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height, curSides, radius);
		brush.Dispose();

		while (colorIndex < gradient.Count - 1)
		{
			// As in the vertical fill, colorIndex is still 0 after a solid lead-in band.
			if (colorIndex == 0 || gradient.GetEntry(colorIndex - 1).Position != gradient.GetEntry(colorIndex).Position)
			{
				if (gradient.GetEntry(colorIndex + 1).Position >= 100)
				{
					colorIndex++;
					break;
				}

				rect.X = rect.Right;
				rect.Width = ratio[ratioIndex];
				// The brush reaches one pixel past the band's left and right edges, so the ramp
				// covers the band fully.
				LinearGradientBrush bandBrush = new LinearGradientBrush(new FloatPoint(rect.X - 1f, rect.Y), new FloatPoint(rect.Right + 1f, rect.Y), gradient.GetEntry(colorIndex).Color, gradient.GetEntry(colorIndex + 1).Color);
				brush = bandBrush;
				using (bandBrush)
				{
					if (!rect.IsEmpty)
						FillRectangleFromFloats(brush, rect.X, rect.Y, rect.Width, rect.Height);
				}
			}
			colorIndex++;
			ratioIndex++;
		}

		rect.X = rect.Right;
		rect.Width = ratio[ratioIndex];
		if (gradient.GetEntry(colorIndex).Position < 100)
		{
			brush = new SolidBrushHandle(gradient.GetEntry(colorIndex).Color);
		}
		else
		{
			brush = new LinearGradientBrush(new FloatPoint(rect.X - 1f, rect.Y), new FloatPoint(rect.Right, rect.Y), gradient.GetEntry(colorIndex - 1).Color, gradient.GetEntry(colorIndex).Color);
		}

		curSides = sides & (RectangleSides.TopRight | RectangleSides.BottomRight);
		if (!rect.IsEmpty)
			FillRoundedRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height, curSides, radius);
		brush.Dispose();
	}

	/// <summary>
	/// Used when ratio has one entry, so a single brush spans the whole shape from the first stop's
	/// colour to the second.
	/// </summary>
	private void FillSingleGradient(ItemCollection gradient, RectangleF rect, int[] ratio, RectangleSides sides, float radius)
	{
		FloatPoint start = new FloatPoint(rect.X, rect.Y);
		FloatPoint end;
		if (gradient.Mode == EvreRex.MessageBox.GradientFillDirection.TopToBottom)
		{
			end = new FloatPoint(rect.X, rect.Bottom);
		}
		else if (gradient.Mode == EvreRex.MessageBox.GradientFillDirection.LeftToRight)
		{
			end = new FloatPoint(rect.Right, rect.Y);
		}
		else
		{
			// Any other direction ends the ramp at a fixed point based on the first band size plus
			// the radius, not on the rect.
			end = new FloatPoint(0f, ratio[0] + radius);
		}

		using (LinearGradientBrush brush = new LinearGradientBrush(start, end, gradient.GetEntry(0).Color, gradient.GetEntry(1).Color))
		{
			if (!rect.IsEmpty)
				FillRoundedRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height, sides, radius);
		}
	}

	/// <summary>
	/// Works out the arc diameter for a partly rounded rectangle so the arcs fit inside rect. For
	/// each axis, when only one side along it is rounded and the axis is shorter than 2 * radius,
	/// the diameter may grow to twice that length. Otherwise the diameter is capped at the length
	/// itself. Example: height 10, radius 8, Left only gives d = 16; the same with AllSides gives d
	/// = 10.
	/// </summary>
	private float GetCorrectRadius(Bounds rect, RectangleSides sides, float radius)
	{
		float d = 2 * radius;
		if (rect.Height < 2 * radius &&
			((((sides & RectangleSides.TopLeft) == RectangleSides.TopLeft) ||
			((sides & RectangleSides.TopRight) == RectangleSides.TopRight)) &&
			((sides & (RectangleSides.BottomLeft | RectangleSides.BottomRight)) == 0) ||
			(((sides & RectangleSides.BottomLeft) == RectangleSides.BottomLeft) ||
			((sides & RectangleSides.BottomRight) == RectangleSides.BottomRight)) &&
			((sides & (RectangleSides.TopLeft | RectangleSides.TopRight)) == 0)))
		{
			if (rect.Height < radius)
				d = rect.Height * 2;
			else
				d = 2 * radius;
		}
		else if (d > rect.Height)
			d = rect.Height;


		if (rect.Width < 2 * radius &&
			((((sides & RectangleSides.TopLeft) == RectangleSides.TopLeft) ||
			((sides & RectangleSides.BottomLeft) == RectangleSides.BottomLeft)) &&
			((sides & (RectangleSides.TopRight | RectangleSides.BottomRight)) == 0) ||
			(((sides & RectangleSides.BottomRight) == RectangleSides.BottomRight) ||
			((sides & RectangleSides.TopRight) == RectangleSides.TopRight)) &&
			((sides & (RectangleSides.BottomLeft | RectangleSides.TopLeft)) == 0)))
		{
			// The width rule only lowers d, so a bound already set by the height check is kept.
			if (rect.Width < radius)
			{
				if (d > rect.Width * 2)
					d = rect.Width * 2;
			}
			else
			{
				if (d > 2 * radius)
					d = 2 * radius;
			}
		}
		else if (d > rect.Width)
			d = rect.Width;

		return d;
	}

      #endregion
}
