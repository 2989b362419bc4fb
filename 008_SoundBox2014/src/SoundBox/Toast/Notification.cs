using System;

namespace SoundBox.Toast
{
    /// <summary>
    /// One toast: title, message, a picture (pack URI) and what a click on it does.
    /// </summary>
    public class Notification
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string ImageUrl { get; set; }

        public Action ClickAction { get; set; }
    }
}
