/*
 * Sound row holding a sound resource name and a float volume. Its resource check queues the sound
 * name tagged with the row id.
 */
namespace Game.Tables
{
    public class SoundItem : _TableItem
    {
        public int id;
        /// <summary>
        /// Starts empty, so a row with no sound assigned adds an empty string instead of null to
        /// data.urls.
        /// </summary>
        public string sound = string.Empty;
        public float volume;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "sound", "sound");
            fields.addField(this, "volume", "volume");
        }

        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "sound ID:" + id;
            data.urls.Add(sound);
        }
    }
}
