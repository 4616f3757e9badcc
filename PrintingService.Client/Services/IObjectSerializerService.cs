/*
 * Converts a value of any type to a string and back.
 */
namespace PrintingService.Client.Services
{
    public interface IObjectSerializerService
    {
        string Serialize<T>(T obj);
        T Deserialize<T>(string str);
    }
}
