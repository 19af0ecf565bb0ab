/*
 * Runs the JSON client against a device named cam0: it registers a gain callback, sets two values,
 * runs a zoom command, then prints a wildcard query, a value and a schema.
 */
#:project ../src/Pelmevex.csproj
using Newtonsoft.Json.Linq;
using Pelmevex;

var client = new ClientApiJson(new JObject { ["device"] = "cam0" });
client.RegisterEvent("/cam/gain", (path, value, context) => Console.WriteLine($"{path} = {value}"));
client.SetValue("/cam/gain", 5L);
client.SetValue("/cam/name", "front");
client.ExecuteCommand("/cam", new JObject { ["zoom"] = 2 });
Console.WriteLine(client.QueryNode("/cam/*"));
Console.WriteLine(client.GetValue("/cam/name"));
Console.WriteLine(client.GetSchema("/cam/gain", SchemaType.DATA));
