/*
 * Keeps two registries: loaded sound assets under resource IDs, and playback objects under sound
 * IDs. The ID counters are static, so IDs stay unique across every SoundManager instance while
 * each instance keeps its own dictionaries. The registries are not linked here; GetLoadedSound
 * returns an object in the form that SoundObject.set_sound takes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace XNAGame
{
    public class SoundManager
    {
        // These start at -1 and ADD +1 before putting anything.
        static int R_ID = -1; // loaded resource IDs
        static int S_ID = -1; // playback object IDs

        private bool isMuted = false;
        public bool IsMuted { get { return isMuted; } }

        private Dictionary<int, object> loadedSounds = new Dictionary<int, object>();
        private Dictionary<int, SoundObject> sobjects = new Dictionary<int, SoundObject>();

        public SoundManager()
        {
        }

        // Sound effect things:
        public object GetLoadedSound(int id)
        {
            if (loadedSounds.ContainsKey(id))
            {
                return loadedSounds[id];
            }
            return null;
        }

        public SoundObject GetSoundObject(int id)
        {
            if (sobjects.ContainsKey(id)) { return sobjects[id]; }
            return null;
        }

        /// <summary>
        /// T is the asset type handed to ContentManager.Load. Any exception returns -1 before the
        /// counter moves, so a failed load uses up no ID; the first successful load returns 0.
        /// </summary>
        public int LoadSound<T>(string assetname, ContentManager c)
        {
            try
            {
                T o = c.Load<T>(assetname);
                loadedSounds.Add(++R_ID, o);
            }
            catch
            {
                return -1;
            }
            return R_ID;
        }

        /// <summary>
        /// Only SoundFX and SongFX are created; any other type returns -1 without using up an ID.
        /// The first object created gets ID 0.
        /// </summary>
        public int AddSound<T>()
        {
            if (typeof(T) == typeof(SoundFX))
            {
                SoundFX sfx = new SoundFX();
                sfx.set_id(++S_ID);
                sobjects.Add(S_ID, sfx);
                return S_ID;
            }
            else if (typeof(T) == typeof(SongFX))
            {
                SongFX songFX = new SongFX();
                songFX.set_id(++S_ID);
                sobjects.Add(S_ID, songFX);
                return S_ID;
            }
            return -1;
        }

        /// <summary>
        /// Only unregisters the object and does not stop it, so a sound that is playing keeps
        /// playing.
        /// </summary>
        public bool RemoveSound(int id)
        {
            if (sobjects.ContainsKey(id))
            {
                sobjects.Remove(id);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Sets every registered object's volume to 0; objects added later are not muted.
        /// </summary>
        public void MuteAll()
        {
            foreach (KeyValuePair<int, SoundObject> p in sobjects)
            {
                p.Value.vset_volume(0f);
            }
            isMuted = true;
        }

        /// <summary>
        /// Restores every object to volume 1, not to its volume before muting, so custom levels are
        /// lost.
        /// </summary>
        public void UnmuteAll()
        {
            foreach (KeyValuePair<int, SoundObject> p in sobjects)
            {
                p.Value.vset_volume(1f);
            }
            isMuted = false;
        }

    }
}
