/*
 * Drives the web application as a browser would, inside the test process. Web.Host copies src/
 * once into a new temporary folder, without any database file, and hosts that copy. Browser sends
 * every request through Host.Process, keeps the session cookie and follows 302 redirects. After
 * each call, Html and Page hold the page reached, so the next call works on it. Pages are read
 * with regular expressions: a button's value is its action, and Post rebuilds the shown form, adds
 * the action as __act and posts it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Welririx.UI.Web;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Tests
{
    /// <summary>The web application in src/, copied with a new database, served through its host.</summary>
    public class Web
    {
        private static Host s_Host;

        public static Host Host
        {
            get
            {
                if (s_Host == null)
                {
                    string src = AppDomain.CurrentDomain.BaseDirectory;
                    // Climbs from the folder of the test binaries, one parent at a time, to the
                    // first one that holds src/web.config. The trailing '/' is trimmed because
                    // GetDirectoryName of "x/bin/" gives "x/bin" and would not climb.
                    while (!File.Exists(Path.Combine(src, "src", "web.config")))
                        src = Path.GetDirectoryName(src.TrimEnd('/'));
                    src = Path.Combine(src, "src");
                    // A new folder under the temp path for each run, so files and databases from
                    // earlier runs never carry over.
                    string app = Path.Combine(Path.GetTempPath(), "welririx-test-" + Guid.NewGuid().ToString("N"));
                    foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
                    {
                        string name = file.Substring(src.Length + 1);
                        // Relative paths starting with obj and any .db file are not copied, so the
                        // application starts with no database.
                        if (name.StartsWith("obj") || name.EndsWith(".db"))
                            continue;
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(app, name)));
                        File.Copy(file, Path.Combine(app, name));
                    }
                    AppDomain.CurrentDomain.DomainUnload += delegate { Directory.Delete(app, true); };
                    s_Host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", app);
                }
                return s_Host;
            }
        }
    }

    /// <summary>A user's browser: follows redirects, keeps the session cookie, posts the page's form.</summary>
    public class Browser
    {
        private string m_Cookie;

        public string Html { get; private set; }
        public string Page { get; private set; }

        public Browser Open(string url)
        {
            return Send("GET", url, null);
        }

        /// <summary>Starts an applet the way the home page's links and forms do.</summary>
        public Browser Start(string applet, params object[] values)
        {
            // Each value becomes one more "a" parameter, without URL encoding. For example,
            // Start("X", 5, "b") opens "/Start.axd?applet=Welririx.CDR.Use.X&a=5&a=b".
            return Open("/Start.axd?applet=Welririx.CDR.Use." + applet + string.Concat(values.Select(v => "&a=" + v)));
        }

        /// <summary>Presses the button of this text with the form's values, some changed (see Post).</summary>
        public Browser Press(string button, params string[] fields)
        {
            return Post(Action(Html, button), fields);
        }

        /// <summary>Presses the button of this text in the grid row that holds rowText.</summary>
        public Browser PressInRow(string rowText, string button, params string[] fields)
        {
            // Takes the first row that holds rowText. Without Singleline the whole row must sit on
            // one line of HTML, and First throws when no row holds the text.
            return Post(Action(Regex.Matches(Html, "<tr>.*?</tr>").Cast<Match>().First(m => m.Value.Contains(rowText)).Value, button), fields);
        }

        private static string Action(string html, string button)
        {
            // The action is the button's value attribute, which must come last in the tag, and the
            // button's text must match exactly. No match gives "", which fails the assertion in
            // Post.
            return HttpUtility.HtmlDecode(Regex.Match(html, "<button[^>]*value=\"([^\"]*)\">" + Regex.Escape(button) + "</button>").Groups[1].Value);
        }

        /// <summary>Types into a box whose change runs an action, as the browser's onchange does.</summary>
        public Browser Change(string box, string value, params string[] fields)
        {
            string input = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(box) + "\"[^>]*>").Value;
            // The action is the literal that the onchange script assigns, written in the HTML with
            // &#39; around it.
            string action = Regex.Match(input, "i.value=&#39;(.*?)&#39;").Groups[1].Value;
            return Post(action, fields.Concat(new[] { box + "=" + value }).ToArray());
        }

        /// <summary>The check box field that chooses the grid row holding this text.</summary>
        public string Row(string rowText)
        {
            string row = Regex.Matches(Html, "<tr>.*?</tr>").Cast<Match>().First(m => m.Value.Contains(rowText)).Value;
            // The first name and value in the row are its check box's. Passed as a field to Press,
            // they add that box, which Post otherwise leaves out while it is unchecked.
            Match box = Regex.Match(row, "name=\"([^\"]*)\" value=\"([^\"]*)\"");
            return box.Groups[1].Value + "=" + box.Groups[2].Value;
        }

        public string Field(string name)
        {
            Match input = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>");
            return HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
        }

        public string[] Messages
        {
            get { return Regex.Matches(Html, "<p class=\"message\">(.*?)</p>", RegexOptions.Singleline).Cast<Match>().Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value)).ToArray(); }
        }

        public int RowCount
        {
            get { return Regex.Matches(Html, "<tr><td").Count; }
        }

        /// <summary>Posts the form as shown, with fields ("name=value") changed or, as "name", left out.</summary>
        private Browser Post(string action, params string[] fields)
        {
            Assert.NotEqual("", action);
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
            {
                string name = Regex.Match(input.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                bool box = input.Value.Contains("type=\"checkbox\"");
                // As in a browser, an unchecked box is left out, and a checked one is sent as "on"
                // whatever its value attribute.
                if (name.Length > 0 && (!box || input.Value.Contains("checked")))
                    form[name] = box ? "on" : HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            }
            foreach (Match text in Regex.Matches(Html, "<textarea name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                form[text.Groups[1].Value] = HttpUtility.HtmlDecode(text.Groups[2].Value);
            // A select sends the option whose text reads exactly selected="selected" value="...";
            // with no such option it sends "".
            foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]*)\".*?</select>", RegexOptions.Singleline))
                form[select.Groups[1].Value] = Regex.Match(select.Value, "selected=\"selected\" value=\"([^\"]*)\"").Groups[1].Value;
            foreach (string field in fields)
            {
                // Only the first '=' splits, so "a=b=c" sets a to "b=c". A field with no '='
                // removes that name from the form.
                string[] pair = field.Split(new[] { '=' }, 2);
                if (pair.Length == 1)
                    form.Remove(pair[0]);
                else
                    form[pair[0]] = pair[1];
            }
            form["__act"] = action;
            return Send("POST", Page, string.Join("&", form.Select(f => HttpUtility.UrlEncode(f.Key) + "=" + HttpUtility.UrlEncode(f.Value))));
        }

        private Browser Send(string verb, string url, string body)
        {
            for (int redirects = 0; ; redirects++)
            {
                // Checked before each request, so up to four redirects are followed and a fifth
                // fails the test.
                Assert.True(redirects < 5, "too many redirects");
                string[] parts = url.Split(new[] { '?' }, 2);
                Reply reply = Web.Host.Process(verb, parts[0], parts.Length > 1 ? parts[1] : "", body == null ? null : Encoding.UTF8.GetBytes(body),
                    body == null ? null : "application/x-www-form-urlencoded", m_Cookie);
                foreach (string[] header in reply.Headers.Where(h => h[0] == "Set-Cookie"))
                    m_Cookie = header[1].Split(';')[0];
                Page = parts[0];
                Html = Encoding.UTF8.GetString(reply.Body);
                if (reply.Status != 302)
                {
                    // Any status other than 200 or 302 fails the test, with the page as the
                    // message.
                    Assert.True(reply.Status == 200, Html);
                    return this;
                }
                // Resolving against a fixed base turns both relative and absolute Location values
                // into a path and query. The redirect is then fetched with GET and no body.
                url = new Uri(new Uri("http://localhost/"), reply.Headers.First(h => h[0] == "Location")[1]).PathAndQuery;
                verb = "GET";
                body = null;
            }
        }
    }
}
