/*
 * Posts the outcome of a mapping request as JSON to an endpoint read from application settings.
 * The credentials come from the ClientArguments given to the constructor. SendMappingResponse
 * builds the request, has SetAuthorizationHeader add the Authorization header, writes the body and
 * then waits for the server's reply. Nothing is returned and the reply body is never read.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace RenteTra.Domain.Services.ApiClient
{
    public class RenteTraServerApiClient: IITrackServerApiClient
    {
        #region Private Fields
        private ClientArguments _clientArgument;
        private string _endPoint = ConfigurationManager.AppSettings["RenteTraServerAPIEndPoint"];
        #endregion

        #region Constructor
        public RenteTraServerApiClient(ClientArguments clientArgument)
        {
            _clientArgument = clientArgument;
        }
        #endregion

        public void SendMappingResponse(int requestId, string response, string status, bool servesMultiple)
        {
            HttpWebRequest request = WebRequest.Create(_endPoint) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = "application/json";
            // The value is in milliseconds, so the call gives up after ten seconds.
            request.Timeout = 10000;
            // Headers must be set before GetRequestStream, because they cannot change once the
            // body has started.
            SetAuthorizationHeader(request);
            using (var streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                // With an anonymous type, the JSON keys are the parameter names.
                var payload = new { requestId, response, status, servesMultiple };
                streamWriter.Write(JsonConvert.SerializeObject(payload));
                streamWriter.Flush();
                // Closing the stream finishes the request body before GetResponse is called.
                streamWriter.Close();

                // The reply is disposed unread. A non-success HTTP status surfaces as a
                // WebException thrown here.
                using (request.GetResponse())
                {
                }
            }

        }

        /// <summary>
        /// A non-empty access token wins; otherwise the integration key is used. Either value is
        /// encoded with Encoding.Default, Base64-encoded and sent under the Bearer or Token scheme.
        /// For example, the token "abc" gives "Bearer YWJj".
        /// </summary>
        private void SetAuthorizationHeader(WebRequest request)
        {
            if (!string.IsNullOrEmpty(_clientArgument.AccessToken))
            {
                string authInfo = _clientArgument.AccessToken;
                authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
                request.Headers["Authorization"] = "Bearer " + authInfo;
            }
            else
            {
                string authInfo = _clientArgument.IntegrationKey.ToString();
                authInfo = Convert.ToBase64String(Encoding.Default.GetBytes(authInfo));
                request.Headers["Authorization"] = "Token " + authInfo;
            }            
        }
    }
}
