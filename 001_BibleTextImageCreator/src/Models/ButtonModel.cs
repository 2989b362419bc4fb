using BibleTextImageCreator.Commands;

namespace BibleTextImageCreator.Models
{
    class ButtonModel
    { // speichert die Inhalte (Text und Command) der Buttons im Hauptfenster
        public string Content { get; set; }
        public RelayCommand Command { get; set; }
        public object CommandParameter { get; set; }

        /// <summary>
        /// The parameter comes before the command. Because it is typed object, a swapped
        /// RelayCommand still compiles.
        /// </summary>
        public ButtonModel(string content, object cmdParam, RelayCommand command)
        {
            Content = content;
            Command = command;
            CommandParameter = cmdParam;
        }
    }
}
