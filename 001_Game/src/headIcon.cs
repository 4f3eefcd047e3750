/*
 * Maps a head icon id to a path and a url.
 */
namespace Game
{
    public class headIcon : _TableItem
    {
        public int id;
        public string path;
        public string url;

        public headIcon() 
        { 
        }

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "path", "path");
            fields.addField(this, "url", "url");
        }
        /// <summary>
        /// Only path is submitted for the resource check, labelled with the icon id; url is not.
        /// </summary>
        public override void CheckRes(_TableCheckRes data)
        {
            base.CheckRes(data);
            data.itemMsg = "headIcon ID:" + id;
            data.urls.Add(path);
        }
    }
}
