// A small working replacement of the online rates service that GER_Provider calls. It answers
// GET /v1/historical on 127.0.0.1 from a rates data file read at start (see rates.txt):
// provider=SYMBOL|GLOBAL, date=yyyy-MM-dd, latest=true|false, base=CUR, decimals=N, and the
// Subscription-Key header.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace RatesService
{
    public class RatesServer
    {
        private readonly HashSet<string> keys = new HashSet<string>();
        // bank symbol, then reference currency and its rates by day
        private readonly List<(string Bank, string Reference, DateTime Day, Dictionary<string, decimal> Rates)> quotes =
            new List<(string, string, DateTime, Dictionary<string, decimal>)>();
        private HttpListener listener;

        public RatesServer(string dataFile, IEnumerable<string> extraKeys)
        {
            foreach (string line in File.ReadAllLines(dataFile).Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")))
            {
                string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts[0] == "key")
                {
                    keys.Add(parts[1]);
                    continue;
                }
                Dictionary<string, decimal> rates = parts.Skip(3)
                    .Select(p => p.Split('='))
                    .ToDictionary(p => p[0], p => decimal.Parse(p[1], CultureInfo.InvariantCulture));
                quotes.Add((parts[0], parts[1], DateTime.ParseExact(parts[2], "yyyy-MM-dd", CultureInfo.InvariantCulture), rates));
            }
            keys.UnionWith(extraKeys);
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop() => listener.Close();

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                (int status, string body) = Answer(context.Request);
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private (int, string) Answer(HttpListenerRequest request)
        {
            if (request.HttpMethod != "GET" || request.Url.AbsolutePath != "/v1/historical")
            {
                return Error(404, "Not found: " + request.Url.AbsolutePath);
            }
            if (!keys.Contains(request.Headers["Subscription-Key"] ?? ""))
            {
                return Error(401, "Missing or invalid subscription key");
            }
            string provider = request.QueryString["provider"] ?? "GLOBAL";
            if (provider != "GLOBAL" && !quotes.Any(q => q.Bank == provider))
            {
                return Error(404, "Unknown provider " + provider);
            }
            if (!DateTime.TryParseExact(request.QueryString["date"] ?? "", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime day))
            {
                return Error(400, "date must be yyyy-MM-dd");
            }
            var candidates = quotes.Where(q => provider == "GLOBAL" || q.Bank == provider);
            var quote = candidates.FirstOrDefault(q => q.Day == day);
            if (quote.Rates == null && request.QueryString["latest"] == "true")
            {
                DateTime latest = candidates.Where(q => q.Day < day).Select(q => q.Day).DefaultIfEmpty().Max();
                quote = candidates.FirstOrDefault(q => q.Day == latest);
            }
            if (quote.Rates == null)
            {
                return Error(404, "No rates for " + provider + " on " + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }

            // Rates of one unit of the base: rate(base->X) = rate(ref->X) / rate(ref->base).
            Dictionary<string, decimal> fromReference = new Dictionary<string, decimal>(quote.Rates) { [quote.Reference] = 1m };
            string baseCurrency = request.QueryString["base"] ?? quote.Reference;
            if (!fromReference.TryGetValue(baseCurrency, out decimal referenceToBase))
            {
                return Error(404, "No rates for base " + baseCurrency + " from " + quote.Bank);
            }
            int? decimals = int.TryParse(request.QueryString["decimals"], out int places) ? places : null;
            IEnumerable<string> rates = fromReference.Where(r => r.Key != baseCurrency).Select(r =>
            {
                decimal rate = r.Value / referenceToBase;
                rate = decimals.HasValue ? Math.Round(rate, decimals.Value, MidpointRounding.AwayFromZero) : rate;
                return "\"" + r.Key + "\":" + rate.ToString(CultureInfo.InvariantCulture);
            });
            return (200, "{\"base\":\"" + baseCurrency + "\",\"date\":\"" + quote.Day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                + "\",\"exchangeRates\":{" + string.Join(",", rates) + "}}");
        }

        private static (int, string) Error(int status, string message) => (status, "{\"error\":\"" + message + "\"}");
    }
}
