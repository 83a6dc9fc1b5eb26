using System.Net;

namespace ASP.FreeTrail
{
    /// <summary>
    /// The web client the free-key requests go through.
    /// </summary>
    public class WebDownload : WebClient
    {
    }
}
