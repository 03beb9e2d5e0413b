using System;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Text;

namespace TORSATRA.Framework {

    /// <summary>
    /// Helpers for web requests and for handing addresses to the shell's default handlers.
    /// </summary>
    public static class Internet {

        /// <summary>
        /// Reads a file from the internet and returns it in text.
        /// </summary>
        /// <param name="url">URL of the file.</param>
        /// <param name="text">Text of the URL, upon completion.</param>
        /// <returns>True, upon success, false, otherwise.</returns>
        public static bool ReadFile(string url, out string text) {
            // Any failure is logged and reported as false, with text left empty.
            bool ok = false;
            text = string.Empty;
            try {

                //Read A Webpage
                WebRequest request = WebRequest.Create(url);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream objStream = response.GetResponseStream();
                // The body is always decoded as UTF-8, whatever charset the response declares.
                Encoding enc = Encoding.GetEncoding("utf-8");
                StreamReader sr = new StreamReader(objStream, enc);
                text = sr.ReadToEnd();
                sr.Close();
                objStream.Close();
                response.Close();
                ok = true;
            } catch (Exception err) {
                EventManager.LogException(err);
            }
            return ok;
        }

        /// <summary>
        /// Determines if a string is a URL, or not.
        /// </summary>
        /// <param name="url">Target string.</param>
        /// <returns>True, if it is a URL, false otherwise.</returns>
        public static bool IsInternetURL(string url) {
            // Case-insensitive check of the scheme only; other schemes such as ftp or file return
            // false. A null url throws.
            return url.ToLower().StartsWith("http://") || url.ToLower().StartsWith("https://");
        }

        /// <summary>
        /// Launches the default web browser with the specified web address.
        /// </summary>
        /// <param name="url">The web address to display.</param>
        /// <returns>True, if the default web browser is launched.</returns>
        public static bool LaunchBrowser(string url) {
            // Only http and https addresses reach the desktop's handler, so other strings are
            // never launched.
            if (IsInternetURL(url)) {
                OpenWithShell(url);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Launches the default email client and composes a message.
        /// </summary>
        /// <remarks>
        /// <blockquote>
        /// <title><b>Example:</b></title>
        /// <code>
        /// string unencodedBody = "The body of the message.";
        /// string correctEncoding = System.Web.HttpUtility.UrlPathEncode(unencodedBody);
        /// Internet.LaunchEmail(
        ///		"user@example.com",
        ///		"Subject of the message.",
        ///		correctEncoding);
        /// </code>
        /// </blockquote>
        /// </remarks>
        /// <param name="emailAddress">The email address of the recipient.</param>
        /// <param name="subject">The subject of the message.</param>
        /// <param name="body">The main body of the message.</param>
        public static void LaunchEmail(
            string emailAddress,
            string subject,
            string body) {
            // Parts are inserted as given, so the caller must encode subject and body, as the
            // example shows.
            string target = string.Format(
                "mailto:{0}?subject={1}&body={2}",
                emailAddress,
                subject,
                body);
            OpenWithShell(target);

        }

        /// <summary>
        /// Hands an address to the desktop's default handler. Mono's Process.Start of an address
        /// does not reach the handler on Linux, so there xdg-open, the desktop's opener, gets it.
        /// </summary>
        private static void OpenWithShell(string target) {
            if (Environment.OSVersion.Platform == PlatformID.Unix) {
                Process.Start("xdg-open", "\"" + target + "\"");
            } else {
                Process.Start(target);
            }
        }

        /// <summary>
        /// Sends a POST request to a web server.
        /// </summary>
        /// <param name="uri">The URI of the web service to which the request will be sent.</param>
        /// <param name="parameters">The parameters to pass to the web service.</param>
        /// <returns>A string representing the response to the request.</returns>
        public static string HttpPost(string uri, string parameters) {
            // The body is sent as form data encoded in ASCII; characters outside ASCII are
            // replaced by the encoder.
            WebRequest webRequest = WebRequest.Create(uri);
            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.Method = "POST";
            byte[] bytes = Encoding.ASCII.GetBytes(parameters);
            Stream requestStream = null;
            // A failure writing the request is logged and the method still tries to read a
            // response.
            try {
                webRequest.ContentLength = bytes.Length;
                requestStream = webRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
            } catch (WebException err) {
                EventManager.LogException(err);
            } finally {
                if (requestStream != null) {
                    requestStream.Close();
                }
            }
            // Returns the trimmed response text, or null when the request fails with a
            // WebException.
            try {
                WebResponse webResponse = webRequest.GetResponse();
                if (webResponse == null) {
                    return null;
                }
                using (webResponse)
                using (StreamReader readStream = new StreamReader(webResponse.GetResponseStream())) {
                    return readStream.ReadToEnd().Trim();
                }
            } catch (WebException err) {
                EventManager.LogException(err);
            }
            return null;
        }
    }
}
