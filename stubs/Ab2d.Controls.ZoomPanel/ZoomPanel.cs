// Stands in for Ab2d.Controls.ZoomPanel (not served): a content control that zooms and pans its
// content. ZoomFactor 1 shows the content as laid out; CenterPosition is where the content's centre
// sits, as a fraction of the panel's width and height (0.5, 0.5 is centred). In Move mode a drag
// pans; in ZoomIn mode a click zooms in on the clicked point; the wheel zooms in either mode.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Ab2d.Controls
{
    public class ViewboxChangedRoutedEventArgs : RoutedEventArgs
    {
        public ViewboxChangedRoutedEventArgs(RoutedEvent routedEvent, Rect oldViewbox, Rect newViewbox)
            : base(routedEvent)
        {
            OldViewbox = oldViewbox;
            NewViewbox = newViewbox;
        }

        /// <summary>The visible part of the content, in fractions of its size.</summary>
        public Rect OldViewbox { get; }

        public Rect NewViewbox { get; }
    }

    public delegate void ViewboxChangedRoutedEventHandler(object sender, ViewboxChangedRoutedEventArgs e);

    public class ZoomPanel : ContentControl
    {
        public enum ZoomModeType
        {
            None,
            Move,
            ZoomIn
        }

        private const double MinZoom = 0.1;
        private const double MaxZoom = 50;
        private static readonly Duration AnimationDuration = new Duration(TimeSpan.FromMilliseconds(250));

        public static readonly RoutedEvent ViewboxChangedEvent = EventManager.RegisterRoutedEvent(
            "ViewboxChanged", RoutingStrategy.Bubble, typeof(ViewboxChangedRoutedEventHandler), typeof(ZoomPanel));

        private readonly ScaleTransform _scale = new ScaleTransform();
        private readonly TranslateTransform _translate = new TranslateTransform();
        private Point? _dragStart;
        private Point _dragStartCentre;

        public ZoomPanel()
        {
            ClipToBounds = true;
            Background = Brushes.Transparent;
            ZoomMode = ZoomModeType.Move;
            ZoomFactor = 1;
            CenterPosition = new Point(0.5, 0.5);
            SizeChanged += (s, e) => Apply(false);
        }

        public event ViewboxChangedRoutedEventHandler ViewboxChanged
        {
            add { AddHandler(ViewboxChangedEvent, value); }
            remove { RemoveHandler(ViewboxChangedEvent, value); }
        }

        public ZoomModeType ZoomMode { get; set; }

        public double ZoomFactor { get; private set; }

        public Point CenterPosition { get; private set; }

        /// <summary>The visible part of the content, in fractions of its size.</summary>
        public Rect Viewbox => new Rect(0.5 - CenterPosition.X / ZoomFactor, 0.5 - CenterPosition.Y / ZoomFactor, 1 / ZoomFactor, 1 / ZoomFactor);

        public void SetZoomNow(Point centerPosition, double zoomFactor)
        {
            Change(centerPosition, zoomFactor, false);
        }

        public void SetZoom(Point centerPosition, double zoomFactor)
        {
            Change(centerPosition, zoomFactor, true);
        }

        public void Reset()
        {
            SetZoom(new Point(0.5, 0.5), 1);
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (oldContent is UIElement oldElement)
            {
                oldElement.RenderTransform = Transform.Identity;
            }
            if (newContent is UIElement element)
            {
                element.RenderTransform = new TransformGroup { Children = { _scale, _translate } };
            }
            Apply(false);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            var p = e.GetPosition(this);
            if (ZoomMode == ZoomModeType.Move)
            {
                _dragStart = p;
                _dragStartCentre = CenterPosition;
                CaptureMouse();
            }
            else if (ZoomMode == ZoomModeType.ZoomIn && ActualWidth > 0 && ActualHeight > 0)
            {
                // The clicked point of the content moves to the middle of the panel.
                double zoom = Math.Min(MaxZoom, ZoomFactor * 1.5);
                double x = 0.5 - (p.X / ActualWidth - CenterPosition.X) * zoom / ZoomFactor;
                double y = 0.5 - (p.Y / ActualHeight - CenterPosition.Y) * zoom / ZoomFactor;
                SetZoom(new Point(x, y), zoom);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragStart.HasValue && ActualWidth > 0 && ActualHeight > 0)
            {
                var p = e.GetPosition(this);
                var centre = new Point(_dragStartCentre.X + (p.X - _dragStart.Value.X) / ActualWidth,
                                       _dragStartCentre.Y + (p.Y - _dragStart.Value.Y) / ActualHeight);
                SetZoomNow(centre, ZoomFactor);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (_dragStart.HasValue)
            {
                _dragStart = null;
                ReleaseMouseCapture();
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (ZoomMode != ZoomModeType.None)
            {
                SetZoomNow(CenterPosition, e.Delta > 0 ? ZoomFactor * 1.1 : ZoomFactor / 1.1);
            }
        }

        private void Change(Point centerPosition, double zoomFactor, bool animate)
        {
            var oldViewbox = Viewbox;
            ZoomFactor = Math.Max(MinZoom, Math.Min(MaxZoom, zoomFactor));
            CenterPosition = centerPosition;
            Apply(animate);
            RaiseEvent(new ViewboxChangedRoutedEventArgs(ViewboxChangedEvent, oldViewbox, Viewbox));
        }

        /// <summary>
        /// Scales the content about the panel's middle, then moves its centre to CenterPosition.
        /// </summary>
        private void Apply(bool animate)
        {
            _scale.CenterX = ActualWidth / 2;
            _scale.CenterY = ActualHeight / 2;
            SetOrAnimate(_scale, ScaleTransform.ScaleXProperty, ZoomFactor, animate);
            SetOrAnimate(_scale, ScaleTransform.ScaleYProperty, ZoomFactor, animate);
            SetOrAnimate(_translate, TranslateTransform.XProperty, (CenterPosition.X - 0.5) * ActualWidth, animate);
            SetOrAnimate(_translate, TranslateTransform.YProperty, (CenterPosition.Y - 0.5) * ActualHeight, animate);
        }

        private static void SetOrAnimate(Animatable target, DependencyProperty property, double value, bool animate)
        {
            if (animate)
            {
                target.BeginAnimation(property, new DoubleAnimation(value, AnimationDuration));
            }
            else
            {
                target.BeginAnimation(property, null);
                target.SetValue(property, value);
            }
        }
    }
}
