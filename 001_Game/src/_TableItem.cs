/*
 * Base of a table row. CollectFields names the fields a row reads from the table file, each
 * against its column; CheckRes hands the row's resource paths to a resource check.
 */
namespace Game
{
    public abstract class _TableItem
    {
        public abstract void CollectFields(FieldPairTable fields);

        public virtual void CheckRes(_TableCheckRes data)
        {
        }
    }
}
