using BibleTextImageCreator.Commands;

namespace BibleTextImageCreator.Models
{
    class VerseButtonModel
    { // speichert die Inhalte (Text und Command) der Buttons im Hauptfenster
        public string Content { get; set; }
        public RelayCommand Command { get; set; }
        public object CommandParameter { get; set; }
        /// <summary>
        /// Not set by the constructor, so each new verse button starts unselected (false).
        /// </summary>
        public bool Selected { get; set; }

        public VerseButtonModel(string content, object cmdParam, RelayCommand command)
        {
            Content = content;
            Command = command;
            CommandParameter = cmdParam;
        }
    }
}
