/*
 * Coordinates three song slots (opening, middle and closing), each a SongPlayerCtrlGroup built
 * from its own text box, button, grid, text block and progress bar. All three Set...SongCtrls
 * methods must run before any other member, because the other methods use the slot fields without
 * null checks. Play and stop requests raised inside a slot come back through two private handlers,
 * which forward them to the owner's OnPlaySong and OnStopSong delegates. The owner reports
 * playback changes back through SongStarted and SongStopped, and those calls are passed to every
 * slot.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SoundBox2014.ClockServer;
using SoundBox2014.POCO;
using SoundBox2014.Properties;

namespace SoundBox2014;

public class SongPlayerCtrlGroups
{
    #region Member Variables

    /// <summary>
    /// Passed unchanged to each slot group when it is built.
    /// </summary>
    private readonly FrameworkElement _parent;
    /// <summary>
    /// The current song data. SetSongData replaces it, and any slot built afterwards receives the
    /// newer copy.
    /// </summary>
    private SongData _songData;

    private SongPlayerCtrlGroup _openingSong;
    private SongPlayerCtrlGroup _middleSong;
    private SongPlayerCtrlGroup _closingSong;

    #endregion

    #region Constructor

    public SongPlayerCtrlGroups(FrameworkElement parent, SongData songData)
    {
        _parent = parent;
        _songData = songData;
    }

    #endregion

    #region UI Events

    public delegate void OnPlaySongEvent(SongPlayerCtrlGroup ctrls, WhichSong ws, int songnumber);
    /// <summary>
    /// Only the setter is public, so only this class reads and invokes the delegate. A null
    /// delegate is skipped when the event is raised.
    /// </summary>
    public OnPlaySongEvent OnPlaySong { private get; set; }

    public delegate void OnStopSongEvent(SongPlayerCtrlGroup ctrls);
    public OnStopSongEvent OnStopSong { private get; set; }

    #endregion

    #region Functions

    public enum WhichSong
    {
        Opening = 0,
        Middle = 1,
        Closing = 2
    }

    public void Play(WhichSong song)
    {
        switch (song)
        {
            case WhichSong.Opening: 
                _openingSong.Play();
                break;

            case WhichSong.Middle:
                _middleSong.Play();
                break;

            case WhichSong.Closing:
                _closingSong.Play();
                break;
        }
    }
        
    /// <summary>
    /// Every slot receives the same group, including the slot that started, so each slot can react
    /// to playback in any of the three.
    /// </summary>
    public void SongStarted(SongPlayerCtrlGroup ctrlGrp)
    {
        _openingSong.SongStarted(ctrlGrp);
        _middleSong.SongStarted(ctrlGrp);
        _closingSong.SongStarted(ctrlGrp);
    }

    public void SongStopped(SongPlayerCtrlGroup ctrlGrp)
    {
        _openingSong.SongEnded(ctrlGrp);
        _middleSong.SongEnded(ctrlGrp);
        _closingSong.SongEnded(ctrlGrp);
    }

    private void OnStopSongFromCtrl(SongPlayerCtrlGroup ctrls)
    {
        OnStopSong?.Invoke(ctrls);
    }

    private void OnPlaySongFromCtrl(SongPlayerCtrlGroup ctrls, int songnumber)
    {
        // The forwarder adds the slot's own WhichSong, so the owner learns both the group and its
        // position without a lookup.
        OnPlaySong?.Invoke(ctrls, ctrls.GetWhichSong(), songnumber);
    }

    public void SetOpeningSongCtrls(TextBox tb, Button btn, Grid g, TextBlock tBlock, ProgressBar pb, string localisedName)
    {
        // The slot's events are wired to this class's private forwarders, so whatever delegates
        // are set on this object receive them. The middle and closing setters below do the same.
        _openingSong = new SongPlayerCtrlGroup(_parent, _songData, WhichSong.Opening, tb, btn, g, tBlock, pb, localisedName)
        {
            OnPlaySong = OnPlaySongFromCtrl,
            OnStopSong = OnStopSongFromCtrl
        };
    }
        
    public void SetMiddleSongCtrls(TextBox tb, Button btn, Grid g, TextBlock tBlock, ProgressBar pb, string localisedName)
    {
        _middleSong = new SongPlayerCtrlGroup(_parent, _songData, WhichSong.Middle, tb, btn, g, tBlock, pb, localisedName)
        {
            OnPlaySong = OnPlaySongFromCtrl,
            OnStopSong = OnStopSongFromCtrl
        };
    }

    public void SetClosingSongCtrls(TextBox tb, Button btn, Grid g, TextBlock tBlock, ProgressBar pb, string localisedName)
    {
        _closingSong = new SongPlayerCtrlGroup(_parent, _songData, WhichSong.Closing, tb, btn, g, tBlock, pb, localisedName)
        {
            OnPlaySong = OnPlaySongFromCtrl,
            OnStopSong = OnStopSongFromCtrl
        };
    }

    /// <summary>
    /// Song data read again (after "Update songs") goes on to the three slots, so a newly
    /// installed song number is known at once.
    /// </summary>
    public void SetSongData(SongData songData)
    {
        // The field is also updated so that a slot built later by a Set...Ctrls method gets the
        // new data.
        _songData = songData;
        _openingSong.SetSongData(songData);
        _middleSong.SetSongData(songData);
        _closingSong.SetSongData(songData);
    }

    public void FocusOpeningSong()
    {
        _openingSong.TextBox.Focus();
    }

    /// <summary>
    /// Focus cycles opening, middle, closing and then back to opening. A text box that belongs to
    /// none of the three slots changes nothing.
    /// </summary>
    public void FocusNextSongTextBox(TextBox tb)
    {
        if (_openingSong.TextBox.Equals(tb)) _middleSong.Focus();
        else if (_middleSong.TextBox.Equals(tb)) _closingSong.Focus();
        else if (_closingSong.TextBox.Equals(tb)) _openingSong.Focus();
    }

    public bool AllEmpty()
    {
        // Returns true only when all three slots are empty.
        return _openingSong.Empty && _middleSong.Empty && _closingSong.Empty;
    }

    public void SetSongs(int[] songs, Toaster toaster)
    {
         // Only the first three entries are used, in slot order. An empty array sets nothing and
         // shows no warning. For example, {5, 77, 130}, where the slots reject 77 and 130,
         // produces one warning listing "77,130".
         var songCount = songs.Length;
         var songsMissing = new List<int>();
         if (songCount > 0)
         {
             if (!_openingSong.SetSong(songs[0]))
             {
                 songsMissing.Add(songs[0]);
             }
         }
         if (songCount > 1)
         {
             if (!_middleSong.SetSong(songs[1]))
             {
                 songsMissing.Add(songs[1]);
             }
         }  
        if (songCount > 2) 
            if (!_closingSong.SetSong(songs[2]))
            {
                songsMissing.Add(songs[2]);
            }
        // The plural message joins all the rejected numbers. The singular message is used when
        // exactly one number was rejected.
        if (songsMissing.Any())
        {
            toaster.ShowWarning(songsMissing.Count > 1
                ? string.Format(Resources.SONGS_NOT_FOUND, string.Join(",", songsMissing))
                : string.Format(Resources.SONG_NOT_FOUND, songsMissing[0]));
        }
    }

    /// <summary>
    /// Slots are checked in order and the first non-empty slot that is not playing wins. For
    /// example, if the opening slot is playing, the middle slot is empty and the closing slot holds
    /// 12, the result is 12. When no slot qualifies the result is 0.
    /// </summary>
    public int GetNextSongToPlay()
    {
        if (!_openingSong.Empty && !_openingSong.IsPlaying)
            return GetSongNumber(WhichSong.Opening);

        if (!_middleSong.Empty && !_middleSong.IsPlaying)
            return GetSongNumber(WhichSong.Middle);

        if (!_closingSong.Empty && !_closingSong.IsPlaying)
            return GetSongNumber(WhichSong.Closing);

        return 0;
    }

    /// <summary>
    /// Returns 0 for an empty slot and for any value outside the three enum members.
    /// </summary>
    public int GetSongNumber(WhichSong ws)
    {
        switch (ws)
        {
            case WhichSong.Opening:
                return _openingSong.Empty ? 0 : _openingSong.GetSongNumber();
            case WhichSong.Middle:
                return _middleSong.Empty ? 0 : _middleSong.GetSongNumber();
            case WhichSong.Closing:
                return _closingSong.Empty ? 0 : _closingSong.GetSongNumber();
            default:
                return 0;
        }
    }

    public void FillEnumerationRequest(EnumerateSongsEventArgs songs)
    {
        songs.Clear();
        // Post-increment gives the slots sequence numbers 0, 1 and 2 in opening, middle, closing
        // order, after the list has been cleared.
        var seq = 0;
        songs.Add(_openingSong.CreateInfo(seq++));
        songs.Add(_middleSong.CreateInfo(seq++));
        songs.Add(_closingSong.CreateInfo(seq));
    }

    /// <summary>
    /// Each case hands off to the slot's own Toggle. An unknown enum value returns false.
    /// </summary>
    public bool Toggle(WhichSong song)
    {
        switch (song)
        {
            case WhichSong.Opening:
                return _openingSong.Toggle();
            case WhichSong.Middle:
                return _middleSong.Toggle();
            case WhichSong.Closing:
                return _closingSong.Toggle();
            default:
                return false;
        }
    }

    /// <summary>
    /// Each case forwards the new number to the chosen slot and returns its result. An unknown enum
    /// value returns false.
    /// </summary>
    public bool SetSongViaApi(WhichSong song, int newSongNumber)
    {
        switch (song)
        {
            case WhichSong.Opening:

                return _openingSong.SetSongViaApi(newSongNumber);
            case WhichSong.Middle:
                return _middleSong.SetSongViaApi(newSongNumber);
            case WhichSong.Closing:
                return _closingSong.SetSongViaApi(newSongNumber);
            default:
                return false;
        }
    }
    #endregion

}
