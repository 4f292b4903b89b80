using Newtonsoft.Json.Linq;

namespace QuanoDor.WebServices
{
    /// <summary>
    /// Receives the parsed answer of a CallWebService call, under the service name it was made with.
    /// </summary>
    public interface IResponseListener
    {
        void OnSuccess(JObject jObj, string serviceName);
    }
}
