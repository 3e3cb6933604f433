/*
 * Fetches a path under GlobalSettings.BaseUrl through one shared HttpClient and deserializes the
 * JSON into T with Json.NET. A non-success HTTP status throws from GetStringAsync.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Renbevel.Mobile.Services
{
    /// <summary>
    /// Reads the API's JSON answers below GlobalSettings.BaseUrl.
    /// </summary>
    static class RequestProvider
    {
        static readonly HttpClient httpClient = new HttpClient();

        public static async Task<T> GetAsync<T>(string path)
        {
            var json = await httpClient.GetStringAsync(GlobalSettings.BaseUrl + path);
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
