/*
 * Json.NET converter that ignores the requested type, deserializes every value as TConcrete so
 * interface-typed members receive a concrete instance, and writes values through the serializer
 * unchanged.
 */
using Newtonsoft.Json;
using System;

namespace Norrotro.Moodle.Repo.Http.Lib {

 public class ConcreteTypeConverter<TConcrete>: JsonConverter {

  public override bool CanConvert(Type objectType) {
   return true;
  }

  public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
   return serializer.Deserialize<TConcrete>(reader);
  }

  public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
   serializer.Serialize(writer, value);
  }
 }

}
