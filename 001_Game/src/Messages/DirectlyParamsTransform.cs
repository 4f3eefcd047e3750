namespace Game.Messages
{
    /// <summary>
    /// Transform of a method without delegate parameters: the arguments go on the wire as they are.
    /// </summary>
    public class DirectlyParamsTransform : IParamsTransform
    {
        public DirectlyParamsTransform(MethodCallInfo method)
        {
        }

        public object[] transe_to_seralse(TransformContext context, object[] _args)
        {
            return _args;
        }

        public object[] transe_to_run(TransformContext context, object[] _args)
        {
            return _args;
        }
    }
}
