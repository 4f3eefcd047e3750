/*
 * Holds one grant issued by an exclusive permission manager: a priority level, a yes/no flag that
 * the manager revokes through SetPermission, and a link back to that manager.
 */
namespace Game.Commands
{
    //互斥式权限
    public class ExclusivePermission : IPermission
    {
        private int mLevel;
        private bool mPermission;
        private IPermissionMgr mMgr;

        public ExclusivePermission(IPermissionMgr _mgr, int level, bool permission)
        {
            mLevel = level;
            mPermission = permission;
            mMgr = _mgr;

        }

        public int level { get { return mLevel; } }

        public bool hasPermission { get { return mPermission; } }

        public IPermissionMgr mgr
        {
            get { return mMgr; }
        }

        public void SetPermission(bool permission)
        {
            mPermission = permission;
        }

    }
}
