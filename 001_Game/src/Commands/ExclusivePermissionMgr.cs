/*
 * Grants permission to one holder at a time, chosen by level. Request grants when nobody holds it,
 * or when the requested level is strictly higher than the holder's; in that case the old holder's
 * flag is turned off. Equal or lower levels get a denied permission. Remove clears the slot only
 * for the current holder, and it does not restore an earlier holder that was revoked.
 */
namespace Game.Commands
{
    //互斥式权限管理器
    public class ExclusivePermissionMgr : IPermissionMgr
    {
        ExclusivePermission curPermission;

        public ExclusivePermissionMgr()
        {
        }

        public ExclusivePermission Request(int level)
        {
            if (curPermission == null)
            {
                curPermission = new ExclusivePermission(this, level, true);
                return curPermission;
            }
            if (level > curPermission.level)
            {
                curPermission.SetPermission(false);
                curPermission = new ExclusivePermission(this, level, true);
                return curPermission;
            }
            return new ExclusivePermission(this, level, false);
        }

        public void Remove(IPermission permission)
        {
            Remove(permission as ExclusivePermission);
        }

        public void Remove(ExclusivePermission permission)
        {
            if (permission == curPermission)
            {
                curPermission = null;
            }
        }
    }

}
