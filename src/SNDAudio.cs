using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace GWatch
{	
	/// <summary>
	/// Plays playlist files one at a time on a worker thread. A UI timer polls SongEnded and then
	/// moves to the next file, in order or at random.
	/// </summary>
	public class SNDAudio: IDisposable
	{
		[DllImport("aygshell.dll")]
		private static extern uint SndPlaySync(string pszSoundFile, uint dwFlags);		

		private const int SND_SCOPE_PROCESS = 0x00000001;

		[DllImport("aygshell.dll")]
		private static extern uint SndStop(int SoundScope, IntPtr hSound);

		private string _fileName = string.Empty;
		public bool Random;
		public bool IsPlaying;
		System.Collections.ArrayList SongsInPlaylist = new System.Collections.ArrayList();
		private Thread PlayThread;
		public bool SongEnded;
		private System.Windows.Forms.Timer CheckSong;
		private int Index;

        public SNDAudio()
        {
            CheckSong = new System.Windows.Forms.Timer();
            CheckSong.Tick += new EventHandler(CheckSong_Tick);
            // With a 500 ms poll, the next file starts up to half a second after one ends. Ticks
            // run on the UI thread.
            CheckSong.Interval = 500;            
            CheckSong.Enabled = true;
        }

        public void InitIndex()
        {
            if (Random)
            {
                Random r = new Random();
                // The upper bound is exclusive, so Index falls in 0..Count-1. An empty list gives
                // 0.
                Index = r.Next(0, SongsInPlaylist.Count);
            }
            else
                Index = 0;
        }

        public void AddSong(string Song)
        {
            SongsInPlaylist.Add(Song);
        }

		public void Play()
		{
			// Start playing the current song in the playlist
			if(SongsInPlaylist[Index] != null)
			{
				_fileName = SongsInPlaylist[Index].ToString();
				ThreadPlay();
			}
		}

		public void Stop()
		{
            if( IsPlaying )
            {
                IsPlaying = false;
                SndStop(SND_SCOPE_PROCESS, IntPtr.Zero);
            }
                
            if( PlayThread != null )
            {
                // Cleared before the abort, which ends Stop at once when the worker stops itself.
                Thread Worker = PlayThread;
                PlayThread = null;
                Worker.Abort();
            }
		}

        // Plays a song
        private void PlaySong()
        {
            if( File.Exists(_fileName))
            {
                try
                {
                    // Blocks this worker until the file finishes; Stop aborts the thread to cut
                    // playback short.
                    SndPlaySync(_fileName, 0);
                }
                catch (MissingMethodException ex)
                {
                    MessageBox.Show("It seems that you are using Windows Mobile 5!\r\nPlease activate \"Alternative playback mode\" under options.\r\n\r\n" + ex.Message
                        , "G-Watch error", MessageBoxButtons.OK, MessageBoxIcon.Hand
                            , MessageBoxDefaultButton.Button1);
                    Application.Exit();
                }
                IsPlaying = false;
                SongEnded = true;
            }
			else
			{
				// A missing file ends at once, so the playlist moves on
				SongEnded = true;
				// Stop the song
				this.Stop();
			}
        }

		// Streams a song in a background thread
		private void ThreadPlay()
		{
			if(!IsPlaying)
			{
				// Only one worker runs at a time. Stop clears PlayThread so a later call can start
				// a new one.
				if( PlayThread == null )
				{
					IsPlaying = true;
					PlayThread = new Thread(new ThreadStart(PlaySong));
					PlayThread.Start();
				}
			}
		}

		public void NextSong()
		{
			if(!Random)
			{
				// At the last item it wraps to the first; with 3 files, Index goes from 2 to 0.
				if(this.Index != SongsInPlaylist.Count - 1)
				{
					this.Index++;
					// Stop must come first, because ThreadPlay starts nothing while IsPlaying is
					// set or a thread exists.
					this.Stop();
					_fileName = SongsInPlaylist[this.Index].ToString();
					Play();
				}
				else
				{
					this.Index = 0;
					this.Stop();
					_fileName = SongsInPlaylist[0].ToString();
					Play();
				}
			}
			else
			{
				Random r = new Random();
				// The random pick may repeat the file that just played.
				this.Index = r.Next(0, SongsInPlaylist.Count);
				this.Stop();
				_fileName = SongsInPlaylist[this.Index].ToString();
				Play();
			}
		}

        // Checks every delta ms if song ended
        private void CheckSong_Tick(object sender, EventArgs e)
        {
            // The worker thread sets this flag, and it is read here on the UI thread. It is cleared
            // before the next song starts, whose worker may set it again at once.
            if(this.SongEnded)
            {
                SongEnded = false;
                this.NextSong();
            }            
        }

        // stops the poll and the playback
	    public void Dispose()
	    {
            CheckSong.Enabled = false;
            this.Stop();
	    }
    }
}
