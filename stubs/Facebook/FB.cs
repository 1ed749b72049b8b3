// Stands in for the Facebook SDK's FB: a local sign-in; login, logout and the graph calls answered from the profile and score store Application.persistentDataPath/Facebook.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return CurrentToken() != null; }
        }

        public static string AppId
        {
            // Always "local" in this stub, whereas the real FB.AppId returns the Facebook app id
            // configured for the game.
            get { return "local"; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Does nothing in this stub, whereas the real call logs an app activation event with
        /// Facebook.
        /// </summary>
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// No login dialog is shown here, unlike the real SDK, so a login is never cancelled. Read
        /// and publish permissions are granted alike and written to the local file.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            var store = Load();
            store.Remove("token");
            store.Remove("permissions");
            Save(store);
            Debug.Log("FB logout");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            // The callback runs at once with an answer built from the local file, whereas the real
            // FB.API sends a Graph API request over the network and answers later.
            callback(Graph(query, method, formData));
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                var store = Load();
                if (store["token"] == null)
                {
                    callback(LocalResult.Failure("No access token to refresh", 190));
                    return;
                }
                store["token"] = Guid.NewGuid().ToString("N");
                Save(store);
                callback(new LocalResult(new JsonObject { ["access_token"] = (string)store["token"] }, CurrentToken()));
            }
        }

        internal static AccessToken CurrentToken()
        {
            var store = Load();
            return IsInitialized && store["token"] != null ? new AccessToken((string)store["token"], (string)store["me"], Permissions(store)) : null;
        }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var store = Load();
            var users = store["users"].AsObject();
            string me = (string)store["me"];
            if (me == null)
            {
                me = new System.Random().Next(100000000, int.MaxValue).ToString();
                store["me"] = me;
                users[me] = new JsonObject { ["name"] = Environment.UserName };
            }
            var granted = Permissions(store).Union(permissions).ToList();
            store["token"] = Guid.NewGuid().ToString("N");
            store["permissions"] = new JsonArray(granted.Select(p => (JsonNode)p).ToArray());
            Save(store);
            Debug.Log("FB login " + (string)users[me]["name"] + " (" + string.Join(",", granted) + ")");
            callback(new LocalResult(new JsonObject { ["access_token"] = (string)store["token"], ["user_id"] = me }, CurrentToken()));
        }

        static LocalResult Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            var store = Load();
            if (store["token"] == null)
            {
                return LocalResult.Failure("An active access token must be used to query information about the current user.", 2500);
            }
            string[] path = query.Split('?')[0].Split('/');
            var users = store["users"].AsObject();
            string id = path[0] == "me" ? (string)store["me"] : path[0];
            if (method == HttpMethod.GET && path.Length == 1 && users[id] != null)
            {
                return new LocalResult(new JsonObject { ["id"] = id, ["name"] = (string)users[id]["name"] });
            }
            if (method == HttpMethod.GET && path.Length == 2 && path[1] == "picture" && users[id] != null)
            {
                int width = int.Parse(formData["width"]);
                int height = int.Parse(formData["height"]);
                var data = new JsonObject { ["width"] = width, ["height"] = height };
                return new LocalResult(new JsonObject { ["data"] = data }, null, new Texture2D(width, height));
            }
            if (method == HttpMethod.GET && path.Length == 2 && path[1] == "scores" && path[0] == AppId)
            {
                var scores = new JsonArray();
                foreach (var user in users.Where(u => u.Value["score"] != null).OrderByDescending(u => (int)u.Value["score"]))
                {
                    var who = new JsonObject { ["id"] = user.Key, ["name"] = (string)user.Value["name"] };
                    scores.Add(new JsonObject { ["user"] = who, ["score"] = (int)user.Value["score"] });
                }
                return new LocalResult(new JsonObject { ["data"] = scores });
            }
            if (method == HttpMethod.POST && path.Length == 2 && path[0] == "me" && path[1] == "scores")
            {
                if (!Permissions(store).Contains("publish_actions"))
                {
                    return LocalResult.Failure("(#200) Requires extended permission: publish_actions", 200);
                }
                users[id]["score"] = int.Parse(formData["score"]);
                Save(store);
                Debug.Log("FB score " + formData["score"] + " by " + (string)users[id]["name"]);
                return new LocalResult(new JsonObject { ["success"] = true });
            }
            return LocalResult.Failure("Unsupported " + method + " request: " + query, 100);
        }

        static string StorePath
        {
            get { return Path.Combine(Application.persistentDataPath, "Facebook.json"); }
        }

        static JsonObject Load()
        {
            return File.Exists(StorePath) ? JsonNode.Parse(File.ReadAllText(StorePath)).AsObject() : new JsonObject { ["users"] = new JsonObject() };
        }

        static void Save(JsonObject store)
        {
            File.WriteAllText(StorePath, store.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        static List<string> Permissions(JsonObject store)
        {
            return store["permissions"] == null ? new List<string>() : store["permissions"].AsArray().Select(p => (string)p).ToList();
        }
    }

    class LocalResult : ILoginResult, IGraphResult, IAccessTokenRefreshResult
    {
        public LocalResult(JsonObject json, AccessToken token = null, Texture2D texture = null)
        {
            RawResult = json.ToJsonString();
            ResultDictionary = (IDictionary<string, object>)ToObject(JsonNode.Parse(RawResult));
            Error = json["error"] == null ? null : (string)json["error"]["message"];
            AccessToken = token;
            Texture = texture;
        }

        public static LocalResult Failure(string message, int code)
        {
            var error = new JsonObject { ["message"] = message, ["type"] = "OAuthException", ["code"] = code };
            return new LocalResult(new JsonObject { ["error"] = error });
        }

        public string Error { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public string RawResult { get; private set; }

        public bool Cancelled
        {
            get { return false; }
        }

        public AccessToken AccessToken { get; private set; }

        public IList<object> ResultList
        {
            get { return null; }
        }

        public Texture2D Texture { get; private set; }

        static object ToObject(JsonNode node)
        {
            if (node is JsonObject)
            {
                return ((JsonObject)node).ToDictionary(p => p.Key, p => ToObject(p.Value));
            }
            if (node is JsonArray)
            {
                return ((JsonArray)node).Select(ToObject).ToList();
            }
            var value = (JsonValue)node;
            switch (value.GetValueKind())
            {
                case JsonValueKind.String:
                    return (string)value;
                case JsonValueKind.Number:
                    long integer;
                    return value.TryGetValue(out integer) ? (object)integer : (double)value;
                default:
                    return value.GetValueKind() == JsonValueKind.True;
            }
        }
    }
}
