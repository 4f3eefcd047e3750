/*
 * An object in a battle scene. The scene links it (NotifyScene) before calling Create with the
 * server's data, whose id becomes the object's id. NotifyDestroy only flags it; the scene removes
 * flagged objects in its next Update and then calls Destroy.
 */
using Game.Battles.Datas;
using Game.Battles.Scenes;

namespace Game.Battles.Objects
{
    public abstract class BaseObject
    {
        int mId = -1;
        SceneBase mScene;
        bool mWillDestroy = false;

        public int id { get { return mId; } }

        public SceneBase scene { get { return mScene; } }

        public bool willDestroy { get { return mWillDestroy; } }

        public void NotifyScene(SceneBase _scene)
        {
            mScene = _scene;
        }

        public virtual bool Create(ObjectBattleAsyncData data)
        {
            if (data == null)
                return false;
            mId = data.id;
            return true;
        }

        public virtual void Update(FrameTimer ft)
        {
        }

        public virtual void Destroy()
        {
        }

        public void NotifyDestroy()
        {
            mWillDestroy = true;
        }

        /// <summary>
        /// Lets callers test an object the way they test engine objects (if (obj) ...).
        /// </summary>
        public static implicit operator bool(BaseObject obj)
        {
            return obj != null;
        }
    }
}
