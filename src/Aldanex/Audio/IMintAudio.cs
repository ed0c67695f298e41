using System;
using System.Linq;

namespace Aldanex.Audio
{
    /// <summary>
    /// Interface for audio player control.
    /// manager objects sent to implementors of this 
    /// interfaces should only have the calls in this class
    /// </summary>
    public interface IMintAudio
    {
        #region Music

        /// <summary>
        /// Gets or sets how loud the music should be played,
        /// values range from zero to 100.
        /// </summary>
        int musicVolume
        {
            // Range 0 to 100, the same scale as the values saved in playerData.
            get;
            set;
        }


        /// <summary>
        /// Pauses the current song until restartMusic is called.
        /// </summary>
        void pauseMusic();


        /// <summary>
        /// Stops the object from playing music.
        /// </summary>
        void stopMusic();


        /// <summary>
        /// Stops playing a section of music over a determined
        /// amount of time.
        /// </summary>
        /// <param name="fadeoutMillis">The duration of the fadeout.</param>
        void stopMusic(int fadeoutMillis);


        /// <summary>
        /// Plays a song with the specified name.
        /// </summary>
        /// <param name="name">The name of the song to play.</param>
        void playMusic(String name);


        /// <summary>
        /// Plays a song with a custom fadein.
        /// </summary>
        /// <param name="name">The name of the song to play.</param>
        /// <param name="fadeinMillis">The time to fade in (in milliseconds).</param>
        void playMusic(String name, int fadeinMillis);


        /// <summary>
        /// Changes songs.
        /// </summary>
        /// <param name="name">The new song to change to.</param>
        void changeMusic(String name);


        /// <summary>
        /// Changes songs with a custom fade time.
        /// </summary>
        /// <param name="name">The new song to change to.</param>
        /// <param name="xoverMillis">The time to fade in (in milliseconds).</param>
        void changeMusic(String name, int xoverMillis);


        /// <summary>
        /// Changes songs randomly from a list of songs.
        /// </summary>
        /// <param name="songs">The songs to change between.</param>
        void changeMusic(String[] songs);


        /// <summary>
        /// Changes songs randomly from a list of songs with a custom fade time.
        /// </summary>
        /// <param name="songs">The songs to change between.</param>
        /// <param name="xoverMillis">The time to fade in (in milliseconds).</param>
        void changeMusic(String[] songs, int xoverMillis);


        /// <summary>
        /// Restarts whatever song is playing from the beginning.
        /// </summary>
        void restartMusic();

        #endregion

        #region Sound Effects
        /// <summary>
        /// Gets or sets how loud the sfx should be played,
        /// values range from zero to 100.
        /// </summary>
        int soundVolume
        {
            // Range 0 to 100, the same scale as the values saved in playerData.
            get;
            set;
        }


        /// <summary>
        /// Plays a sound effect with the specified name.
        /// </summary>
        /// <param name="sound">The name of the sound to play.</param>
        void playSound(String sound);


        /// <summary>
        /// Plays a sound effect with a specified name.  If 
        /// the same sound is called within the specified time
        /// period, then the sound will not play.
        /// </summary>
        /// <param name="sound">The name of the sound to play.</param>
        /// <param name="spacing">The minimum amount of time between
        /// replaying the same sound.</param>
        void playSound(String sound, int spacing);


        /// <summary>
        /// Clears all the sound effects.
        /// </summary>
        void clearSounds();


        /// <summary>
        /// Loads a single sound effect or song manually.
        /// </summary>
        /// <param name="songname">The name of the song.  This
        /// is what you call playSound with.</param>
        /// <param name="resName">The filename of the audio.</param>
        void loadSong(String songname, String resName);

        #endregion

    }
}
