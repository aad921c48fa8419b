using System;
using System.Collections;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MakeTables
{
    /// <summary>
    /// For each table in tables.json ({ "CONFIG_X": [ {row}, ... ] }) writes CONFIG_X.bytes, the rows serialized as
    /// one obdelin.CONFIG_X_ARRAY. Run from the repository root: dotnet run --project tools/MakeTables [config folder]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.Combine("Resources", "Config");
            // A column name that the row class lacks is an error, not a silently dropped value.
            JsonSerializerOptions options = new JsonSerializerOptions { UnmappedMemberHandling = JsonUnmappedMemberHandling.Disallow };
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "tables.json")));
            foreach (JsonProperty table in doc.RootElement.EnumerateObject())
            {
                Type rowType = typeof(obdelin.CONFIG_TRAIN).Assembly.GetType("obdelin." + table.Name, true);
                Type arrayType = rowType.Assembly.GetType("obdelin." + table.Name + "_ARRAY", true);
                object array = Activator.CreateInstance(arrayType);
                IList items = (IList)arrayType.GetProperty("items").GetValue(array);
                foreach (JsonElement row in table.Value.EnumerateArray())
                    items.Add(row.Deserialize(rowType, options));
                using (FileStream file = File.Create(Path.Combine(dir, table.Name + ".bytes")))
                    ProtoBuf.Serializer.NonGeneric.Serialize(file, array);
                Console.WriteLine(table.Name + ": " + items.Count + " rows");
            }
        }
    }
}
