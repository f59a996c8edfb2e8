// Replacement for the Easy Save 2 plug-in (ES2): each file lives under Application.persistentDataPath and
// holds values by tag ("file?tag=T&encrypt=true&encryptiontype=obfuscate&password=P"); a path without a
// tag stores the whole file. Obfuscated values are stored XOR-ed with the password, as base64.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    static readonly JsonSerializerOptions _json = new JsonSerializerOptions { IncludeFields = true };

    static (string file, string tag, string password) Parse(string path)
    {
        string[] parts = path.Split('?');
        var query = (parts.Length > 1 ? parts[1] : "").Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(p => p.Split('=')).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
        bool obfuscate = query.TryGetValue("encrypt", out string e) && e == "true";
        return (Path.Combine(Application.persistentDataPath, parts[0]), query.GetValueOrDefault("tag", ""),
            obfuscate ? query.GetValueOrDefault("password", "") : null);
    }

    static Dictionary<string, string> Read(string file) => File.Exists(file)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
        : new Dictionary<string, string>();

    static byte[] Xor(byte[] data, string password)
    {
        byte[] key = Encoding.UTF8.GetBytes(password.Length > 0 ? password : "ES2");
        for (int i = 0; i < data.Length; i++) data[i] ^= key[i % key.Length];
        return data;
    }

    public static bool Exists(string path)
    {
        var (file, tag, _) = Parse(path);
        return File.Exists(file) && (tag == "" || Read(file).ContainsKey(tag));
    }

    public static void Save<T>(T value, string path)
    {
        var (file, tag, password) = Parse(path);
        Dictionary<string, string> values = tag == "" ? new Dictionary<string, string>() : Read(file);
        string json = JsonSerializer.Serialize(value, _json);
        values[tag] = password == null ? json : "obf:" + Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(json), password));
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, JsonSerializer.Serialize(values));
    }

    public static T Load<T>(string path)
    {
        var (file, tag, password) = Parse(path);
        if (!Read(file).TryGetValue(tag, out string stored))
            throw new FileNotFoundException("ES2: no data for " + path);
        if (stored.StartsWith("obf:"))
            stored = Encoding.UTF8.GetString(Xor(Convert.FromBase64String(stored.Substring(4)), password ?? ""));
        return JsonSerializer.Deserialize<T>(stored, _json);
    }

    public static List<T> LoadList<T>(string path) => Load<List<T>>(path);
}
