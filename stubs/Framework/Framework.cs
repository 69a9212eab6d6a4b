// Stand-in for the maker's framework: only the members that the client calls.
using Microsoft.Extensions.Configuration;

using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace GALREVAN.Framework.ServiceClient.Configs
{
    public class BaseServiceSettings
    {
        public string ServiceBaseUrl { get; set; }
        public string PublicKey { get; set; }
    }
}

namespace GALREVAN.Framework.ServiceClient
{
    using GALREVAN.Framework.ServiceClient.Configs;

    /// <summary>
    /// Holds one HttpClient for the lifetime of the service client; callers pass full URLs.
    /// </summary>
    public abstract class BaseServiceClient
    {
        protected HttpClient Client { get; }

        protected BaseServiceClient(BaseServiceSettings settings)
        {
            Client = new HttpClient();
        }
    }
}

namespace GALREVAN.Framework.Configuration
{
    public static class ConfigurationExtensions
    {
        /// <summary>
        /// Binds the section named key; null when that section is absent.
        /// </summary>
        public static T GetSetting<T>(this IConfiguration configuration, string key)
        {
            return configuration.GetSection(key).Get<T>();
        }
    }
}

namespace GALREVAN.Framework.ApiUtils.Responses
{
    public class Response
    {
        public HttpStatusCode Code { get; set; }
        public string Message { get; set; }
    }

    public class ResponseObject<T> : Response
    {
        public T Data { get; set; }
    }

    public class ResponseList<T> : Response
    {
        public IEnumerable<T> Data { get; set; }
    }
}

namespace GALREVAN.Framework.Common
{
    public class Pagination<T>
    {
    }
}

namespace GALREVAN.Framework.Entities.Metadata
{
    public interface IMetadataObject
    {
    }
}

namespace GALREVAN.Framework.Business
{
    public class RequestUser
    {
    }
}
