/*
 * Effect row holding an effect resource name, a bind point, a follow flag and a scale. Its
 * resource check queues the effect name under an "EffectItem ID:" message.
 */
namespace Game.Tables
{
    public class EffectItem : _TableItem
    {
        public int id;
        /// <summary>
        /// Starts as an empty string, so a row whose effect is never assigned adds an empty string
        /// rather than null to the check list.
        /// </summary>
        public string effect = string.Empty;
        public int bind_point;
        public int follow;
        public float scale;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "effect", "effect");
            fields.addField(this, "bind_point", "bind_point");
            fields.addField(this, "follow", "follow");
            fields.addField(this, "scale", "scale");
        }
        
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "EffectItem ID:" + id;
            data.urls.Add(effect);
        }
    }

}
