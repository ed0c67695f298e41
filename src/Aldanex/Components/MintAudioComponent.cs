/*
 * Plays background music through MediaPlayer and sound effects through XACT cues, and registers
 * itself both as the IMintAudio service and as the single Audio.Instance.Manager. Songs are loaded
 * into a dictionary keyed by name. playMusic and changeMusic set a playlist and a fade state, and
 * Update steps that fade, multiplies it into the music volume and writes MediaPlayer.Volume. When
 * a song stops, the MediaStateChanged handler starts the next name in the playlist. Effects are
 * throttled per cue name against a running millisecond clock, and finished cues are pruned on each
 * Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Aldanex.Components
{
    public class MintAudioComponent: GameComponent, Audio.IMintAudio
    {
        /// <summary>
        /// Fade states stepped by Update: into ramps the fade factor from 0 to 1, outof ramps it
        /// down and then stops the music, and changing ramps it down and then starts nextSong with
        /// an into fade.
        /// </summary>
        private enum FadeStyle {none, into, outof, changing}

        /// <summary>
        /// Last volume written to MediaPlayer; it starts at -1, so the first Update always writes.
        /// </summary>
        protected float oFinalMusicVol;
        /// <summary>
        /// Fixed scale applied to every music volume; with the defaults the music plays at 0.5 ×
        /// 0.4 = 0.2 of full volume.
        /// </summary>
        protected float musCoeff;
        protected float musicVol;
        private float currentMusicFadeVol;
        protected Dictionary<string, Song> songs;
        private int currentSongIndex;

        private string currentSong;
        private string nextSong;
        private string[] songList;
        private int fadeTime;
        private int currentFadeTime;
        private FadeStyle currentFade;
        protected bool musicPlay;

        private AudioEngine myAudioEngine;
        private WaveBank musicBank;

        //XACT Bank references.
        private SoundBank effectsBank;


        //Category references.
        private AudioCategory effects;
        private AudioCategory music;

        //list of currently playing effects
        List<Cue> currentEffects;

        //list of delays so we dont overfill our music
        protected Dictionary<string, long> cueDelays;        

        /// <summary>
        /// Milliseconds of game time summed over all Updates; it is the clock that the per-cue
        /// delays in playSound are measured against.
        /// </summary>
        protected long cueTime;
        protected float soundVol;

        private int cCount;

        public MintAudioComponent(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(Audio.IMintAudio), this);

            // Only one instance may exist: a second construction throws because the shared manager
            // slot is already filled.
            if (Audio.Instance.Manager != null)
            {
                throw new InvalidOperationException("Cannot create audiomanager twice!");
            }

            Audio.Instance.Manager = this;

            cueDelays = new Dictionary<string, long>();
            currentEffects = new List<Cue>();
            songs = new Dictionary<string, Song>();
        }

        public override void Initialize()
        {
            base.Initialize();

            //initialize audio engine
            myAudioEngine = new AudioEngine(@"Content\Aud\Music.xgs");
            musicBank = new WaveBank(myAudioEngine, @"Content\Aud\Music.xwb");

            effectsBank = new SoundBank(myAudioEngine, @"Content\Aud\Effects.xsb");
            effects = myAudioEngine.GetCategory("Effects");
            music = myAudioEngine.GetCategory("Music");

            fadeTime = 0;
            currentFadeTime = 0;
            currentMusicFadeVol = 1.0f;

            //set defaults
            musCoeff = 0.4f;
            musicVol = 0.5f;
            soundVol = 0.7f;
            oFinalMusicVol = -1.0f;

            // Repeat is off so that a finished song stops, which lets the handler below move on
            // through the playlist.
            MediaPlayer.IsRepeating = false;
            MediaPlayer.MediaStateChanged += new EventHandler<EventArgs>(MediaPlayer_MediaStateChanged);
        }


        void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
            // Any state other than playing advances the playlist and wraps around: with three
            // songs at index 2, the next index is (2 + 1) % 3 = 0. A null or empty list, as
            // stopMusic leaves it, ends playback here.
            if (MediaPlayer.State != MediaState.Playing)
            {
                if (songList == null || songList.Length == 0)
                {
                    return;
                }
                currentSongIndex = (currentSongIndex + 1) % songList.Length;
                MediaPlayer.Play(getSong(songList[currentSongIndex]));
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

 

            switch (currentFade)
            {
                case FadeStyle.none:
                    currentMusicFadeVol = 1.0f;
                    break;
                case FadeStyle.into:
                    // A zero or negative fade time means no ramp, so the factor jumps straight to
                    // 1.
                    if (fadeTime <= 0)
                    {
                        currentMusicFadeVol = 1.0f;
                    }
                    else
                    {
                        // The factor is read before the elapsed time is added, so the first update
                        // of a fade uses 0. Example: with fadeTime 1000 and 16 ms updates, the
                        // factor reaches 1.0 on about the 64th update, and the state returns to
                        // none.
                        currentMusicFadeVol = MathHelper.Clamp(((float)currentFadeTime / (float)fadeTime), 0.0f, 1.0f);
                        currentFadeTime += gameTime.ElapsedGameTime.Milliseconds;
                    }
                    if (currentMusicFadeVol == 1.0f)
                    {
                        currentFade = FadeStyle.none;
                    }
                    break;
                case FadeStyle.outof:
                    if (fadeTime <= 0)
                    {
                        currentMusicFadeVol = 0.0f;
                    }
                    else
                    {
                        currentMusicFadeVol = 1.0f - MathHelper.Clamp(((float)currentFadeTime / (float)fadeTime), 0.0f, 1.0f);
                        currentFadeTime += gameTime.ElapsedGameTime.Milliseconds;
                    }

                    if (currentMusicFadeVol == 0.0f)
                    {
                        stopMusic();
                        currentFade = FadeStyle.none;
                    }
                    break;
                case FadeStyle.changing:
                    if (fadeTime <= 0)
                    {
                        currentMusicFadeVol = 0.0f;
                    }
                    else
                    {
                        currentMusicFadeVol = 1.0f - MathHelper.Clamp(((float)currentFadeTime / (float)fadeTime), 0.0f, 1.0f);
                        currentFadeTime += gameTime.ElapsedGameTime.Milliseconds;
                    }

                    // At silence the next song starts and the state becomes into with the same
                    // fadeTime. The halved time from playMusic is therefore spent once going down
                    // and once coming up.
                    if (currentMusicFadeVol == 0.0f)
                    {
                        currentFadeTime = 0;
                        currentSong = nextSong;
                        MediaPlayer.Play(getSong(currentSong));
                        currentFade = FadeStyle.into;
                    }
                    break;
            }

            cueTime += gameTime.ElapsedGameTime.Milliseconds;

            //perform music volume calc
            float finalMusicVol = MathHelper.Clamp(musicVol * currentMusicFadeVol * musCoeff, 0.0f, 1.0f);

            //is our music vol different then apply it.
            if (oFinalMusicVol != finalMusicVol)
            {
                MediaPlayer.Volume = finalMusicVol;
            }
            oFinalMusicVol = finalMusicVol;

            // Finished cues are collected first and removed in a second loop, because removing
            // items from currentEffects inside a foreach over it would throw.
            List<Cue> removalList = new List<Cue>();

            foreach (Cue cue in currentEffects)
            {
                //if our cue has finished playing lets toss it.
                if (!cue.IsPlaying)
                {
                    removalList.Add(cue);
                }
            }

            foreach (Cue cue in removalList)
            {
                currentEffects.Remove(cue);
            }

            // Ticks the XACT engine once per game update; XACT expects this to be called
            // regularly.
            myAudioEngine.Update();
        }

        #region Music Methods

        public int musicVolume
        {
            get
            {
                // Volume is exposed as an integer from 0 to 100. Setting 150 stores 1.0 and
                // setting -5 stores 0, and reading truncates, so a stored 0.555 reads as 55.
                return (int)(musicVol * 100);
            }
            set
            {
                musicVol = MathHelper.Clamp((float)value / 100, 0, 1);
            }
        }

        private Song getSong(string songName) {
            Song theSong;
            lock (songs)
            {
                // A name that was never loaded makes the dictionary indexer throw
                // KeyNotFoundException, so each song must first be loaded through loadSong or
                // loadSongs.
                theSong = songs[songName];
            }
            return theSong;

        }

        private void setSong(string name, Song nSong)
        {
            lock (songs)
            {
                // The first song stored under a name is kept, and later ones with the same name
                // are ignored.
                if (songs.ContainsKey(name))
                {
                    return;
                }
                songs[name] = nSong;
            }
        }

        public void loadSong(string songname, string resName)
        {
            lock (songs)
            {
                if (songs.ContainsKey(songname))
                {
                    return;
                }
                else
                {
                    setSong(songname, Game.Content.Load<Song>(resName));
                }
            }
        }

        public void loadSongs()
        {
            // Each content load runs before setSong checks the name, so a name that is already
            // loaded still loads its file, and that result is then not stored.
            setSong("gameend", Game.Content.Load<Song>(@"Aud/Music/gameend"));
            setSong("level0", Game.Content.Load<Song>(@"Aud/Music/level0"));
            setSong("level1", Game.Content.Load<Song>(@"Aud/Music/level1"));
            setSong("level2", Game.Content.Load<Song>(@"Aud/Music/level2"));
            setSong("level3", Game.Content.Load<Song>(@"Aud/Music/level3"));
            setSong("level4", Game.Content.Load<Song>(@"Aud/Music/level4"));
            setSong("title", Game.Content.Load<Song>(@"Aud/Music/title"));
            setSong("levelend", Game.Content.Load<Song>(@"Aud/Music/levelend"));
        }

        public bool musicMute { get; set; }

        public void pauseMusic()
        {
        }
        public void stopMusic()
        {
            // The list is dropped first, so the stop does not start its next song.
            songList = null;
            currentSong = null;
            MediaPlayer.Stop();
        }

        public void stopMusic(int fadeoutMillis)
        {
            fadeTime = fadeoutMillis;
            currentFadeTime = 0;
            this.currentFade = FadeStyle.outof;
        }

        public void playMusic(string name)
        {
            playMusic(name, 0);
        }

        public void playMusic(string name, int fadeinMillis)
        {
            playMusic(new string[] {name}, fadeinMillis);
        }

        /// <summary>
        /// The playlist and index are replaced before anything else. Even the early return for an
        /// already playing first song installs the new list for the MediaStateChanged handler.
        /// </summary>
        public void playMusic(string[] list, int fadeinMillis)
        {
            currentSongIndex = 0;
            songList = list;

            if ((songList == null) || (songList.Length == 0))
            {
                currentSong = null;
                MediaPlayer.Stop();
                return;
            }

            if (currentSong == list[currentSongIndex])
            {
                return;
            }

            // When music is already playing, the change is a crossfade: with 2000 ms, the old song
            // fades out for 1000 ms and the new one fades in for 1000 ms. Otherwise the song
            // starts at once and fades in over the full time, and 0 ms gives full volume on the
            // next Update.
            if (MediaPlayer.State == MediaState.Playing)
            {
                fadeTime = fadeinMillis / 2;
                currentFadeTime = 0;
                nextSong = list[currentSongIndex];
                currentFade = FadeStyle.changing;
                return;
            }
            else
            {
                fadeTime = fadeinMillis;
                currentFadeTime = 0;
                currentSong = list[currentSongIndex];
                MediaPlayer.Play(getSong(list[currentSongIndex]));
                currentFade = FadeStyle.into;
            }


        }

        public void changeMusic(string name)
        {
            playMusic(name, 0);
        }

        public void changeMusic(string name, int xoverMillis)
        {
            playMusic(name, xoverMillis);
        }

        public void changeMusic(string[] songs)
        {
            playMusic(songs, 0);
        }

        public void changeMusic(string[] songs, int xoverMillis)
        {
            playMusic(songs, xoverMillis);
        }

        public void restartMusic()
        {
            MediaPlayer.Stop();
            MediaPlayer.Play(songs[currentSong]);
        }
        #endregion

        #region Sound Methods
        public int soundVolume
        {
            get
            {
                return (int)(soundVol * 100);
            }
            set
            {
                soundVol = MathHelper.Clamp((float)value / 100, 0, 1);
                // The new level is pushed to the XACT Effects category at once, so cues that are
                // already playing change volume too.
                effects.SetVolume(soundVol);
            }
        }

        public bool soundMute { get; set; }

        public void playSound(string sound)
        {
            playSound(sound, 0);
        }

        public void playSound(string sound, int delayMills)
        {
            // Each cue name stores the cueTime up to which it is blocked. Example: a sound played
            // at cueTime 1000 with delay 200 is refused while cueTime is 1200 or less, and plays
            // again once cueTime passes 1200.
            if (!cueDelays.ContainsKey(sound))
            {
                cueDelays[sound] = -1;
            }

            // With delay 0 the same sound still cannot play twice within one update, because
            // cueTime has not advanced. A new name starts at -1, so it plays even at cueTime 0.
            if (cueDelays[sound] >= cueTime)
            {
                return;
            }

            Cue engineEffect = effectsBank.GetCue(sound);
            engineEffect.Play();
            currentEffects.Add(engineEffect);
            cCount++;
            cueDelays[sound] = cueTime + delayMills;
            return;

        }

        public void clearSounds()
        {
            foreach (Cue cue in currentEffects)
            {
                // Stops every tracked cue immediately rather than letting it finish, then drops
                // them all from the list.
                cue.Stop(AudioStopOptions.Immediate);
            }
            currentEffects.Clear();
        }
        #endregion
    }
}
