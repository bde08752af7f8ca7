using System;
using System.Collections.Generic;
using System.Text;

namespace Garmerel.Server
{
    /// <summary>
    /// A request to the maker's HTTP endpoint: the method, the platform and the named parameters,
    /// sent as the URL's query string.
    /// </summary>
    public class Query
    {
        public string platform;
        public string method;

        private readonly List<KeyValuePair<string, string>> _params = new List<KeyValuePair<string, string>>();

        public void Add(string key, string value)
        {
            _params.Add(new KeyValuePair<string, string>(key, value));
        }

        public override string ToString()
        {
            var query = new StringBuilder();
            query.Append("method=").Append(Uri.EscapeDataString(method ?? string.Empty));
            query.Append("&platform=").Append(Uri.EscapeDataString(platform ?? string.Empty));
            foreach (var param in _params)
                query.Append('&').Append(Uri.EscapeDataString(param.Key)).Append('=').Append(Uri.EscapeDataString(param.Value ?? string.Empty));
            return query.ToString();
        }
    }
}
