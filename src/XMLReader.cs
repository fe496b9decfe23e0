/*
 * Fetches a report as text in two browser loads. The first load opens server plus report path and
 * takes the src of the viewer iframe. The second load opens server plus that src and stores the
 * page body text, with the dash markers before known tags removed. Each outcome goes into one
 * TaskCompletionSource, whose task is returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Dynamic;
using WebBrowserWaiter;

namespace Mivetro.Cognos.Report {
    public class XMLReader {
        /// <summary>
        /// Id of the iframe whose src gives the path of the report output.
        /// </summary>
        private const string IFRAME_ELMENT_ID = "CVIFrame_NS_";
        private string host = "http://reports.example";

        public Task<object> GetData(dynamic options)
        {
            var result = new TaskCompletionSource<object>();

            string host = HasProperty(options, "server") ? options.server : null;
                
            String url = HasProperty(options, "report") ? options.report : null;
            
            // A missing server faults the task, but a missing report or iframe completes it with a
            // message string as its result, so callers must check the string.
            if (host == null)
            {
                result.TrySetException(new Exception("Missing server address!"));
                return result.Task;
            }
            if (url == null)
            {
                result.TrySetResult("Missing report url!");
                return result.Task;
            }

            using (var web = new WebBrowserWaiter.WebBrowserWaiter())
			{
				web.Await(
					wb1 => wb1.Navigate(host + url),
					wb2 =>
					{
						var frame = wb2.Document.GetElementById(IFRAME_ELMENT_ID);
						// Overwrites url so the second load uses the iframe's src. A null here is
						// caught after this block.
						url = frame == null ? null : frame.GetAttribute("src");
					}
				); 
			}
			if (url == null)
			{
				result.TrySetResult("Could not find CVIFrame!");
                return result.Task;
			}

			using (var web = new WebBrowserWaiter.WebBrowserWaiter())
			{
				web.Await(
					wb1 => wb1.Navigate(host + url),
                    wb2 => result.TrySetResult(CleanXMLResult(wb2.Document.Body.InnerText))
                );
			}

            return result.Task;
        }

        /// <summary>
        /// Turns "- " before each listed tag into a single space; for example "- &lt;row" becomes "
        /// &lt;row".
        /// </summary>
        private string CleanXMLResult(String reportXml)
        {
            return reportXml.Replace("- <dataset", " <dataset")
                            .Replace("- <!--", " <!--")
                            .Replace("- <metadata", " <metadata")
                            .Replace("- <data", " <data")
                            .Replace("- <row", " <row");
        }

        private static bool HasProperty(ExpandoObject expando, string key)
        {
            return ((IDictionary<string, object>)expando).ContainsKey(key);
        }
    }
}
