// A stand-in for the game's picture store (where the client puts uploaded head pictures), not the real one:
// in the login web server, image/upload takes a POSTed picture and answers the URL it is kept under,
// image/<name> gives the picture back. Pictures are kept in memory while the server runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
    public static class ImageStore
    {
        private static Dictionary<string, byte[]> sImages = new Dictionary<string, byte[]>();

        // path is what follows "image/"; false when it names no kept picture
        public static bool Answer(HttpListenerContext context, string path)
        {
            byte[] body;
            if (path == "upload" && context.Request.HttpMethod == "POST")
            {
                byte[] data;
                using (var m = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(m);
                    data = m.ToArray();
                }
                string name;
                using (MD5 md5 = MD5.Create())
                {
                    name = BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "").ToLower() + ".png";
                }
                lock (sImages)
                {
                    sImages[name] = data;
                }
                body = Encoding.UTF8.GetBytes(context.Request.Url.GetLeftPart(UriPartial.Authority) + "/image/" + name);
                context.Response.ContentType = "text/plain; charset=utf-8";
            }
            else
            {
                lock (sImages)
                {
                    if (!sImages.TryGetValue(path, out body))
                    {
                        return false;
                    }
                }
                context.Response.ContentType = "image/png";
            }
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            return true;
        }
    }
}
