/*
 * Enum of argument names such as key, index and capacity.
 */
namespace Game
{
	internal enum ExceptionArgument
	{
		obj,
		dictionary,
		array,
		info,
		key,
		collection,
		match,
		converter,
		queue,
		stack,
		capacity,
		index,
		startIndex,
		value,
		count,
		arrayIndex,
		item
	}
}
