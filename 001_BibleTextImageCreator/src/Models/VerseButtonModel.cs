/*
 * Holds a verse button's caption, command and command parameter, and raises PropertyChanged only
 * for Selected, so listeners learn when the selection flips.
 */
using System.ComponentModel;
using BibleTextImageCreator.Commands;

namespace BibleTextImageCreator.Models
{
    class VerseButtonModel : INotifyPropertyChanged
    { // speichert die Inhalte (Text und Command) der Buttons im Hauptfenster
        /// <summary>
        /// Content, Command and CommandParameter raise no change event, so listeners see only the
        /// values set before they read them.
        /// </summary>
        public string Content { get; set; }
        public RelayCommand Command { get; set; }
        public object CommandParameter { get; set; }
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Setting the same value twice, e.g. true then true, raises the event once.
                if (_selected != value)
                {
                    _selected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selected)));
                }
            }
        }

        private bool _selected;

        public event PropertyChangedEventHandler PropertyChanged;

        public VerseButtonModel(string content, object cmdParam, RelayCommand command)
        {
            Content = content;
            Command = command;
            CommandParameter = cmdParam;
        }
    }
}
