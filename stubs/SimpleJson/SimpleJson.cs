// Stand-in for the SimpleJson library: the two calls the game makes, handed on to Newtonsoft.Json with the
// behaviour the game relies on (public fields and settable properties, keys matched to member names exactly,
// numbers and numeric strings into any numeric member, lists, non-public types and constructors).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace SimpleJson
{
    public static class SimpleJson
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new ExactNameResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            DateParseHandling = DateParseHandling.None,
        };

        public static string SerializeObject(object json)
        {
            return JsonConvert.SerializeObject(json, Settings);
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        // Newtonsoft falls back to a case-insensitive match of a key to a member; SimpleJson does not. Every object
        // is read through ExactNameConverter, which drops the keys that name no member exactly before filling it.
        class ExactNameResolver : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (objectType != typeof(object))
                    contract.Converter = new ExactNameConverter(contract);
                return contract;
            }
        }

        class ExactNameConverter : JsonConverter
        {
            readonly JsonObjectContract contract;

            public ExactNameConverter(JsonObjectContract contract)
            {
                this.contract = contract;
            }

            public override bool CanWrite { get { return false; } }

            public override bool CanConvert(Type objectType)
            {
                return objectType == contract.UnderlyingType;
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                JObject obj = JObject.Load(reader);
                List<JProperty> keys = new List<JProperty>(obj.Properties());
                foreach (JProperty key in keys)
                {
                    if (!contract.Properties.Contains(key.Name))
                        key.Remove();
                }
                object target = existingValue ?? Activator.CreateInstance(contract.CreatedType, true);
                using (JsonReader members = obj.CreateReader())
                    serializer.Populate(members, target);
                return target;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
