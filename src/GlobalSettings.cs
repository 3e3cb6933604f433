/*
 * Holds one static, writable base URL string visible across the app.
 */
namespace Renbevel.Mobile
{
    public class GlobalSettings
    {
        public static string BaseUrl = "https://admin.distributor.example/api";
    }
}
