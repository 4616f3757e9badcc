using Newtonsoft.Json;

namespace PrintingService.Client.Services
{
    /// <summary>
    /// JSON with the type names of polymorphic members, as the Web API reads and writes it.
    /// </summary>
    public class ObjectSerializerService : IObjectSerializerService
    {
        private static readonly JsonSerializerSettings settings = new() { TypeNameHandling = TypeNameHandling.Auto };

        public string Serialize<T>(T obj) => JsonConvert.SerializeObject(obj, typeof(T), settings);

        public T Deserialize<T>(string str) => JsonConvert.DeserializeObject<T>(str, settings)!;
    }
}
