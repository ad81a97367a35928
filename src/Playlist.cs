/*
 * Manages an MP3 playlist in a skinned window: it keeps up to 18 file paths and shows them in a
 * list box, and it plays them one at a time by uploading each file through Core before playback
 * starts. Init must run first. It binds the skin controls, loads the saved list and writes it
 * back. A 300 ms timer then moves the shared state (PlayingID, IsSending, IsPlaying) from
 * uploading to playing to the next track. Button clicks, double-click, Delete and drag-and-drop
 * change that state or the list, and every change to the list is saved to the playlist file in the
 * config folder.
 */
using System;
using System.IO;
using System.Text;
using System.Media;
using System.Windows.Forms;
using System.Drawing;

namespace Global
{
    public class Playlist
    {
        /// <summary>
        /// Capacity of PlaylistFiles. AddFile refuses new files once the list box holds this many
        /// rows.
        /// </summary>
        private const int MaxFilesInPlaylist = 18;

        private SkinListBox ListBoxPlaylist;
        private SkinButton BtPrevious;
        private SkinButton BtNext;
        private SkinButton BtPlay;
        private SkinButton BtShuffle;
        private SkinImageList ImgListUploadBar;

        /// <summary>
        /// Full paths, kept in parallel with ListBoxPlaylist.Items: row n of the list box shows the
        /// file at index n. Slots past the last row hold "".
        /// </summary>
        private string[] PlaylistFiles = new string[MaxFilesInPlaylist];

        private bool DoShuffle;

        private bool IsPlaying;
        private bool IsSending;

        /// <summary>
        /// Row index of the track being uploaded or played, or -1 when there is none. The drawing
        /// code paints this row in red.
        /// </summary>
        private int PlayingID = -1;

        /// <summary>
        /// Drives the upload and playback state machine in OnTimer. Play starts it and Stop stops
        /// it.
        /// </summary>
        private System.Windows.Forms.Timer Clock = new System.Windows.Forms.Timer();

        private WndMain WndMain;

        private bool IsEnable;

        private System.Windows.Forms.ToolTip ToolTip;

        public Playlist()
        {
        }

        /// <summary>
        /// Every skin object is registered with ExitOnFailure set to true, so the casts below never
        /// see null. Init must run before any other member, because they all use these controls.
        /// </summary>
        public void Init(
            WndMain ParentWnd, Skin Skin,
            string PlaylistName, string PreviousName,
            string NextName, string PlayName,
            string ShuffleName, string UploadBarName)
        {
            WndMain = ParentWnd;

            BtPrevious = (SkinButton)Skin.RegisterObject(ParentWnd, PreviousName, global::Global.Skin.ObjectType.Button, true);
            BtNext = (SkinButton)Skin.RegisterObject(ParentWnd, NextName, global::Global.Skin.ObjectType.Button, true);
            BtPlay = (SkinButton)Skin.RegisterObject(ParentWnd, PlayName, global::Global.Skin.ObjectType.Button, true);
            BtShuffle = (SkinButton)Skin.RegisterObject(ParentWnd, ShuffleName, global::Global.Skin.ObjectType.Button, true);

            BtPrevious.ClickEventHandler = new Skin.ClickEventHandler(OnPreviousClick);
            BtNext.ClickEventHandler = new Skin.ClickEventHandler(OnNextClick);
            BtPlay.ClickEventHandler = new Skin.ClickEventHandler(OnPlayClick);
            BtShuffle.ClickEventHandler = new Skin.ClickEventHandler(OnShuffleClick);

            ImgListUploadBar = (SkinImageList)Skin.RegisterObject(ParentWnd, UploadBarName, global::Global.Skin.ObjectType.ImageList, true);

            ListBoxPlaylist = (SkinListBox)Skin.RegisterObject(ParentWnd, PlaylistName, global::Global.Skin.ObjectType.ListBox, true);

            int i;

            // Fill every slot with "" so that no entry is null, whatever AddFile later fills in.
            for (i = 0; i < MaxFilesInPlaylist; i++)
            {
                PlaylistFiles[i] = "";
            }

            ListBoxPlaylist.AllowDrop = true;

            ListBoxPlaylist.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            ListBoxPlaylist.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            ListBoxPlaylist.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);

