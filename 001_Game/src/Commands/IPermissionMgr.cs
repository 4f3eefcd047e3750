/*
 * Manager contract whose only member removes a given permission.
 */
namespace Game.Commands
{
    public interface IPermissionMgr
    {
        void Remove(IPermission permission);
    }
}
