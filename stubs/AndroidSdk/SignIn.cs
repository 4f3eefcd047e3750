// Stand-ins for the sign-in SDKs' services (360, WeChat, QQ), not the real ones: the user of this install (kept in a file
// of the app's data folder, as an SDK keeps its signed-in user) and the token the service signs for him, which the
// stand-in login server checks with the same key (its setting sdk_key).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace AndroidSdk
{
    public static class SignIn
    {
        public static string key = "standin-sdk-key";

        // The signed-in user of this install at the provider, made on the first sign-in.
        public static string User(string provider)
        {
            string file = Path.Combine(Application.persistentDataPath, provider + ".user");
            if (!File.Exists(file))
                File.WriteAllText(file, Guid.NewGuid().ToString("N"));
            return File.ReadAllText(file).Trim();
        }

        public static void SignOut(string provider)
        {
            File.Delete(Path.Combine(Application.persistentDataPath, provider + ".user"));
        }

        // "<user>.<signature>": the provider's word that this user signed in.
        public static string Token(string provider, string user)
        {
            return user + "." + Sign(provider + ":" + user);
        }

        public static string Sign(string text)
        {
            using (HMACSHA256 h = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
                return BitConverter.ToString(h.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
        }
    }
}