            ListBoxPlaylist.KeyDown += new KeyEventHandler(this.OnKeyDown);
            ListBoxPlaylist.DoubleClick += OnDoubleClick;

            // The item height is saved before the switch to owner-drawn mode and set again
            // afterwards, so the rows keep the skin's height.
            int height = ListBoxPlaylist.ItemHeight;
            ListBoxPlaylist.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            ListBoxPlaylist.DrawItem +=new DrawItemEventHandler(this.OnDrawItemHandler);
            ListBoxPlaylist.ItemHeight = height;

            ListBoxPlaylist.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;

            Clock.Interval = 300;
            Clock.Tick += new EventHandler(OnTimer);

            // Loading and then saving at once rewrites the file with only the entries AddFile
            // accepted. Entries that are missing, too large or beyond the 18-slot limit are
            // dropped from the file.
            Filelist_Load();
            Filelist_Save();

            if (ListBoxPlaylist.Items.Count <= 0)
            {
                ShowPlaylistToolTip(true);
            }
        }

        /// <summary>
        /// Passing true creates the balloon tooltip if needed and attaches the localized hint to
        /// the list box. Passing false hides it and disposes it, so the next call with true builds
        /// a new one.
        /// </summary>
        private void ShowPlaylistToolTip(bool Show)
        {
            if (Show == true)
            {
                if (ToolTip == null)
                {
                    ToolTip = new System.Windows.Forms.ToolTip();

                    ToolTip.BackColor = Color.FromArgb(200, 250, 10);
                    ToolTip.AutoPopDelay = 5000;
                    ToolTip.InitialDelay = 500;
                    ToolTip.ReshowDelay = 500;
                    ToolTip.ShowAlways = true;
                    ToolTip.IsBalloon = true;
                }

                ToolTip.SetToolTip(ListBoxPlaylist, Localization.Instance.GetUIDText("WndMain.InfoID.5"));
            }
            else
            {
                if (ToolTip != null)
                {
                    ToolTip.Hide(ListBoxPlaylist);
                    ToolTip.Dispose();
                    ToolTip = null;
                }
            }
        }

        /// <summary>
        /// Controls are usable only when the connection is up, local and activated, and no upload
        /// is running. When any of the first three conditions fails, all playback state is also
        /// reset and the button and upload-bar images return to frame 0.
        /// </summary>
        public void UpdateGUI()
        {
            if (WndMain.IsConnected == false ||
                WndMain.IsLocalConnection == false ||
                WndMain.IsActivated == false)
            {
                IsEnable = false;
                IsPlaying = false;
                IsSending = false;
                PlayingID = -1;
                ListBoxPlaylist.Refresh();
                BtPlay.SetIndex(0);
                BtPrevious.SetIndex(0);
                BtNext.SetIndex(0);
                ImgListUploadBar.SetIndex(0);
            }
            else
            {
                if (IsSending == true)
                {
                    IsEnable = false;
                }
                else
                {
                    IsEnable = true;
                }
            }

            BtPrevious.Enabled = IsEnable;
            BtNext.Enabled = IsEnable;
            BtPlay.Enabled = IsEnable;
            BtShuffle.Enabled = IsEnable;
            ImgListUploadBar.Enabled = IsEnable;
        }

        /// <summary>
        /// Reads the playlist file as UTF-16 text and trims each line. Only lines ending in ".mp3"
        /// (in any case) are passed to AddFile, so blank lines, such as the one Filelist_Save
        /// writes last, are ignored. If the file cannot be opened, the error is logged and the list
        /// stays empty.
        /// </summary>
        private void Filelist_Load()
        {
            string line;
            StreamReader sr;
            int len, nLines;
            bool FileSizeExceeded = false;

            try
            {
                sr = new StreamReader(Core.Instance.ConfigFolder + Core.PlaylistFile, Encoding.Unicode);
            }
            catch (Exception caught)
            {
                Log.Instance.WriteLine(caught.ToString());
                return;
            }

            nLines = 0;

            while (true)
            {
                line = sr.ReadLine();
                nLines++;

                if (line == null)
                {
                    break;
                }

                line = line.Trim();
                len = line.Length;

                if (len > 0)
                {
                    if (line.ToLower().EndsWith(".mp3") == true)
                    {
                        // The same FileSizeExceeded flag is passed for every line. Its value is
                        // not read afterwards.
                        AddFile(line, ref FileSizeExceeded);
                    }
                }
            }

            sr.Close();
        }

