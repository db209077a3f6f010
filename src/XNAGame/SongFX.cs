/*
 * Adapts a Song to the SoundObject calls by forwarding them to the static MediaPlayer. Because
 * MediaPlayer is global, volume, state, looping and play position are shared by all SongFX
 * instances rather than held per instance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace XNAGame
{
    public class SongFX : SoundObject
    {
        Song s;
        /// <summary>
        /// Throws InvalidCastException if o is not a Song; a null is stored as is, and vplay then
        /// never starts playback.
        /// </summary>
        public override void set_sound(ref object o)
        {
            s = (Song)o;
        }

        public override float vget_volume() { return MediaPlayer.Volume; }
        public override void vset_volume(float v) { MediaPlayer.Volume = MathHelper.Clamp(v, 0f, 1f); }
        public override SoundState vstate() 
        {
            // Maps the player's state onto SoundState, treating any unlisted state as Stopped.
            switch (MediaPlayer.State)
            {
                case MediaState.Playing: return SoundState.Playing;
                case MediaState.Paused: return SoundState.Paused;
                case MediaState.Stopped: return SoundState.Stopped;
                default: return SoundState.Stopped;
            }
        }
        public override void vloop(bool doLoop) { MediaPlayer.IsRepeating = doLoop; }
        public override void vpause() { MediaPlayer.Pause(); }
        public override void vstop() { MediaPlayer.Stop(); }
        /// <summary>
        /// Paused resumes whatever MediaPlayer has paused, even if another SongFX started it.
        /// Stopped plays this song. Playing does nothing, so a call never switches away from a song
        /// that is already playing.
        /// </summary>
        public override void vplay() 
        {
            if (vstate() == SoundState.Paused)
            {
                MediaPlayer.Resume();
            }
            else if (vstate()== SoundState.Stopped && s != null)
            {
                MediaPlayer.Play(s);
            }
        }
        public TimeSpan play_pos() { return MediaPlayer.PlayPosition; }
    }
}
