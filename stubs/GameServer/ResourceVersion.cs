// A stand-in for the game's resource download server, not the real one. It serves one resource version of its own
// (res_version in the settings; versions count 1, 2, ... and the client's packaged resources are version 1), made from
// the files under res_dir: bundles.txt there names each bundle's assets ("bundle<TAB>asset path" lines) and each asset
// is the file at that path. GET res/<big version>/<platform>/<version>/AllFileList.xml gives the file list (the client's
// AssetBundleDatas as XML), res/.../<version>/<bundle>.unity3d the bundle in the engine stand-in's plain container
// format: a line "AssetBundle", then for each asset a line "<asset path><TAB><byte count>", the bytes and a line break.
// A bundle with an asset file missing answers 404. The login answer offers this version when res_version is set, and a
// newer program when exe_version is set and is not the client's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Game;

namespace GameServer
{
    public static class ResourceVersion
    {
        public static DownLoadData Offer(Settings settings, GameToLoginDataV2 request)
        {
            string baseUrl = string.Format("http://{0}:{1}/", settings["host"], settings["http_port"]);
            string exe = settings["exe_version"];
            bool newExe = exe != string.Empty && request != null && request.exeVersion != exe;
            string res = settings["res_version"];
            return new DownLoadData
            {
                exeVersion = newExe ? exe : string.Empty,
                exeUrl = newExe ? baseUrl : string.Empty,
                resVersion = res,
                resUrl = res != string.Empty ? baseUrl + "res/" : string.Empty,
            };
        }

        // path is what follows "res/"; answers and returns true for this version's files
        public static bool Answer(HttpListenerContext context, Settings settings, string path)
        {
            string[] parts = path.Split('/');
            string version = settings["res_version"];
            if (parts.Length < 2 || version == string.Empty || parts[parts.Length - 2] != version)
            {
                return false;
            }
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["res_dir"]);
            var bundles = File.ReadAllLines(Path.Combine(dir, "bundles.txt"))
                .Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))
                .Select(line => line.Split('\t'))
                .GroupBy(cols => cols[0].Trim(), cols => cols[1].Trim())
                .ToList();
            string file = parts[parts.Length - 1];
            byte[] body = null;
            if (file == "AllFileList.xml")
            {
                body = Encoding.UTF8.GetBytes(FileList(dir, version, bundles).ToString());
            }
            else
            {
                var bundle = bundles.FirstOrDefault(b => b.Key + ".unity3d" == file);
                if (bundle != null && bundle.All(asset => File.Exists(Path.Combine(dir, asset))))
                {
                    body = Bundle(dir, bundle);
                }
            }
            if (body == null)
            {
                SafeLog.LogError("res {0}: not found", path);
                return false;
            }
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            return true;
        }

        private static byte[] Bundle(string dir, IEnumerable<string> assets)
        {
            var stream = new MemoryStream();
            byte[] header = Encoding.UTF8.GetBytes("AssetBundle\n");
            stream.Write(header, 0, header.Length);
            foreach (string asset in assets)
            {
                byte[] bytes = File.ReadAllBytes(Path.Combine(dir, asset));
                byte[] line = Encoding.UTF8.GetBytes(asset + "\t" + bytes.Length + "\n");
                stream.Write(line, 0, line.Length);
                stream.Write(bytes, 0, bytes.Length);
                stream.WriteByte((byte)'\n');
            }
            return stream.ToArray();
        }

        // the XmlSerializer form of the client's AssetBundleDatas; a bundle's size is that of its assets
        private static XElement FileList(string dir, string version, List<IGrouping<string, string>> bundles)
        {
            int count;
            int.TryParse(version, out count);
            return new XElement("AssetBundleDatas",
                new XElement("curVersion", version),
                new XElement("allVersions", Enumerable.Range(1, Math.Max(count - 1, 0)).Select(v => v.ToString()).Concat(new[] { version })
                    .Select(v => new XElement("string", v))),
                new XElement("bundles", bundles.Select((b, i) => new XElement("AssetBundleData",
                    new XElement("id", i + 1),
                    new XElement("ver", version),
                    new XElement("name", b.Key),
                    new XElement("depends"),
                    new XElement("download", "true"),
                    new XElement("Assets", b.Select(asset => new XElement("string", asset))),
                    new XElement("crc", 0),
                    new XElement("nativeRes", "false"),
                    new XElement("size", b.Sum(asset => File.Exists(Path.Combine(dir, asset)) ? new FileInfo(Path.Combine(dir, asset)).Length : 0))))));
        }
    }
}
