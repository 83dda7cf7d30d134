/*
 * Draws an elliptical ring whose stroke color runs through a gradient along the arc from
 * StartAngle to EndAngle. It does this by cutting the sweep into short arc pieces and stroking
 * each piece with one solid color. A change to size, angles, stroke, stops, resolution or caps
 * invalidates the visual. OnRender then works out the piece count and asks
 * GetMultiSegmentColorList for exactly that many colors. It finds each piece's ends with
 * GetPointOnEllipse. The color helpers interpolate linearly between stops and hold the first or
 * last stop color outside the stop offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace TELBELIO.CalleRen.Demo.Controls
{
    [ContentProperty("GradientStops")]
    public class GradientCircle : Control
    {
        /// <summary>
        /// Angles are in degrees from the positive X axis. Because screen Y points down, 90 is the
        /// bottom of the ellipse and increasing angles move clockwise.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register("StartAngle", typeof(double), typeof(GradientCircle), new PropertyMetadata(default(double)));
        public double StartAngle
        {
            get
            {
                return (double)GetValue(StartAngleProperty);
            }
            set
            {
                SetValue(StartAngleProperty, value);
            }
        }

        public static readonly DependencyProperty EndAngleProperty = DependencyProperty.Register("EndAngle", typeof(double), typeof(GradientCircle), new PropertyMetadata(default(double)));
        public double EndAngle
        {
            get
            {
                return (double)GetValue(EndAngleProperty);
            }
            set
            {
                SetValue(EndAngleProperty, value);
            }
        }

        /// <summary>
        /// No default collection is given, so this starts null and OnRender draws nothing until
        /// stops are assigned.
        /// </summary>
        public static readonly DependencyProperty GradientStopsProperty = DependencyProperty.Register("GradientStops", typeof(GradientStopCollection), typeof(GradientCircle), new PropertyMetadata());
        public GradientStopCollection GradientStops
        {
            get
            {
                return (GradientStopCollection)GetValue(GradientStopsProperty);
            }
            set
            {
                SetValue(GradientStopsProperty, value);
            }
        }


        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(GradientCircle), new PropertyMetadata(10.0d));
        public double StrokeThickness
        {
            get
            {
                return (double)GetValue(StrokeThicknessProperty);
            }
            set
            {
                SetValue(StrokeThicknessProperty, value);
            }
        }

        /// <summary>
        /// Resolution is the angular size of one piece in degrees. A new value above 180 is set
        /// back to the old value from inside this callback, which runs the callback again with the
        /// accepted old value.
        /// </summary>
        public static readonly DependencyProperty ResolutionProperty = DependencyProperty.Register("Resolution", typeof(double), typeof(GradientCircle), new PropertyMetadata(1.0d, (s, e) =>
        {
            GradientCircle gc = s as GradientCircle;
            if (gc != null)
            {
                if ((double)e.NewValue > 180.0)
                {
                    gc.Resolution = (double)e.OldValue;
                }
            }
        }));
        public double Resolution
        {
            get
            {
                return (double)GetValue(ResolutionProperty);
            }
            set
            {
                SetValue(ResolutionProperty, value);
            }
        }

        public static readonly DependencyProperty StrokeStartLineCapProperty = DependencyProperty.Register("StrokeStartLineCap", typeof(PenLineCap), typeof(GradientCircle), new PropertyMetadata(PenLineCap.Flat));
        public PenLineCap StrokeStartLineCap
        {
            get
            {
                return (PenLineCap)GetValue(StrokeStartLineCapProperty);
            }
            set
            {
                SetValue(StrokeStartLineCapProperty, value);
            }
        }

        public static readonly DependencyProperty StrokeEndLineCapProperty = DependencyProperty.Register("StrokeEndLineCap", typeof(PenLineCap), typeof(GradientCircle), new PropertyMetadata(PenLineCap.Flat));
        public PenLineCap StrokeEndLineCap
        {
            get
            {
                return (PenLineCap)GetValue(StrokeEndLineCapProperty);
            }
            set
            {
                SetValue(StrokeEndLineCapProperty, value);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // OnRender reads every one of these, so a change to any of them redraws. Other
            // properties fall through to the base behavior only.
            if (e.Property == WidthProperty ||
                e.Property == HeightProperty ||
                e.Property == StartAngleProperty ||
                e.Property == EndAngleProperty ||
                e.Property == StrokeThicknessProperty ||
                e.Property == GradientStopsProperty ||
                e.Property == ResolutionProperty ||
                e.Property == StrokeStartLineCapProperty ||
                e.Property == StrokeEndLineCapProperty)
            {
                InvalidateVisual();
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // An empty sweep, no stops or zero thickness draws nothing. The later color lookup
            // relies on at least one stop existing.
            if (StartAngle == EndAngle ||
                GradientStops == null || GradientStops.Count == 0 ||
                StrokeThickness == 0)
            {
                return;
            }

            if (double.IsNaN(ActualWidth) || double.IsNaN(ActualHeight) ||
                ActualWidth == 0 || ActualHeight == 0)
            {
                return;
            }

            // A stroke wider than the control is shrunk to half the smaller side. For example, a
            // 30 by 40 control with thickness 50 gets 15. Setting the property goes through
            // OnPropertyChanged and invalidates again.
            if (ActualWidth < StrokeThickness ||
                ActualHeight < StrokeThickness)
            {
                StrokeThickness = Math.Min(ActualWidth / 2.0d, ActualHeight / 2.0d);
            }

            // For example, Start 0, End 25 and Resolution 10 give ceil(2.5) = 3 pieces.
            int count = (int)Math.Ceiling(Math.Abs((EndAngle - StartAngle) / Resolution));
            // The boundaries built there start at 0 and end at count, so the list has exactly
            // count colors and colorList[i] is valid for every piece.
            List<Color> colorList = GetMultiSegmentColorList(GradientStops, count);
            // This becomes the arc's sweep flag, where 1 draws clockwise on screen and 0
            // counterclockwise. The step sign below follows it.
            int sweepDirection = EndAngle > StartAngle ? 1 : 0;
            double drawingResolution = sweepDirection == 1 ? Resolution : -Resolution;

            for (int i = 0; i < count; i++)
            {
                // Each piece starts half a degree back into the previous one, so adjacent pieces
                // overlap and no seam shows. The first piece therefore begins at StartAngle minus
                // 0.5 going forward, or plus 0.5 going backward.
                double startAngle = StartAngle + i * drawingResolution + (drawingResolution > 0 ? -0.5 : 0.5);
                // The last piece is clamped to EndAngle. With the 0 to 25 example, piece 2 ends at
                // min(30, 25) = 25 instead of 30.
                double endAngle = drawingResolution > 0 ? Math.Min(StartAngle + (i + 1) * drawingResolution, EndAngle) : Math.Max(StartAngle + (i + 1) * drawingResolution, EndAngle);

                double halfStroke = StrokeThickness / 2.0d;
                // These are the semi-axes of the stroke's centerline, inset by half the stroke so
                // the outer edge touches the control bounds. The center sits at semi-axis plus
                // half stroke.
                double majorSemiAxis = (ActualWidth - StrokeThickness) / 2.0d;
                double minorSemiAxis = (ActualHeight - StrokeThickness) / 2.0d;

                Point startPoint = GetPointOnEllipse(majorSemiAxis, minorSemiAxis, startAngle);
                Point endPoint = GetPointOnEllipse(majorSemiAxis, minorSemiAxis, endAngle);

                // GetPointOnEllipse returns points relative to the ellipse center, so they are
                // shifted to the center here. Invariant formatting keeps the decimal points
                // parseable by the path syntax on any culture. The arc uses rotation 0 and the
                // small-arc flag.
                Geometry geometry = Geometry.Parse(FormattableString.Invariant($"M{startPoint.X + majorSemiAxis + halfStroke},{startPoint.Y + minorSemiAxis + halfStroke} ")
                    + FormattableString.Invariant($"A{majorSemiAxis},{minorSemiAxis} ")
                    + FormattableString.Invariant($"0,0,{sweepDirection} ")
                    + FormattableString.Invariant($"{endPoint.X + majorSemiAxis + halfStroke},{endPoint.Y + minorSemiAxis + halfStroke}"));

                Pen pen = new Pen(new SolidColorBrush(colorList[i]), StrokeThickness);
                // Caps go only on the outer ends; inner joins stay flat so overlaps do not show.
                // A single segment gets both caps.
                if (i == 0)
                {
                    pen.StartLineCap = StrokeStartLineCap;
                }
                if (i == count - 1)
                {
                    pen.EndLineCap = StrokeEndLineCap;
                }

                drawingContext.DrawGeometry(null, pen, geometry);
            }
        }

        /// <summary>
        /// Each channel steps linearly from startColor. For example, R from 0 to 100 with count 4
        /// gives 0, 25, 50, 75. With isIncludingEndColor the divisor is count - 1, giving 0, 33,
        /// 66, 100. A count of 0 returns an empty list.
        /// </summary>
        public static List<Color> GetSingleSegmentColorList(Color startColor, Color endColor, int count, bool isIncludingEndColor = false)
        {
            List<Color> colorList = new List<Color>();

            int a = endColor.A - startColor.A;
            int r = endColor.R - startColor.R;
            int g = endColor.G - startColor.G;
            int b = endColor.B - startColor.B;

            for (int i = 0; i < count; i++)
            {
                // The cast to int truncates toward zero, which is why the example above gives 33
                // and 66 rather than rounded values.
                Color color = Color.FromArgb((byte)(startColor.A + (int)(i / (double)(isIncludingEndColor ? count - 1 : count) * a)), (byte)(startColor.R + (int)(i / (double)(isIncludingEndColor ? count - 1 : count) * r)), (byte)(startColor.G + (int)(i / (double)(isIncludingEndColor ? count - 1 : count) * g)), (byte)(startColor.B + (int)(i / (double)(isIncludingEndColor ? count - 1 : count) * b)));
                colorList.Add(color);
            }

            return colorList;
        }

        /// <summary>
        /// Stops are sorted by offset, and each offset clamped to 0..1 becomes a piece index. For
        /// example, 10 pieces with red at 0.25 and blue at 0.75 give boundaries [0, 2, 7, 10] and
        /// colors [red, red, blue, blue]. That yields 2 red, 5 red-to-blue and 3 blue pieces.
        /// </summary>
        public static List<Color> GetMultiSegmentColorList(GradientStopCollection gradientStopCollection, int totalCount)
        {
            List<int> countList = new List<int>();
            List<Color> colorList = new List<Color>();
            foreach (GradientStop stop in gradientStopCollection.OrderBy(a => a.Offset))
            {
                colorList.Add(stop.Color);

                double value = Math.Max(0, stop.Offset);
                value = Math.Min(1, value);

                // Truncation means stops with close offsets can share a boundary. That gives a
                // zero-length segment that adds no colors.
                countList.Add((int)(totalCount * value));
            }

            // Padding with the first and last colors keeps the ends solid and makes the boundaries
            // always span 0 to totalCount.
            if (countList.First() != 0)
            {
                countList.Insert(0, 0);
                colorList.Insert(0, colorList.First());
            }

            if (countList.Last() != totalCount)
            {
                countList.Add(totalCount);
                colorList.Add(colorList.Last());
            }

            var cList = new List<Color>();
            for (int i = 0; i < countList.Count - 1; i++)
            {
                int segmentCount = countList[i + 1] - countList[i];
                // Only the final segment includes its end color. Inner segments stop one step
                // short because the next segment begins with that color.
                List<Color> segmentColorList = GetSingleSegmentColorList(colorList[i], colorList[i + 1], segmentCount, i == countList.Count - 2);
                cList.AddRange(segmentColorList);
            }

            return cList;
        }

        public static double GetRadian(double angle)
        {
            return angle / 180 * Math.PI;
        }

        /// <summary>
        /// Returns, relative to the center, where the ray at angle meets the ellipse with
        /// horizontal semi-axis majorAxis and vertical semi-axis minorAxis. Angle is the ray's
        /// polar angle, not the ellipse parameter.
        /// </summary>
        public static Point GetPointOnEllipse(double majorAxis, double minorAxis, double angle)
        {
            Point result = new Point();

            // Tan is unbounded at 90 and 270, so those angles and their 360-degree equivalents
            // such as 450 or -270 are answered directly.
            if ((90 - angle) % 360 == 0)
            {
                result.X = 0;
                result.Y = minorAxis;
            }
            else if ((270 - angle) % 360 == 0)
            {
                result.X = 0;
                result.Y = -minorAxis;
            }
            else
            {
                var radian = GetRadian(angle);
                // This comes from substituting y = x·tan into x²/a² + y²/b² = 1. For a = b = 10 at
                // angle 0 it gives x = 100 / sqrt(100) = 10.
                result.X = majorAxis * minorAxis / Math.Sqrt(Math.Pow(minorAxis, 2) + Math.Pow(majorAxis * Math.Tan(radian), 2));
                // The formula yields only the magnitude, so the cosine's sign puts the point on
                // the left half for angles between 90 and 270.
                result.X *= Math.Cos(radian) > 0 ? 1 : -1;
                result.Y = result.X * Math.Tan(radian);
            }

            return result;
        }
    }
}
