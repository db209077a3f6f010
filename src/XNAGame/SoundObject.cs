/*
 * Base type for playable sounds: it holds an ID that is -1 until set, and its virtual controls do
 * nothing. Subclasses override them to drive a real player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace XNAGame
{
    public class SoundObject
    {
        protected int ID;
        public SoundObject() { ID = -1; }
        public SoundObject(int p_id) { ID = p_id; }
        public int id() { return ID; }
        public void set_id(int i) { ID = i; }
        public virtual void set_sound(ref object o) { }
        public virtual void vstop() { }
        public virtual void vpause() { }
        public virtual void vplay() { }
        /// <summary>
        /// The default reports silence and a Stopped state, so an object without overrides looks
        /// idle.
        /// </summary>
        public virtual float vget_volume() { return 0; }
        public virtual void vset_volume(float v) { }
        public virtual SoundState vstate() { return SoundState.Stopped; }
        public virtual void vloop(bool doLoop) { }
    }
}
