/*
 * Holds a Character indirectly as its scene plus id and resolves it again on each Get through the
 * scene's lookup, so a character that has left the scene gives null rather than a stale object.
 * make and Set record the pair, with null input stored as no scene and id -1, the same state Clear
 * leaves. Equality, hashing and ordering use only that pair.
 */
using Game.Battles.Datas;
using Game.Battles.Scenes;


namespace Game.Battles.Objects
{
    public struct SafeObject<T> : System.IComparable<SafeObject<T>> where T : Character
    {
        SceneBase mScene;
        int mID;

        public SceneBase scene { get { return mScene; } }
        public int id { get { return mID; } }

        /// <summary>
        /// A null character gives the cleared state. A default-constructed value has id 0 but no
        /// scene, so Get still returns null.
        /// </summary>
        public static SafeObject<T> make(T c)
        {
            SafeObject<T> o;
            if (c != null)
            {
                o.mScene = c.scene;
                o.mID = c.id;
            }
            else
            {
                o.mScene = null;
                o.mID = -1;
            }
            return o;
        }

        public void Set(T c)
        {
            if (c != null)
            {
                mScene = c.scene;
                mID = c.id;
            }
            else
            {
                mScene = null;
                mID = -1;
            }
        }

        /// <summary>
        /// Returns null when there is no scene, when the id is no longer found, or when the found
        /// character is not a T.
        /// </summary>
        public T Get()
        {
            if (mScene != null)
                return mScene.FindCharacter(mID) as T;
            return null;
        }

        public void Clear()
        {
            mScene = null;
            mID = -1;
        }

        public override bool Equals(object obj)
        {
            SafeObject<T> o = (SafeObject<T>)obj;
            // Compares the scene by reference together with the id.
            return o.id == this.id && o.scene == this.scene;
        }

        public override int GetHashCode()
        {
            // With no scene the hash is just the id; for example, id 5 gives 5.
            return (scene != null ? scene.GetHashCode() : 0) ^ id;
        }

        /// <summary>
        /// Orders by id first. At equal ids a missing scene sorts first: this without a scene
        /// against other with one gives 0 - 1 = -1. When both scenes are present, their guids
        /// decide.
        /// </summary>
        public int CompareTo(SafeObject<T> other)
        {
            int res = this.id.CompareTo(other.id);
            if (res != 0)
                return res;

            if (this.scene == null || other.scene == null)
                return (this.scene == null ? 0 : 1) - (other.scene == null ? 0 : 1);

            return this.scene.guid.CompareTo(other.scene.guid);
        }
    }
}
