// Stand-in for the maker's web site, used by the project's tests and start command. It serves, on
// loopback: POST /activate, the licence server, which always refuses; GET /updates, the update
// information, read from a file on each request; GET /, the home page.
// Usage: WebSite [updates-file] [prefix], defaults updates.txt and http://localhost:8089/
using System.Net;
using System.Text;

var updatesFile = Path.GetFullPath(args.Length > 0 ? args[0] : "updates.txt");
var listener = new HttpListener();
listener.Prefixes.Add(args.Length > 1 ? args[1] : "http://localhost:8089/");
listener.Start();
Console.WriteLine("web site listening on " + string.Join(", ", listener.Prefixes));

while (true)
{
    var context = listener.GetContext();
    var path = context.Request.Url.AbsolutePath.TrimEnd('/');
    string body, type = "text/plain";
    var status = 200;
    if (path == "/activate" && context.Request.HttpMethod == "POST")
    {
        body = "Granted=false\nMessage=The license server did not accept this licensee and license key.\n";
    }
    else if (path == "/updates")
    {
        body = File.ReadAllText(updatesFile);
    }
    else if (path == "")
    {
        type = "text/html";
        body = "<html><head><title>LansaTra Software Inc.</title></head><body><h1>LansaTra Software Inc.</h1>" +
               "<p>Create Company creates Sage 300 company databases on Microsoft SQL Server.</p></body></html>";
    }
    else
    {
        status = 404;
        body = "Not found\n";
    }
    var bytes = Encoding.UTF8.GetBytes(body);
    context.Response.StatusCode = status;
    context.Response.ContentType = type + "; charset=utf-8";
    context.Response.OutputStream.Write(bytes);
    context.Response.Close();
}