        /// <summary>
        /// Overwrites the playlist file with one path per list-box row and then an empty line. It
        /// writes only the first Items.Count slots, which works because PlaylistFiles and Items
        /// share the same indices.
        /// </summary>
        private void Filelist_Save()
        {
            StreamWriter sw;
            int i, nInPlaylist;

            try
            {
                sw = new StreamWriter(Core.Instance.ConfigFolder + Core.PlaylistFile, false, Encoding.Unicode);
            }
            catch (Exception caught)
            {
                Log.Instance.WriteLine(caught.ToString());
                return;
            }

            nInPlaylist = ListBoxPlaylist.Items.Count;

            for (i = 0; i < nInPlaylist; i++)
            {
                sw.WriteLine(PlaylistFiles[i]);
            }

            sw.WriteLine("");
            sw.Close();
        }

        /// <summary>
        /// Draws each row in Arial 8. The row at PlayingID is drawn in dark red and every other row
        /// in the list box's own text colour.
        /// </summary>
        private void OnDrawItemHandler(object sender, DrawItemEventArgs e)
        {
	        e.DrawBackground();
            e.DrawFocusRectangle();

            if (e.Index >= 0 && PlaylistFiles[e.Index] != null)
            {
                String text = (String) ListBoxPlaylist.Items[e.Index];
                System.Drawing.Font normalFont = new Font("Arial", 8, System.Drawing.FontStyle.Regular, 
                    System.Drawing.GraphicsUnit.Point, ((Byte) (0)));

                if (e.Index == PlayingID)
                {
                    using (SolidBrush Brush = new SolidBrush(Color.FromArgb(200, 0, 0)))
                        e.Graphics.DrawString(text, normalFont, Brush, e.Bounds);
                }
                else
                {
                    using (SolidBrush Brush = new SolidBrush(ListBoxPlaylist.ForeColor))
                        e.Graphics.DrawString(text, normalFont, Brush, e.Bounds);
                }
                normalFont.Dispose();
            }
        }

        /// <summary>
        /// The range check uses the array's capacity of 18, not the row count. Callers pass row
        /// indices, apart from double-click, which can pass -1 and then reaches the warning here.
        /// </summary>
        private void Play(int ID)
        {
            bool UploadOk;

            if (ID < 0 || ID >= PlaylistFiles.Length)
            {
                Log.Instance.WriteLine("warning: playlist id out of range: " + ID);
                return;
            }

            String FullName = PlaylistFiles[ID];

            // On success the track is only being uploaded. OnTimer starts the sound once
            // GetUploadPos reports -1. On failure the state is left as it was.
            UploadOk = Core.Instance.UploadFile(FullName, Core.FileID.MUSIC);

            if (UploadOk == true)
            {
                PlayingID = ID;
                IsSending = true;
                IsPlaying = false;

                if (Clock.Enabled == false)
                {
                    Clock.Start();
                }
            }

            ListBoxPlaylist.Refresh();
            UpdateGUI();
        }

        /// <summary>
        /// Resets all playback state and stops the timer. It also stops the music if Core reports
        /// that music is playing.
        /// </summary>
        private void Stop()
        {
            IsSending = false;
            IsPlaying = false;
            PlayingID = -1;

            if (Clock.Enabled == true)
            {
                Clock.Stop();
            }

            if (Core.Instance.IsPlayingMusic() == true)
            {
                Core.Instance.StopSound();
            }

            ListBoxPlaylist.Refresh();
            BtPlay.SetIndex(0);
        }

