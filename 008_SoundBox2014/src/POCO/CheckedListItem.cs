/*
 * A data item for one checkable list entry describing a recorded file: its name, tags text, full
 * path, recording date and checked state.
 */
using System;

namespace SoundBox2014.POCO
{
    class CheckedListItem {
        public string Name { get; set; }
        public string TagsText { get; set; }
        public string FullPath { get; set; }
        public DateTime RecordingDate { get; set; }
        public bool IsChecked { get; set; }
    }
}
