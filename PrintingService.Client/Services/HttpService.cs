/*
 * Sends every request through Send, which serializes any body to JSON with the shared serializer
 * and deserializes the answer with it.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace PrintingService.Client.Services
{
    /// <summary>
    /// Calls the Web API; an error answer throws an exception with the message of its ErrorResponse.
    /// </summary>
    public class HttpService : IHttpService
    {
        private readonly HttpClient httpClient;
        private readonly IObjectSerializerService serializer;

        public HttpService(HttpClient httpClient, IObjectSerializerService serializer)
        {
            this.httpClient = httpClient;
            this.serializer = serializer;
        }

        public Task<T> Get<T>(string uri) => Send<T>(HttpMethod.Get, uri, null);
        public Task Post(string uri, object value) => Send<object>(HttpMethod.Post, uri, value);
        public Task<T> Post<T>(string uri, object value) => Send<T>(HttpMethod.Post, uri, value);
        public Task Put(string uri, object value) => Send<object>(HttpMethod.Put, uri, value);
        public Task<T> Put<T>(string uri, object value) => Send<T>(HttpMethod.Put, uri, value);
        public Task Delete(string uri) => Send<object>(HttpMethod.Delete, uri, null);
        public Task<T> Delete<T>(string uri) => Send<T>(HttpMethod.Delete, uri, null);

        private async Task<T> Send<T>(HttpMethod method, string uri, object? value)
        {
            using var request = new HttpRequestMessage(method, uri);
            if (value != null)
                request.Content = new StringContent(serializer.Serialize(value), Encoding.UTF8, "application/json");

            using var response = await httpClient.SendAsync(request);
            // The body is read before the status is checked, since an error answer carries its
            // message there.
            var content = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                // Only a body starting with "{" is parsed as ErrorResponse; otherwise, for example
                // a 404 with an HTML page, the message falls back to the reason phrase such as
                // "Not Found".
                var error = content.StartsWith("{") ? serializer.Deserialize<ErrorResponse>(content) : null;
                throw new HttpRequestException(error?.Message ?? response.ReasonPhrase, null, response.StatusCode);
            }
            // An empty success body yields default(T): null for reference types, false for bool, 0
            // for int.
            return content.Length == 0 ? default! : serializer.Deserialize<T>(content);
        }
    }
}
