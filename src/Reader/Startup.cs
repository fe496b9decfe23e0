/*
 * Passes a host call on to XMLReader. It copies the caller's server value and a fixed report path
 * into a new expando object, then returns the task from GetData unchanged.
 */
using Mivetro.Cognos.Report;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Dynamic;

namespace Mivetro.Cognos.Report.Reader
{
    public class Startup
    {
        /// <summary>
        /// Entry point for the host. The report request is fixed in the query string below, and
        /// input.server gives the server to ask.
        /// </summary>
        public Task<object> Invoke(dynamic input)
        {
			// This is a relative path that starts with a slash. GetData appends it directly to the
			// server value, so a server that ends in a slash gives a doubled slash.
			string report = "/cognos8/cgi-bin/cognos.cgi?b_action=cognosViewer&ui.action=run&ui.object=CAMID(%22AD%3au%3acc4e4a9faf8d08488b4d9f64f74d8b33%22)%2ffolder%5b%40name%3d%27My%20Folders%27%5d%2freport%5b%40name%3d%27DC54_01A_02a_ECI_XML%27%5d&ui.name=DC54_01A_02a_ECI_XML&run.outputFormat=XML&run.prompt=false&p_Report_ID=1025&ui.backURL=%2fcognos8%2fcgi-bin%2fcognos.cgi%3fb_action%3dxts.run%26m%3dportal%2fcc.xts%26m_tab%3diC4EF8C05F1C34618A47365DBA189B7C7%26m_pagerto%3d25%26m_pg_e%3d1%26m_folder2%3dp-i3017F5321B444F128401CEFFC4ABE8CB%26m_pagerfrom%3d1%26m_folder%3diC4EF8C05F1C34618A47365DBA189B7C7&ui.toolbar=false&ui.header=false&cv.toolbar=false&cv.header=false&toolbar=no";

            // An ExpandoObject is built because HasProperty takes an ExpandoObject, so passing
            // another dynamic type to GetData would fail when the call is bound.
            dynamic request = new ExpandoObject();
            // If input has no server member, this dynamic read throws. A null server makes GetData
            // fault the task.
            request.server = input.server;
            request.report = report;

            var reader = new XMLReader();
            return reader.GetData(request);
        }


    }
}