        /// <summary>
        /// Without shuffle, the requested step (1 or -1) is returned as it is. With shuffle, the
        /// result is a random offset from 1 to Count-1, whatever the requested direction. For
        /// example, with 5 rows it is 1 to 4, so the next index (current + offset) % 5 can never be
        /// the current track. With 0 or 1 rows the offset is 0.
        /// </summary>
        private int GetPlayStep(int Step)
        {
            if (DoShuffle == true)
            {
                Random rnd = new System.Random();

                if (ListBoxPlaylist.Items.Count > 1)
                {
                    return (rnd.Next() % (ListBoxPlaylist.Items.Count - 1)) + 1;
                }

                return 0;
            }

            return Step;
        }

        /// <summary>
        /// Appends a file only if the list has room, the file exists and it is smaller than
        /// Core.MaxPlaylistFileSize. FileSizeExceeded is set only in the size case, so callers can
        /// tell that failure apart from the others.
        /// </summary>
        private bool AddFile(String FullName, ref bool FileSizeExceeded)
        {
            FileInfo fi;
            int ID;
            String fn;

            if (ListBoxPlaylist.Items.Count >= MaxFilesInPlaylist)
            {
                Log.Instance.WriteLine("warning: maximum number of files reached");
                return false;
            }

            if (File.Exists(FullName) == false)
            {
                return false;
            }

            fi = new System.IO.FileInfo(FullName);

            if (fi.Length >= Core.MaxPlaylistFileSize)
            {
                Log.Instance.WriteLine("error: file size exceeded: " + fi.Length + "/" +
                    Core.MaxPlaylistFileSize + " bytes");

                FileSizeExceeded = true;

                return false;
            }

            // The new index is the current row count, so the array slot and the list-box row it is
            // about to get share one index.
            ID = ListBoxPlaylist.Items.Count;

            PlaylistFiles[ID] = FullName;

            // Drops the last four characters, the ".mp3" that callers have already checked for.
            // For example, "song.mp3" is shown as "song".
            fn = fi.Name.Substring(0, fi.Name.Length - 4);

            ListBoxPlaylist.Items.Add(fn);

            Log.Instance.WriteLine("playlist: added file '" + fn + "' (" + FullName + ") at index " +
                         ID.ToString());

            return true;
        }

