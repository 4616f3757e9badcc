/*
 * Declares asynchronous HTTP calls addressed by URI, where generic overloads yield a result typed
 * as T and the others yield none.
 */
using System.Threading.Tasks;

namespace PrintingService.Client.Services
{
    public interface IHttpService
    {
        Task<T> Get<T>(string uri);
        /// <summary>
        /// The request body is passed as an untyped object.
        /// </summary>
        Task Post(string uri, object value);
        Task<T> Post<T>(string uri, object value);
        Task Put(string uri, object value);
        Task<T> Put<T>(string uri, object value);
        Task Delete(string uri);
        Task<T> Delete<T>(string uri);
    }
}
