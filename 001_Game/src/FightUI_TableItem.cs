/*
 * Holds display settings for one fight UI entry: image and effect paths, several integer ids and
 * flags, three text and image pairs for left, middle and right, and a sound id. CheckRes passes on
 * only the image and effect paths that are set.
 */
using System;

namespace Game
{
    public class FightUI_TableItem : _TableItem
    {
        public int id;
        public string pic;
        public string effect;
        public int dead_show;
        public int alpha;
        public int icon;
        public int textid;
        public int titleid;
        public int cancel;
        public int choose;
        public int target;
        public int cover;
        public int confirm;
        public int ok_close;
        public int left_text;
        public string left_img;
        public int right_text;
        public string right_img;
        public int middle_text;
        public string middle_img;
        public int soundid;
        
        

        public FightUI_TableItem() 
        { 
        }

        /// <summary>
        /// Each pair names the field first and the column second, so renaming either side means
        /// changing only its own string.
        /// </summary>
        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "pic", "pic");
            fields.addField(this, "effect", "effect");
            fields.addField(this, "dead_show", "dead_show");
            fields.addField(this, "alpha", "alpha");
            fields.addField(this, "icon", "icon");
            fields.addField(this, "textid", "textid");
            fields.addField(this, "titleid", "titleid");
            fields.addField(this, "cancel", "cancel");
            fields.addField(this, "choose", "choose");
            fields.addField(this, "target", "target");
            fields.addField(this, "cover", "cover");
            fields.addField(this, "confirm", "confirm");
            fields.addField(this, "ok_close", "ok_close");
            fields.addField(this, "left_text", "left_text");
            fields.addField(this, "right_text", "right_text");
            fields.addField(this, "middle_text", "middle_text");
            fields.addField(this, "left_img", "left_img");
            fields.addField(this, "right_img", "right_img");
            fields.addField(this, "middle_img", "middle_img");
            fields.addField(this, "soundid", "soundid");
        }
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            // itemMsg is set before the urls are added, and labels them with this row's id.
            data.itemMsg = "fight ID:" + id;
            // Blank pic or effect values are skipped, so a row without an image or effect adds
            // nothing to the check. The left, right and middle image paths are not submitted.
            if (!String.IsNullOrEmpty(pic))
            {
                data.urls.Add(pic);
            }
            if (!String.IsNullOrEmpty(effect))
            {
                data.urls.Add(effect);
            }
        }
    }
}
