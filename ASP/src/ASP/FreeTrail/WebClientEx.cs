/*
 * Downloads a URL as a string through WebDownload with caching disabled and the system default
 * proxy. Any exception is logged and an empty string is returned instead, so callers such as
 * PeformAction see "" rather than an exception on failure.
 */
using System;
using System.Net;
using System.Net.Cache;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using ScanEngine;
using ScanEngine.Utils;

namespace ASP.FreeTrail
{
	public class WebClientEx
	{
		private ScanEngine.Utils.CUtils oCutils = new CUtils();

		public string DownloadString(string url)
		{
			string strReturn = "";
			try
			{
				using (WebDownload wc = new WebDownload())
				{
					System.Net.ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(System.Net.ServicePointManager.ServerCertificateValidationCallback, (RemoteCertificateValidationCallback)((object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None));
					// NoCacheNoStore makes each call go to the server, so a repeated status check
					// never gets a stored reply.
					HttpRequestCachePolicy cachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
					wc.CachePolicy = cachePolicy;
					wc.Proxy = WebRequest.DefaultWebProxy;
					strReturn = wc.DownloadString(url);
					cachePolicy = null;
				}
			}
			catch (Exception ex)
			{
				oCutils.WriteToFile(string.Format("{0}: {1}", this, ex.Message));
			}
			return strReturn;
		}
	}
}
