/*
 * An empty attribute; it carries no data and only marks what it decorates.
 */
using System;

/// <summary>
/// 如果修饰语句块或者方法块，表示不运行checkScene的方法，在这个范围内的代码都不会受到checkScene处理
/// 这个只是保证了响应Update和FixedUpdate的情况下，才能够用于判定时间和进行检查，其他情况下不能使用这个。
/// </summary>
public class IgnoreCheck : Attribute
{
    public IgnoreCheck()
    {
    }
}
