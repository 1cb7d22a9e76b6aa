using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using Xunit;

namespace SilverlightApplication1.Tests
{
    // tests/run starts the web part first.
    public class Tests
    {
        const string Site = "http://127.0.0.1:8080/";
        const string Service = Site + "SilverlightApplication1-Web-DomainService1.svc/binary/";

        static string Rows(int start, int count)
        {
            return string.Join(",", Enumerable.Range(start, count).Select(i => "{\"ID\":" + i + "}"));
        }

        [Fact]
        public void WebPartServesAPageOfDataWithTheTotalCount()
        {
            var web = new WebClient();
            // Expects 100000 rows whose ID equals their position, so skip 50000 with take 10 gives
            // IDs 50000 to 50009.
            Assert.Equal("{\"TotalCount\":100000,\"RootResults\":[" + Rows(50000, 10) + "]}",
                web.DownloadString(Service + "GetData?$skip=50000&$take=10&$includeTotalCount=True"));
            // Without $includeTotalCount the module writes -1, as it counts only when the value is
            // exactly True.
            Assert.Equal("{\"TotalCount\":-1,\"RootResults\":[" + Rows(0, 3) + "]}", web.DownloadString(Service + "GetData?$skip=0&$take=3"));
            foreach (var address in new[] { Service + "GetCount", Site + "SilverlightApplication1-Web-MyObject.svc/binary/GetData" })
            {
                var e = Assert.Throws<WebException>(() => web.DownloadString(address));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)e.Response).StatusCode);
            }
        }

        static Process Client(string site, string input)
        {
            var client = Process.Start(new ProcessStartInfo("mono", "Silverlight.exe SilverlightApplication1.dll " + site)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            client.StandardInput.Write(input);
            // Closing standard input ends the plug-in's read loop, so it raises Exit and the
            // process ends.
            client.StandardInput.Close();
            return client;
        }

        static string Grid(int start, int count)
        {
            return "RadGridView: 100000 rows\n" + string.Concat(Enumerable.Range(start, count).Select(i => i + ": ID=" + i + "\n"));
        }

        [Fact]
        public void ClientShowsTheRowsLoadedAsTheGridAsksForThem()
        {
            var client = Client(Site, "50000\n99995\n");
            // One grid from row 0 at startup, then one for each input line; from 99995 only five
            // rows remain, as the rows shown stop at the row count.
            Assert.Equal(Grid(0, 10) + Grid(50000, 10) + Grid(99995, 5), client.StandardOutput.ReadToEnd());
            client.WaitForExit();
            Assert.Equal(0, client.ExitCode);
        }

        [Fact]
        public void ClientReportsAFailedLoadToThePageAndGoesOn()
        {
            const string closed = "http://127.0.0.1:1/";
            // The message for a refused connection to the closed port is what the client's error
            // script must carry after its prefix.
            var failure = Assert.Throws<WebException>(() => new WebClient().DownloadString(closed + "SilverlightApplication1-Web-DomainService1.svc"));
            var client = Client(closed, "0\n");
            var script = client.StandardError.ReadToEnd().Split('\n').Single(line => line.StartsWith("throw new Error("));
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application " + failure.Message, script);
            Assert.EndsWith("\");", script);
            client.WaitForExit();
            Assert.Equal(0, client.ExitCode);
        }
    }
}
