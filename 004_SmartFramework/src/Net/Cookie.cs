/*
 * Holds one cookie read from a response header and decides whether to send it back on later
 * requests. Parse builds the cookie from a header value through WebClient.GetAttributes, and fills
 * in Domain and Path from the response URI when the header omits them or its Domain is rejected.
 * AddCookieIfNecessary then checks expiry, domain, path and scheme in turn before adding a Cookie
 * header to the outgoing request. An expired cookie removes itself from the client's Cookies
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SmartFramework.Net
{
    public class Cookie
    {
        public String Domain
        {
            get;
            set;
        }
        public String Comment
        {
            get;
            set;
        }
        public String CommentUrl
        {
            get;
            set;
        }
        public Boolean Discard
        {
            get;
            set;
        }
        public DateTime Expires
        {
            get;
            set;
        }
        public String Path
        {
            get;
            set;
        }
        public List<Int32> Port
        {
            get;
            set;
        }
        public Boolean Secure
        {
            get;
            set;
        }
        public Double Version
        {
            get;
            set;
        }
        public String Name
        {
            get;
            set;
        }
        public String Value
        {
            get;
            set;
        }
        public String CompleteContent
        {
            get;
            set;
        }
        internal String CookieHeader
        {
            get;
            set;
        }
        /// <summary>
        /// En lugar de definir una fecha de expiración específica, el mismo calcula la fecha de expiración usando el horario del servidor de la máquina cliente
        /// </summary>
        public DateTime MaxAgeExpiry
        {
            get;
            set;
        }
        /// <summary>
        /// Expires and MaxAgeExpiry start at DateTime.MaxValue, so a cookie without either
        /// attribute never expires.
        /// </summary>
        private Cookie()
        {
            Expires = DateTime.MaxValue;
            MaxAgeExpiry = DateTime.MaxValue;
        }

        internal void AddCookieIfNecessary(System.Net.HttpWebRequest request, WebClient client)
        {
            // The comparison uses local time on both sides, because Max-Age is stored as local now
            // plus seconds.
            if (DateTime.Now > MaxAgeExpiry || DateTime.Now > Expires)
            {
                client.Cookies.Remove(this);
                return;
            }
            // A host passes if it equals Domain exactly, or if Domain starts with a dot and ends
            // the dotted host; for example, host "example.com" against ".example.com" gives
            // ".example.com", which matches.
            if (!String.IsNullOrEmpty(Domain) && !String.Equals(request.RequestUri.Host, Domain, StringComparison.OrdinalIgnoreCase) && !(Domain.StartsWith(".") && ("." + request.RequestUri.Host).EndsWith(Domain, StringComparison.OrdinalIgnoreCase)))
                return;
            // The path match is a plain prefix test, so Path "/a" also accepts "/ab".
            if (!String.IsNullOrEmpty(Path) && !request.RequestUri.AbsolutePath.StartsWith(Path))
                return;
            if (Secure && request.RequestUri.Scheme != "https")
                return;
            // Each cookie that passes adds its own Cookie header carrying only Name=Value.
            request.Headers.Add("Cookie", Name + "=" + Value);
        }

        internal static Cookie Parse(System.Net.HttpWebResponse response, String header, String cookieValue)
        {
            Cookie c = new Cookie();
            c.CookieHeader = header;
            c.CompleteContent = cookieValue;
            String val;
            // The first attribute is taken as the cookie's name and value, and the rest are
            // matched by exact, case-sensitive key.
            var atts = WebClient.GetAttributes(cookieValue);
            var info = atts.First();
            c.Name = info.Key;
            c.Value = info.Value;
            for (int i = 1; i < atts.Count; i++)
            {
                info = atts.ElementAt(i);
                // Quotes are trimmed before whitespace, so a quote preceded by a space is kept.
                val = info.Value.Trim(new char[] { '"' }).Trim();
                switch (info.Key)
                {
                    case "Comment":
                        c.Comment = val;
                        break;
                    case "CommentUrl":
                        c.CommentUrl = val;
                        break;
                    case "Discard":
                        c.Discard = true;
                        break;
                    case "Domain":
                        if (!val.StartsWith("."))
                            val = "." + val;
                        if (DomainMatches(response.ResponseUri.Host, val))
                            c.Domain = val;
                        break;
                    case "Expires":
                        // A date that DateTime.Parse cannot read throws, and the whole parse
                        // fails.
                        c.Expires = DateTime.Parse(val, CultureInfo.InvariantCulture);
                        break;
                    case "Max-Age":
                        c.MaxAgeExpiry = DateTime.Now.AddSeconds(int.Parse(val));
                        break;
                    case "Path":
                        c.Path = val;
                        break;
                    case "Secure":
                        c.Secure = true;
                        break;
                    case "Version":
                        c.Version = Double.Parse(val);
                        break;
                }
            }
            if (String.IsNullOrEmpty(c.Domain))
                c.Domain = response.ResponseUri.Host;
            if (String.IsNullOrEmpty(c.Path))
                c.Path = response.ResponseUri.AbsolutePath;
            return c;
        }

        /// <summary>
        /// Returns false for an empty host or a domain shorter than two characters, such as a lone
        /// dot; otherwise the host must equal the domain without its dot or end with the dotted
        /// domain.
        /// </summary>
        private static Boolean DomainMatches(String host, String domain)
        {
            if (String.IsNullOrEmpty(host) || domain.Length < 2)
                return false;
            return String.Equals(host, domain.Substring(1), StringComparison.OrdinalIgnoreCase)
                || host.EndsWith(domain, StringComparison.OrdinalIgnoreCase);
        }
    }
}
