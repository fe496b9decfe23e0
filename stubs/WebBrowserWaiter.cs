// Stand-in for the WebBrowserWaiter library and the browser it drives: Mono's WebBrowser has no
// engine here, so this browser fetches each page over HTTP and reads it as XML.
using System;
using System.Net;
using System.Xml;

namespace WebBrowserWaiter
{
    public class WebBrowserWaiter : IDisposable
    {
        private readonly Browser browser = new Browser();

        public void Await(params Action<Browser>[] orders)
        {
            foreach (var order in orders)
                order(browser);
        }

        public void Dispose() { }
    }

    public class Browser
    {
        public Document Document { get; private set; }

        public void Navigate(string url)
        {
            using (var client = new WebClient())
                Document = new Document(client.DownloadString(url));
        }
    }

    public class Document
    {
        private readonly XmlDocument xml = new XmlDocument();

        public Document(string text)
        {
            InnerText = text;
            xml.LoadXml(text);
        }

        // An XML page shows its markup as received, so the document is its own body.
        public string InnerText { get; private set; }
        public Document Body { get { return this; } }

        public XmlElement GetElementById(string id)
        {
            return (XmlElement)xml.SelectSingleNode("//*[@id='" + id + "']");
        }
    }
}
