// Stands in for the native Pelmevex.CLI client and its device: it keeps the device's node tree
// in memory and replies JSON text, "null" where there is nothing to give.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Pelmevex.CLI
{
    public delegate void EventCallbackDelegate(string path, string value, IntPtr context);

    public class ClientApi
    {
        string config;
        JObject tree = new JObject();
        List<(string path, EventCallbackDelegate cb, IntPtr context)> events = new();

        public ClientApi(string config = "{}")
        {
            this.config = config;
        }

        // "/rig/*/speed" becomes the JSONPath "rig.*.speed".
        JToken Find(string path)
        {
            return tree.SelectToken(path.Trim('/').Replace('/', '.'));
        }

        void Set(string path, JToken value)
        {
            foreach (string name in path.Trim('/').Split('/').Reverse())
                value = new JObject(new JProperty(name, value));
            tree.Merge(value);
        }

        public string GetProperties(string reserved)
        {
            return config;
        }

        // One overload serves long, bool, double and string.
        public void SetValue(string path, object value)
        {
            JValue json = new JValue(value);
            Set(path, json);
            foreach (var e in events.Where(e => e.path == path))
                e.cb(path, json.ToString(Formatting.None), e.context);
        }

        public string GetValue(string path)
        {
            return JsonConvert.SerializeObject(Find(path) as JValue);
        }

        public string GetNode(string path)
        {
            return JsonConvert.SerializeObject(Find(path));
        }

        public string QueryNode(string path)
        {
            var paths = tree.SelectTokens(path.Trim('/').Replace('/', '.')).Select(t => "/" + t.Path.Replace('.', '/'));
            return paths.Any() ? JsonConvert.SerializeObject(paths) : "null";
        }

        public string GetSchema(string path, int schema_type)
        {
            JToken node = Find(path);
            // Only the DATA schema (1) is known here.
            if (node == null || schema_type != 1) return "null";
            return new JObject { ["type"] = node.Type.ToString().ToLower() }.ToString();
        }

        public string ExecuteCommand(string path, string command)
        {
            Set(path, JObject.Parse(command));
            return GetNode(path);
        }

        public void RegisterEvent(string path, EventCallbackDelegate cb, IntPtr context)
        {
            events.Add((path, cb, context));
        }

        public void UnregisterEvent(string path, EventCallbackDelegate cb)
        {
            events.RemoveAll(e => e.path == path && e.cb == cb);
        }
    }
}
