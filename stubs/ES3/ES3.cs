// Stand-in for Easy Save 3 (save files): a keyed JSON store, one file per path, AES-encrypted with a password when the
// settings ask for it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ES3Settings
{
    internal readonly ES3.EncryptionType encryptionType;
    internal readonly string encryptionPassword;

    public ES3Settings(ES3.EncryptionType encryptionType, string encryptionPassword)
    {
        this.encryptionType = encryptionType;
        this.encryptionPassword = encryptionPassword;
    }
}

/// <summary>
/// A file holds one JSON object, a property per key. With AES the whole file is salt, nonce, tag and the AES-GCM
/// cipher text, under a key derived from the password by PBKDF2; any other password fails with a CryptographicException.
/// Relative paths are under Application.persistentDataPath.
/// </summary>
public static class ES3
{
    public enum EncryptionType { AES = 1 }

    const int SaltSize = 16, NonceSize = 12, TagSize = 16, KeySize = 32, Iterations = 10000;

    static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        TypeNameHandling = TypeNameHandling.Auto,
        ObjectCreationHandling = ObjectCreationHandling.Replace
    });

    /// <summary>Writes the value under the key, keeping the file's other keys.</summary>
    public static void Save<T>(string key, T value, string filePath, ES3Settings settings = null)
    {
        string path = FullPath(filePath);
        JObject file = File.Exists(path) ? ReadFile(path, settings) : new JObject();
        file[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
        WriteBytes(path, Encode(Encoding.UTF8.GetBytes(file.ToString(Formatting.None)), settings));
    }

    /// <summary>Loads the key's value into the existing object; a list's items are loaded into its items, which must match in number.</summary>
    public static void LoadInto<T>(string key, string filePath, T obj, ES3Settings settings = null) where T : class
    {
        string path = FullPath(filePath);
        if (!File.Exists(path)) throw new FileNotFoundException("File \"" + path + "\" could not be found.", path);
        if (!ReadFile(path, settings).TryGetValue(key, out JToken token))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + path + "\".");
        if (obj is IList list)
        {
            var items = (JArray)token;
            if (items.Count != list.Count)
                throw new IndexOutOfRangeException("The collection being loaded has " + items.Count + " items but the one given has " + list.Count + ".");
            for (int i = 0; i < list.Count; i++) serializer.Populate(items[i].CreateReader(), list[i]);
        }
        else serializer.Populate(token.CreateReader(), obj);
    }

    /// <summary>Writes the string as the whole file, encrypted when the settings use AES.</summary>
    public static void SaveRaw(string str, string filePath, ES3Settings settings = null) =>
        WriteBytes(FullPath(filePath), Encode(Encoding.UTF8.GetBytes(str), settings));

    /// <summary>The whole file as a string, decrypted first when the settings use AES.</summary>
    public static string LoadRawString(string filePath, ES3Settings settings = null) =>
        Encoding.UTF8.GetString(Decode(File.ReadAllBytes(FullPath(filePath)), settings));

    public static bool FileExists(string filePath) => File.Exists(FullPath(filePath));

    static string FullPath(string filePath) => Path.Combine(Application.persistentDataPath, filePath);

    static JObject ReadFile(string path, ES3Settings settings) =>
        JObject.Parse(Encoding.UTF8.GetString(Decode(File.ReadAllBytes(path), settings)));

    static void WriteBytes(string path, byte[] bytes)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }

    static bool Encrypted(ES3Settings settings) => settings != null && settings.encryptionType == EncryptionType.AES;

    static byte[] Key(ES3Settings settings, byte[] salt) =>
        Rfc2898DeriveBytes.Pbkdf2(settings.encryptionPassword ?? "", salt, Iterations, HashAlgorithmName.SHA256, KeySize);

    static byte[] Encode(byte[] plain, ES3Settings settings)
    {
        if (!Encrypted(settings)) return plain;
        const int header = SaltSize + NonceSize + TagSize;
        byte[] salt = RandomNumberGenerator.GetBytes(SaltSize), nonce = RandomNumberGenerator.GetBytes(NonceSize);
        var data = new byte[header + plain.Length];
        salt.CopyTo(data, 0);
        nonce.CopyTo(data, SaltSize);
        using (var aes = new AesGcm(Key(settings, salt), TagSize))
            aes.Encrypt(nonce, plain, data.AsSpan(header), data.AsSpan(SaltSize + NonceSize, TagSize));
        return data;
    }

    static byte[] Decode(byte[] data, ES3Settings settings)
    {
        if (!Encrypted(settings)) return data;
        const int header = SaltSize + NonceSize + TagSize;
        if (data.Length < header)
            throw new CryptographicException("Could not decrypt the file: it is not encrypted with this password.");
        var plain = new byte[data.Length - header];
        using (var aes = new AesGcm(Key(settings, data.AsSpan(0, SaltSize).ToArray()), TagSize))
            aes.Decrypt(data.AsSpan(SaltSize, NonceSize), data.AsSpan(header), data.AsSpan(SaltSize + NonceSize, TagSize), plain);
        return plain;
    }
}
