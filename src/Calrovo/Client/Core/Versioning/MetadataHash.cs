/*
 * Starts computing the lowercase hex SHA-256 of the game's IL2CPP metadata file.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Calrovo.Client.Core.Versioning;

public static class MetadataHash
{
    public static Task<string> Start()
    {
        var path = Path.Combine(UnityEngine.Application.dataPath, "il2cpp_data", "Metadata", "global-metadata.dat");
        return Task.Run(() => Convert.ToHexStringLower(SHA256.HashData(File.ReadAllBytes(path))));
    }
}
