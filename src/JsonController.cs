/*
 * Save serializes the state with JsonUtility and encrypts it with a fresh random IV, then stores
 * IV and ciphertext together as one Base64 string. Load reverses this, taking the first 16 bytes
 * as the IV. The key is the SHA-256 hash of the password, so it is 32 bytes and selects AES-256.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace JsonCore
{
    /// <summary>
    /// Keeps a GameState in PlayerPrefs under key as JSON, encrypted with AES under a key made
    /// from the password.
    /// </summary>
    public class JsonController
    {
        readonly string key;
        readonly byte[] secret;

        public JsonController(string key, string password)
        {
            this.key = key;
            secret = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(password));
        }

        public void Save(GameState state)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = secret;
                byte[] json = Encoding.UTF8.GetBytes(JsonUtility.ToJson(state));
                byte[] data = aes.CreateEncryptor().TransformFinalBlock(json, 0, json.Length);
                byte[] stored = new byte[aes.IV.Length + data.Length];
                aes.IV.CopyTo(stored, 0);
                data.CopyTo(stored, aes.IV.Length);
                PlayerPrefs.SetString(key, Convert.ToBase64String(stored));
                // Writes PlayerPrefs to disk now instead of leaving it until the application
                // quits.
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// A new game when nothing is stored.
        /// </summary>
        public GameState Load()
        {
            string text = PlayerPrefs.GetString(key, string.Empty);
            if (text == string.Empty)
                return new GameState(true);
            byte[] stored = Convert.FromBase64String(text);
            // An AES IV is one 16-byte block, the length Save writes in front of the ciphertext.
            byte[] iv = new byte[16];
            Array.Copy(stored, iv, 16);
            using (Aes aes = Aes.Create())
            {
                byte[] json = aes.CreateDecryptor(secret, iv).TransformFinalBlock(stored, 16, stored.Length - 16);
                return JsonUtility.FromJson<GameState>(Encoding.UTF8.GetString(json));
            }
        }
    }
}