        /// <summary>
        /// Called every 300 ms. While uploading, it turns the upload progress into an upload-bar
        /// frame. When the upload is over (position -1), it starts the sound. While playing, it
        /// moves on to the next track once Core reports the music has stopped. In any other state
        /// it stops everything, which also stops the timer.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            if (IsSending == true)
            {
                int pos, val;

                Log.Instance.WriteLine("check upload advance");

                pos = Core.Instance.GetUploadPos();

                if (pos != -1)
                {
                    // The position is scaled to a frame index. With 10 frames, position 57 gives
                    // 570/100 = 5. Position 100 would give 10, which the next check clamps to
                    // frame 9.
                    val = (pos * ImgListUploadBar.Count) / 100;

                    if (val >= ImgListUploadBar.Count)
                    {
                        val = ImgListUploadBar.Count - 1;
                    }

                    ImgListUploadBar.SetIndex(val);
                }
                else
                {
                    ImgListUploadBar.SetIndex(0);

                    IsSending = false;
                    IsPlaying = true;

                    BtPlay.SetIndex(1);

                    Core.Instance.PlaySound((int)Core.FileID.MUSIC);

                    UpdateGUI();
                }
            }
            else
            {
                if (IsPlaying == true)
                {
                    Log.Instance.WriteLine("check playing state");

                    if (Core.Instance.IsPlayingMusic() == false)
                    {
                        int NextID;

                        Log.Instance.WriteLine("music stopped, playing next one");

                        BtPlay.SetIndex(0);

                        if (ListBoxPlaylist.Items.Count <= 0)
                        {
                            Log.Instance.WriteLine("no more music to play");

                            Stop();
                        }

                        NextID = PlayingID;

                        if (NextID == -1)
                        {
                            Log.Instance.WriteLine("the file played was not found, restarting at index 0");

                            NextID = 0;
                        }
                        else
                        {
                            // Steps forward with wrap-around. For example, with 5 rows and
                            // PlayingID 4, (4 + 1) % 5 = 0 goes back to the first track.
                            NextID = (NextID + GetPlayStep(1)) % ListBoxPlaylist.Items.Count;
                        }

                        Play(NextID);
                    }
                }
                else
                {
                    Log.Instance.WriteLine("???");
                    Stop();
                }
            }
        }

        /// <summary>
        /// Ignored while an upload is running, and does nothing when no track is current. Otherwise
        /// it stops the current track and plays the one before it, or a random one if shuffle is
        /// on.
        /// </summary>
        private bool OnPreviousClick(String Name, ref int Index)
        {
            int NextID;

            Log.Instance.WriteLine("OnPreviousClick()");

            if (IsSending == true)
            {
                return true;
            }

            NextID = PlayingID;

            if (NextID == -1)
            {
                Log.Instance.WriteLine("the file played was not found");
            }
            else 
            {
                Stop();

                if (ListBoxPlaylist.Items.Count <= 0)
                {
                    Log.Instance.WriteLine("no more music to play");

                    Stop();
                }

                // Row count is added before the modulo, because C#'s % keeps the sign of the left
                // side. With 5 rows and PlayingID 0, (0 + 5 - 1) % 5 = 4 wraps to the last track.
                NextID = (NextID + ListBoxPlaylist.Items.Count + GetPlayStep(-1)) %
                            ListBoxPlaylist.Items.Count;
                Play(NextID);
            }

            return true;
        }

        /// <summary>
        /// Behaves like OnPreviousClick with a step of +1. It is ignored during an upload and when
        /// no track is current.
        /// </summary>
        private bool OnNextClick(String Name, ref int Index)
        {
            int NextID;

            Log.Instance.WriteLine("OnNextClick()");

            if (IsSending == true)
            {
                return true;
            }

            NextID = PlayingID;

            if (NextID == -1)
            {
                Log.Instance.WriteLine("the file played was not found");
            }
            else 
            {
                Stop();

                if (ListBoxPlaylist.Items.Count <= 0)
                {
                    Log.Instance.WriteLine("no more music to play");

                    Stop();
                }

                NextID = (NextID + GetPlayStep(1)) % ListBoxPlaylist.Items.Count;

                Play(NextID);
            }

            return true;
        }

        /// <summary>
        /// Acts as a toggle. While playing it stops. While uploading it only logs. Otherwise it
        /// plays the selected row, selecting row 0 first when nothing is selected and the list is
        /// not empty.
        /// </summary>
        private bool OnPlayClick(String Name, ref int Index)
        {
            Log.Instance.WriteLine("OnPlayClick()");

            if (IsPlaying == true)
            {
                Stop();
            }
            else
            {
                if (IsSending == true)
                {
                    Log.Instance.WriteLine("sending file: abort new play event (clk)");
                }
                else
                {
                    int ID = ListBoxPlaylist.SelectedIndex;

                    // if none is selected but if the playlist is not empty, select first
                    if (ID < 0 && ListBoxPlaylist.Items.Count >= 1)
                    {
                        ListBoxPlaylist.SelectedIndex = 0;
                        ID = 0;
                    }

                    if (ID >= 0 && ID < ListBoxPlaylist.Items.Count)
                    {
                        Play(ID);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Flips shuffle mode and adds one to the Index passed back to the skin button.
        /// </summary>
        private bool OnShuffleClick(String Name, ref int Index)
        {
            Log.Instance.WriteLine("OnShuffleClick()");

            Index++;
            DoShuffle = !DoShuffle;
            return true;
        }

        /// <summary>
        /// Stops whatever is current and plays the selected row. When no row is selected, selId is
        /// -1 and Play only logs the out-of-range warning.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            Log.Instance.WriteLine("OnDoubleClick()");

            if (IsEnable == false)
            {
                return;
            }

            if (IsSending == true)
            {
                Log.Instance.WriteLine("sending file: abort new play event (dblk)");
                return;
            }

            int selId = ListBoxPlaylist.SelectedIndex;

            Stop();
            Play(selId);
        }

        private void OnKeyDown(object source, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                int ID, i, nRemoved, Offset;

                try
                {
                    nRemoved = 0;

                    // The selected rows are taken once and handled from the highest down, so a
                    // removal never moves a row still to handle, whether or not the ListBox moves
                    // its selected indices.
                    int[] Selected = new int[ListBoxPlaylist.SelectedIndices.Count];
                    ListBoxPlaylist.SelectedIndices.CopyTo(Selected, 0);
                    for (Offset = Selected.Length - 1; Offset >= 0; Offset--)
                    {
                        ID = Selected[Offset];

                        Log.Instance.WriteLine("ID = " + ID);
                        Log.Instance.WriteLine("PlayingID = " + PlayingID);
                        Log.Instance.WriteLine("Offset = " + Offset);
                        Log.Instance.WriteLine("IsSending = " + IsSending.ToString().ToLower());
                        Log.Instance.WriteLine("IsPlaying = " + IsPlaying.ToString().ToLower());

                        // A removed row above the current track moves that track up by one, so
                        // PlayingID is lowered to keep pointing at the same file.
                        if (PlayingID != -1 && ID < PlayingID)
                        {
                            PlayingID--;
                        }
                        else if (ID == PlayingID)
                        {
                            // The current track is removed only if it is not being uploaded. An
                            // uploading track is skipped, so it stays in the list and the loop
                            // goes on with the next selected row.
                            if (IsSending == false)
                            {
                                Stop();
                            }
                            else
                            {
                                // next item
                                continue;
                            }
                        }

                        Log.Instance.WriteLine("removing playlist item id " +
                                           ID +
                                           ": " +
                                           PlaylistFiles[ID]);

                        ListBoxPlaylist.Items.RemoveAt(ID);

                        // Shifts every later path down one slot and clears the last slot. For
                        // example, removing index 2 moves slots 3..17 to 2..16 and sets slot 17 to
                        // "", so the array stays aligned with the list box.
                        i = ID;

                        for (; i < (MaxFilesInPlaylist - 1); i++)
                        {
                            PlaylistFiles[i] = PlaylistFiles[i + 1];
                        }

                        PlaylistFiles[i] = "";

                        nRemoved++;
                    }
                }
                catch (Exception caught)
                {
                    Log.Instance.WriteLine("error: exception: " + caught.Message);
                    return;
                }

                Log.Instance.WriteLine("removed " + nRemoved + " files from playlist");

                if (nRemoved > 0)
                {
                    Filelist_Save();
                }

                if (ListBoxPlaylist.Items.Count <= 0)
                {
                    ShowPlaylistToolTip(true);
                }
            }
        }

        /// <summary>
        /// Allows the drop only when file paths are being dragged. For other data the effect is
        /// left as it was, so the drop is refused.
        /// </summary>
        private void OnDragEnter(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
            {
                e.Effect = System.Windows.Forms.DragDropEffects.All;
            }
        }

        private void OnDragOver(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
        }

        /// <summary>
        /// Adds each dropped ".mp3" file in the order given until the list is full. It then saves
        /// the list and shows one error box if any file was refused for its size. Files refused for
        /// other reasons are skipped without a message.
        /// </summary>
        private void OnDragDrop(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            string[] files;
            string file;
            int i, ignoredFilesCounter=0;

            files = ((string[]) e.Data.GetData(DataFormats.FileDrop));

            if (files == null || files.Length <= 0)
            {
                return;
            }

            Log.Instance.WriteLine("playlist: received " + files.Length + " files");

            for (i = 0; i < files.Length; i++)
            {
                file = files[i];

                Log.Instance.WriteLine("playlist: received file '" + file + "'");

                if (file.ToLower().EndsWith(".mp3") == true)
                {
                    bool FileSizeExceeded = false;

                    if (AddFile(file, ref FileSizeExceeded) == false)
                    {
                        if (FileSizeExceeded == true)
                        {
                            ignoredFilesCounter++;
                        }
                    }
                }
            }

            Filelist_Save();

            if (ignoredFilesCounter > 0)
            {
                WndMain.Activate();
                MessageBoxEx.Show(
                    "WndMain.ErrorID.0", "Generic.Error",
                    MessageBoxEx.MessageBoxExIcon.Error,
                    "Generic.OK", System.Windows.Forms.DialogResult.OK);
            }

            // Once the list has content, the empty-list hint is no longer needed and is removed.
            if (ListBoxPlaylist.Items.Count > 0)
            {
                ShowPlaylistToolTip(false);
            }
        }
    }
}
