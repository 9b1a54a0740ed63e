using System;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using elsavex.Security.Crypto;
using TikiTerror.Config;

namespace TikiTerror.Tests
{
	/// <summary>
	/// Reads and writes the local Parse server's records through its REST API, as the game does.
	/// </summary>
	public static class ParseServer
	{
		static readonly HttpClient client = new HttpClient();

		public static string Url { get { return Environment.GetEnvironmentVariable("PARSE_SERVER_URL") ?? "http://127.0.0.1:1337/1/"; } }

		static HttpRequestMessage request(HttpMethod method, string path, string body = null)
		{
			var message = new HttpRequestMessage(method, Url + path);
			message.Headers.Add("X-Parse-Application-Id", "YOUR_PARSE_APP_ID");
			message.Headers.Add("X-Parse-REST-API-Key", "YOUR_PARSE_REST_API_KEY");
			if (body != null)
				message.Content = new StringContent(body, Encoding.UTF8, "application/json");
			return message;
		}

		public static JsonArray Query(string className)
		{
			var response = client.Send(request(HttpMethod.Get, "classes/" + className + "?limit=1000"));
			if (!response.IsSuccessStatusCode)
				return new JsonArray();
			return (JsonArray)JsonNode.Parse(response.Content.ReadAsStringAsync().Result)["results"];
		}

		public static void Post(string className, JsonObject record)
		{
			client.Send(request(HttpMethod.Post, "classes/" + className, record.ToJsonString())).EnsureSuccessStatusCode();
		}

		/// <summary>
		/// Replaces the GameConfig records with one holding this config XML, encrypted with the game's remote key
		/// as the game reads it.
		/// </summary>
		public static void PostGameConfig(string xml)
		{
			Clear("GameConfig");
			byte[] encrypted = AESHasher.Encrypt(GameConfig.REMOTE_DATA_HASH_KEY, Encoding.UTF8.GetBytes(xml));
			Post("GameConfig", new JsonObject { ["configData"] = Convert.ToBase64String(encrypted) });
		}

		public static void Clear(string className)
		{
			foreach (var record in Query(className))
				client.Send(request(HttpMethod.Delete, "classes/" + className + "/" + (string)record["objectId"]));
		}
	}
}
