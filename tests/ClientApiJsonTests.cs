/*
 * Checks that ClientApiJson reads back what it was given. xUnit builds a new class instance for
 * each fact, so every fact starts from a client whose /cam/gain is 5. Values, commands and config
 * are written, then read back through the matching getter, and missing paths are expected to give
 * null or an empty result.
 */
using Newtonsoft.Json.Linq;
using Pelmevex.CLI;
using Xunit;

namespace Pelmevex.Tests
{
    public class ClientApiJsonTests
    {
        /// <summary>
        /// ConfigIsReadBack replaces this client with one built from a config.
        /// </summary>
        ClientApiJson client = new();

        public ClientApiJsonTests()
        {
            client.SetValue("/cam/gain", 5L);
        }

        [Fact]
        public void ValuesAreReadBack()
        {
            client.SetValue("/cam/on", true);
            client.SetValue("/cam/rate", 2.5);
            client.SetValue("/cam/name", "front");
            Assert.Equal(5L, (long)client.GetValue("/cam/gain"));
            Assert.True((bool)client.GetValue("/cam/on"));
            Assert.Equal(2.5, (double)client.GetValue("/cam/rate"));
            Assert.Equal("front", (string)client.GetValue("/cam/name"));
            // Nothing was written under /cam/zoom, so the read is expected to give null.
            Assert.Null(client.GetValue("/cam/zoom"));
        }

        [Fact]
        public void NodeHoldsItsChildren()
        {
            // The node comes back as an object keyed by child name, so the constructor's gain is
            // one of its fields.
            Assert.Equal(5L, (long)client.GetNode("/cam")["gain"]);
            Assert.Null(client.GetNode("/lens"));
        }

        [Fact]
        public void QueryMatchesAnyName()
        {
            client.SetValue("/rig/a/speed", 1L);
            client.SetValue("/rig/b/speed", 2L);
            // Both wildcard matches are expected as full slash paths, in the order they were
            // written.
            Assert.Equal(new[] { "/rig/a/speed", "/rig/b/speed" }, client.QueryNode("/rig/*/speed").Values<string>());
            // A wildcard that matches nothing is expected to give an empty sequence.
            Assert.Empty(client.QueryNode("/rig/*/size"));
        }

        [Fact]
        public void SchemaOfDataOnly()
        {
            Assert.Equal("integer", (string)client.GetSchema("/cam/gain", SchemaType.DATA)["type"]);
            // Only the DATA schema type is expected to describe the node.
            Assert.Null(client.GetSchema("/cam/gain", SchemaType.NONE));
        }

        [Fact]
        public void CommandFieldsAreReadBack()
        {
            // The command's fields are merged into /cam, and GetValue can then read zoom as a
            // leaf.
            Assert.Equal(3L, (long)client.ExecuteCommand("/cam", new JObject { ["zoom"] = 3 })["zoom"]);
            Assert.Equal(3L, (long)client.GetValue("/cam/zoom"));
        }

        [Fact]
        public void CallbackIsToldUntilUnregistered()
        {
            string told = "";
            EventCallbackDelegate cb = (path, value, context) => told += path + "=" + value;
            client.RegisterEvent("/cam/gain", cb);
            client.SetValue("/cam/gain", 6L);
            client.UnregisterEvent("/cam/gain", cb);
            client.SetValue("/cam/gain", 7L);
            // Only the write made while the callback was registered reaches it, so 7 never
            // appears.
            Assert.Equal("/cam/gain=6", told);
        }

        [Fact]
        public void ConfigIsReadBack()
        {
            client = new ClientApiJson(new JObject { ["device"] = "cam0" });
            Assert.Equal("cam0", (string)client.GetProperties()["device"]);
        }
    }
}
