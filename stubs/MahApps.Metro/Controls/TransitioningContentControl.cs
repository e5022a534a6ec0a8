// Stands in for MahApps.Metro's TransitioningContentControl: a ContentControl that animates a change of content.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MahApps.Metro.Controls
{
    /// <summary>Shows new content with the <see cref="Transition"/> and raises <see cref="TransitionCompleted"/> when it has come in.</summary>
    public class TransitioningContentControl : ContentControl
    {
        public static readonly DependencyProperty TransitionProperty = DependencyProperty.Register(
            nameof(Transition), typeof(TransitionType), typeof(TransitioningContentControl), new PropertyMetadata(TransitionType.Left));

        public static readonly RoutedEvent TransitionCompletedEvent = EventManager.RegisterRoutedEvent(
            nameof(TransitionCompleted), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TransitioningContentControl));

        private readonly TranslateTransform shift = new TranslateTransform();

        public TransitioningContentControl()
        {
            RenderTransform = shift;
        }

        public TransitionType Transition
        {
            get => (TransitionType)GetValue(TransitionProperty);
            set => SetValue(TransitionProperty, value);
        }

        public event RoutedEventHandler TransitionCompleted
        {
            add => AddHandler(TransitionCompletedEvent, value);
            remove => RemoveHandler(TransitionCompletedEvent, value);
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (Transition == TransitionType.None || !IsLoaded)
            {
                shift.BeginAnimation(TranslateTransform.XProperty, null);
                Dispatcher.BeginInvoke(new Action(() => RaiseEvent(new RoutedEventArgs(TransitionCompletedEvent, this))));
                return;
            }
            var slide = new DoubleAnimation(Math.Max(ActualWidth, 1) / 4, 0, TimeSpan.FromMilliseconds(300))
            {
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseOut }
            };
            var fade = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(300));
            slide.Completed += (s, e) => RaiseEvent(new RoutedEventArgs(TransitionCompletedEvent, this));
            shift.BeginAnimation(TranslateTransform.XProperty, slide);
            BeginAnimation(OpacityProperty, fade);
        }
    }
}
