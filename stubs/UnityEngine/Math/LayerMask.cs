// Stand-in for UnityEngine.LayerMask (Unity engine): layer names get fixed indices on first use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable, Newtonsoft.Json.JsonConverter(typeof(LayerMaskConverter))]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        static readonly string[] names = new string[32];
        static readonly Dictionary<string, int> indices = new Dictionary<string, int>();

        static LayerMask()
        {
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
            for (int i = 0; i < builtIn.Length; i++)
                if (builtIn[i] != null)
                {
                    names[i] = builtIn[i];
                    indices[builtIn[i]] = i;
                }
        }

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // Unlike Unity (a fixed project list), an unknown name takes the next free user layer from 8.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            if (indices.TryGetValue(layerName, out int index))
                return index;
            for (int i = 8; i < 32; i++)
                if (names[i] == null)
                {
                    names[i] = layerName;
                    indices[layerName] = i;
                    return i;
                }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                // NameToLayer registers unknown names, so each non-empty name adds a bit while a
                // free layer remains; in Unity, an unknown name adds nothing.
                int layer = NameToLayer(n);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }

    // Data files give a mask as a number or as layer names ("Player|Opponent").
    class LayerMaskConverter : Newtonsoft.Json.JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(LayerMask);

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            var tok = Newtonsoft.Json.Linq.JToken.Load(reader);
            if (tok.Type == Newtonsoft.Json.Linq.JTokenType.String)
                return (LayerMask)LayerMask.GetMask(((string)tok).Split(new[] { '|', ',' }, StringSplitOptions.RemoveEmptyEntries));
            if (tok is Newtonsoft.Json.Linq.JObject obj)
                tok = obj["m_Mask"] ?? obj["value"] ?? 0;
            return (LayerMask)(int)tok;
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            writer.WriteValue(((LayerMask)value).value);
        }
    }
}
