/*
 * Wraps a string-based client object so callers can work with Newtonsoft JSON types. Each read
 * passes a path to the wrapped client, gets JSON text back and parses it. Writes and event
 * registration are forwarded unchanged. All methods share the one client instance that a
 * constructor creates. Reads treat the text "null" as no result, and the single-result reads also
 * treat blank text that way.
 */
using System;
using Pelmevex.CLI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Pelmevex
{
    /// <summary>
    /// Sent to the client as its integer position, so NONE is 0 and CONFIG is 5.
    /// </summary>
    public enum SchemaType
    {
        NONE, DATA, EVENT, COMMAND, RESULT, CONFIG
    }

    public class ClientApiJson
    {
        Pelmevex.CLI.ClientApi pelmevex = null;

        public ClientApiJson()
        {
            pelmevex = new Pelmevex.CLI.ClientApi();
        }

        public ClientApiJson(JObject config)
        {
            // The configuration object is turned back into JSON text because the wrapped client
            // takes a string.
            pelmevex = new Pelmevex.CLI.ClientApi(JsonConvert.SerializeObject(config));
        }

        public JArray QueryNode(string path)
        {
            string res = pelmevex.QueryNode(path);
            // Unlike the other reads, only the exact text "null" is mapped here, and to an empty
            // array rather than null, so callers can iterate the result directly.
            if (res == "null") return new JArray();
            return JArray.Parse(res);
        }
        
        public JToken GetNode(string path)
        {
            string res = pelmevex.GetNode(path);
            // Whitespace-only text such as " " counts as no node, so null is returned instead of
            // parsing it.
            if (String.IsNullOrEmpty(res.Trim()) || res == "null") return null;
            return JToken.Parse(res);
        }
        
        public JToken GetProperties(string reserved = "")
        {
            string res = pelmevex.GetProperties(reserved);
            if (String.IsNullOrEmpty(res.Trim()) || res == "null") return null;
            return JToken.Parse(res);
        }

        public JToken GetValue(string path)
        {
            string res = pelmevex.GetValue(path);
            if (String.IsNullOrEmpty(res.Trim()) || res == "null") return null;
            return JToken.Parse(res);
        }
        
        public JObject GetSchema(string path, SchemaType schema_type)
        {
            string res = pelmevex.GetSchema(path, (int)schema_type);
            if (String.IsNullOrEmpty(res.Trim()) || res == "null") return null;
            return JObject.Parse(res);
        }

        public JObject ExecuteCommand(string path, JObject command)
        {
            // The command goes to the client as the text its ToString produces.
            string res = pelmevex.ExecuteCommand(path, command.ToString());
            if (String.IsNullOrEmpty(res.Trim()) || res == "null") return null;
            return JObject.Parse(res);
        }
        
        /// <summary>
        /// The default context is a zero pointer.
        /// </summary>
        public void RegisterEvent(string path, EventCallbackDelegate cb, IntPtr context = new IntPtr())
        {
            pelmevex.RegisterEvent(path, cb, context);
        }

        public void SetValue(string path, long value)
        {
            pelmevex.SetValue(path, value);
        }
        public void SetValue(string path, bool value)
        {
            pelmevex.SetValue(path, value);
        }
        public void SetValue(string path, Double value)
        {
            pelmevex.SetValue(path, value);
        }
        public void SetValue(string path, string value)
        {
            pelmevex.SetValue(path, value);
        }

        public void UnregisterEvent(string path, EventCallbackDelegate cb)
        {
            pelmevex.UnregisterEvent(path, cb);
        }

    }
}
