namespace Game
{
    public enum DrabeViaErrorCode
    {
        ERRNO_SUCCEED = 0,				//啥都成功
        ParamError = 1001,				// 参数错误
        GUID_Repeti = 1004,				// guid重复请求
        Request_More = 1010,			// 操作过于频繁
        Login_Fail = 1101,				// 登陆失败
        Sms_Error = 1109,				// 获取短信验证码出错
        NotHas_User = 1113,				// 没有此用户
        Password_Error = 1114,					// 密码出错
        Code_Error = 1120,					// 验证码错误
        Password_Error_More = 1122,					// 密码错误次数过多，请稍后再试
        User_Lock = 1142,				// 账号处于封印状态
        New_Device = 1143,				// 登陆错误 - 没有登陆过此设备
        User_Free = 1147,				//账号处于解封状态
        Request_Bind = 1144,				// 需要绑定手机号
        Http_Not_Post = 1304,				// HTTP请求，只能用POST
    };
}
