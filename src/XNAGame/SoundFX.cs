/*
 * Wraps one SoundEffect and a single SoundEffectInstance made from it. Every control method is a
 * no-op until set_sound receives a non-null effect. Changing the loop setting goes through
 * rebuild, which replaces the instance and so resets any playback in progress. set_pos has an
 * empty body.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace XNAGame
{
    public class SoundFX : SoundObject
    {
        SoundEffectInstance sei;
        SoundEffect p_sf;
        public void set_pos(Vector3 v) { }
        /// <summary>
        /// A null argument is ignored and the current sound is kept. Otherwise the old instance is
        /// stopped and disposed before the cast, and a non-SoundEffect argument throws
        /// InvalidCastException.
        /// </summary>
        public override void set_sound(ref object o)
        {
            if (o != null)
            {
                if (sei != null) { sei.Stop(); sei.Dispose(); }
                p_sf = (SoundEffect)o;
                sei = p_sf.CreateInstance();
            }
        }
        public override SoundState vstate()
        {
            if (sei == null)
                return SoundState.Stopped;
            else
                return sei.State;
        }
        /// <summary>
        /// Reports full volume when no instance exists yet.
        /// </summary>
        public override float vget_volume() { return (sei == null) ? 1f : sei.Volume; }
        /// <summary>
        /// The volume is clamped to 0 to 1, so, for example, 1.5 becomes 1 and -0.2 becomes 0.
        /// </summary>
        public override void vset_volume(float v) { if (sei == null) { return; } sei.Volume = MathHelper.Clamp(v, 0f, 1f); }
        
        /// <summary>
        /// Stops and releases the current instance and swaps in a fresh one at the same volume,
        /// because looping has to be set before playback starts.
        /// </summary>
        public void rebuild()
        {
            if (sei == null) { return; }
            float volume = sei.Volume;
            sei.Stop();
            sei.Dispose();
            sei = p_sf.CreateInstance();
            sei.Volume = volume;
        }

        /// <summary>
        /// Calls rebuild every time, even when the loop setting does not change, so a playing sound
        /// stops and restarts from the beginning on the next vplay; the volume is carried over.
        /// </summary>
        public override void vloop(bool doLoop)
        {
            if (sei == null) { return; }
            rebuild();
            sei.IsLooped = doLoop;
        }

        public override void vstop()
        {
            if (sei == null) { return; }
            if (vstate() != SoundState.Stopped) { sei.Stop(); }
        }

        public override void vpause()
        {
            if (sei == null) { return; }
            if (vstate() != SoundState.Paused) { sei.Pause(); }
        }

        /// <summary>
        /// A sound that is already playing is left alone rather than restarted; a paused one
        /// continues from where it stopped.
        /// </summary>
        public override void vplay()
        {
            if (sei == null) { return; }
            switch (vstate())
            {
                case SoundState.Playing: { break; }
                case SoundState.Paused: { sei.Resume(); break; }
                case SoundState.Stopped: { sei.Play(); break; }
            }
        }

    }
}
