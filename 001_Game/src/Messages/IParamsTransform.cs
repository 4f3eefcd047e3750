/*
 * Two converter contracts for remote-call values, both taking a TransformContext: one maps whole
 * argument arrays, the other single values, each in two directions, toward serialisation and
 * toward execution.
 */
namespace Game.Messages
{
    /// <summary>
    /// 所有参数必须继承这个接口
    /// </summary>
	public interface IParamsTransform
	{
		object[] transe_to_seralse(TransformContext context, object[] _args);
		object[] transe_to_run(TransformContext context, object[] _args);
	}

    /// <summary>
    /// 所有参数必须继承这个接口
    /// </summary>
    public interface ITransformType
    {
        object transe_to_seralse(TransformContext context, object resV);
        object transe_to_run(TransformContext context, object _arg);
    }
}
