/*
 * Exposes a permission's owning manager and whether it is currently held.
 */
namespace Game.Commands
{
    /// <summary>
    /// 权限接口
    /// </summary>
    public interface IPermission
    {
        IPermissionMgr mgr { get; }
        bool hasPermission { get; }
    }
}
