/*
 * Holds per-platform settings read from columns of the same names: a debug value, update, language
 * and verify locations, and a platform type.
 */
namespace Game
{
    public class Platform_TableItem : _TableItem
    {
        public int id;
        public int debug;
        public string update_url;
        public string language_path;
        public string verify_url;
        public int plat_type;

        public Platform_TableItem() 
        { 
        }

        /// <summary>
        /// The url and path fields are stored as plain strings; nothing here checks their form.
        /// </summary>
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "debug", "debug");
            fields.addField(this, "update_url", "update_url");
            fields.addField(this, "language_path", "language_path");
            fields.addField(this, "verify_url", "verify_url");
            fields.addField(this, "plat_type", "plat_type");
        }
    }
}
