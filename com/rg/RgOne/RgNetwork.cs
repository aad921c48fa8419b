using System;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace com.rg.RgOne
{
    /// <summary>
    /// NetType tags the battle submits (the tag that SendHttp hands back to UMain.OnHttp).
    /// </summary>
    public class HttpView
    {
        public enum NetType
        {
            Battle_SubMit_MstData,
            Battle_SubMit_Data,
        }
    }

    /// <summary>
    /// HTTP client of the game server (env RG_SERVER). The JSON answer's top-level names are Dt fields,
    /// copied into Dt.inst before the view is told with OnHttp(act, key, tag).
    /// </summary>
    public static class RgNetwork
    {
        private static JsonSerializerOptions mOptions = new JsonSerializerOptions { IncludeFields = true };

        public static void SendHttp(UMain rt, string act, string param, HttpView.NetType type)
        {
            SendHttp(rt, act, param, (int)type);
        }

        public static void SendHttp(UMain rt, string act, string param, int tag = 0)
        {
            WWW www = new WWW((Environment.GetEnvironmentVariable("RG_SERVER") ?? "http://127.0.0.1:5080/") + act + "?" + param);
            if (www.error != null)
            {
                Debug.LogError(act + " " + param + ": " + www.error);
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(www.text))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    FieldInfo f = typeof(Dt).GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                    if (f != null)
                        f.SetValue(Dt.inst, p.Value.Deserialize(f.FieldType, mOptions));
                }
            }
            string key = "";
            foreach (string kv in param.Split('&'))
            {
                if (kv.StartsWith("key="))
                    key = kv.Substring(4);
            }
            rt.OnHttp(act, key, tag);
        }
    }
}
