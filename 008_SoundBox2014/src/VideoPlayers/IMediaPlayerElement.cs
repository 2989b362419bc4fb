/*
 * Contract for a video player element: callers load a file, play, pause, stop, fade and seek it in
 * milliseconds, and lay it out like a WPF element.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace SoundBox2014.VideoPlayers
{
    internal interface IMediaPlayerElement
    {
        void Init();

        void StopVideo();

        void CloseVideo();

        void PlayVideo();

        void PauseVideo();

        void UnloadVideoFile();

        void BeginFadeAnimation(DoubleAnimation anim);

        void DisableScrubbing();

        long MediaDurationMillisecs { get; }

        Visibility VideoVisibility { get; set; }

        string VideoFile { get; set; }

        long MediaPositionMillisecs { get; set; }

        /// <summary>
        /// VideoFailed passes the exception as its event data, while opening and ending use routed
        /// handlers.
        /// </summary>
        event EventHandler<Exception> VideoFailed;

        event RoutedEventHandler VideoOpened;

        event RoutedEventHandler VideoEnded;

        double Width { get; set; }

        HorizontalAlignment HorizontalAlignment { get; set; }

        VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Lets callers reset a property such as Width or alignment back to its default value.
        /// </summary>
        void ClearValue(DependencyProperty dp);
    }
}
