// Stand-in for the Unity engine's web and data classes (WWW, JsonUtility, Texture2D, Sprite): a real
// HTTP GET through HttpClient, which follows HttpClient.DefaultProxy, and JSON through System.Text.Json.
using System;
using System.Buffers.Binary;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Downloads the URL when made, so a coroutine that yields it resumes on the next frame.</summary>
    public class WWW : IDisposable
    {
        readonly byte[] bytes = new byte[0];
        public string error { get; }
        public string text => Encoding.UTF8.GetString(bytes);

        public WWW(string url)
        {
            using var client = new HttpClient();
            try
            {
                var response = client.GetAsync(url).GetAwaiter().GetResult();
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (HttpRequestException e)
            {
                error = e.Message;
            }
        }

        public void Dispose() { }

        /// <summary>The downloaded PNG, sized from its header.</summary>
        public Texture2D texture => new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)));
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }
}
