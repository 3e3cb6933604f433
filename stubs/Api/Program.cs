// Stand-in for the distributor's API server: serves the product types, products and accounts of
// data.json below /api, filtered and ordered as the app's services ask, on 127.0.0.1.
using System.Text.Json.Nodes;

namespace Renbevel.Api
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080").WaitForShutdown();
        }

        /// <summary>
        /// Starts the server at the address given (port 0 takes a free one; app.Urls tells which).
        /// </summary>
        public static WebApplication Start(string url)
        {
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            var products = data["products"].AsArray();
            var accounts = data["accounts"].AsArray();

            var builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();

            app.MapGet("/api/products/types", () => data["productTypes"].AsArray().Select(type => new
            {
                name = (string)type["name"],
                icon = (string)type["icon"],
                productCount = products.Count(p => (string)p["type"] == (string)type["name"])
            }));
            app.MapGet("/api/products", (string type) => products.Where(p => (string)p["type"] == type));
            app.MapGet("/api/accounts/{id}/products", (string id) =>
            {
                var account = accounts.FirstOrDefault(a => (string)a["id"] == id);
                return account == null
                    ? Results.NotFound()
                    : Results.Ok(products.Where(p => AvailableProducts(account).Contains((string)p["name"])));
            });
            app.MapGet("/api/accounts/search", (string query, double latitude, double longitude) => accounts
                .Where(a => AvailableProducts(a).Contains(query, StringComparer.OrdinalIgnoreCase))
                .OrderBy(a => Haversine(latitude, longitude, (double)a["latitude"], (double)a["longitude"])));

            app.Start();
            return app;
        }

        static IEnumerable<string> AvailableProducts(JsonNode account)
        {
            return account["available_products"].AsArray().Select(p => (string)p);
        }

        /// <summary>
        /// The haversine of the angle between two points on the globe, which grows with their
        /// distance.
        /// </summary>
        static double Haversine(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var dLatitude = Math.Sin(Radians(latitude2 - latitude1) / 2);
            var dLongitude = Math.Sin(Radians(longitude2 - longitude1) / 2);
            return dLatitude * dLatitude + Math.Cos(Radians(latitude1)) * Math.Cos(Radians(latitude2)) * dLongitude * dLongitude;
        }
    }
}
