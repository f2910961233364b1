using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace SmartFramework.Net
{
    /// <summary>
    /// Makes HTTP requests that send the cookies it holds and keeps the cookies the responses set.
    /// </summary>
    public class WebClient
    {
        public WebClient()
        {
            Cookies = new List<Cookie>();
        }

        public List<Cookie> Cookies { get; private set; }

        /// <summary>
        /// GETs the URL and returns the body of the response.
        /// </summary>
        public string DownloadString(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // A copy, since a cookie that has expired removes itself from the list.
            foreach (Cookie cookie in Cookies.ToArray())
                cookie.AddCookieIfNecessary(request, this);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                // The cookies come joined by ','; only a ',' before the next "name=" starts a
                // cookie, not the one in a date such as Expires=Wed, 21 Oct 2037.
                string setCookies = response.Headers["Set-Cookie"];
                if (setCookies != null)
                    foreach (string value in Regex.Split(setCookies, @",(?=\s*[^;,=\s]+=)"))
                        Keep(Cookie.Parse(response, "Set-Cookie", value));
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// A cookie set again (same name, domain and path) replaces the one held.
        /// </summary>
        void Keep(Cookie cookie)
        {
            Cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain && c.Path == cookie.Path);
            Cookies.Add(cookie);
        }

        /// <summary>
        /// Splits a Set-Cookie value into its ';'-separated attributes, in order. Each is split at
        /// its first '='; an attribute without one (a flag such as Secure) has the value "".
        /// </summary>
        public static List<KeyValuePair<string, string>> GetAttributes(string cookieValue)
        {
            List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();
            foreach (string part in cookieValue.Split(';'))
            {
                if (part.Trim().Length == 0)
                    continue;
                int equals = part.IndexOf('=');
                if (equals < 0)
                    attributes.Add(new KeyValuePair<string, string>(part.Trim(), ""));
                else
                    attributes.Add(new KeyValuePair<string, string>(part.Substring(0, equals).Trim(), part.Substring(equals + 1).Trim()));
            }
            return attributes;
        }
    }
}
