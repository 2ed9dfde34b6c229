/*
 * Stand-in for the game's part: loads the bridge, makes two requests, unloads it, prints the logs.
 */
using System;
using System.IO;
using System.Linq;
using SyveDor;
using UnityEngine.Networking;

UnityEngine.Application.dataPath = Path.Combine(Path.GetFullPath(args.FirstOrDefault() ?? AppContext.BaseDirectory + "game"), "Data");
AppDomain.CurrentDomain.ProcessExit += (_, _) =>
    Console.Write(File.ReadAllText(Path.Combine(BridgePlugin.Folder, "bridge.log")) + File.ReadAllText(Path.Combine(BridgePlugin.Folder, "hash.log")));

var plugin = new BridgePlugin();
plugin.Load();
var official = File.ReadLines(Path.Combine(UnityEngine.Application.streamingAssetsPath, "version")).First(line => line.StartsWith("ConfigUrl="))[10..];
Console.WriteLine("official request went to " + UnityWebRequest.Get(official).url);
Console.WriteLine("other request went to " + UnityWebRequest.Get("https://cdn.game.invalid/news.json").url);
plugin.Unload();
