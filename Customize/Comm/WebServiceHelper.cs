/*
 * Builds a WCF client endpoint in code from a contract type and a URL. CreateServiceEndpoint makes
 * the address and asks CreateBinding for a BasicHttpBinding whose security depends on the URL
 * scheme and on whether a user name is given. When a user name is present, it attaches a
 * ClientCredentials behavior carrying the name and password.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace Customize
{
    /// <summary>
    /// 由契约类型和地址构造 WCF 终结点，免去 app.config 里的 system.serviceModel 配置。
    /// </summary>
    public static class WebServiceHelper
    {
        /// <summary>
        /// 绑定方式
        /// </summary>
        public enum BindingTypes
        {
            BasicHttpBinding
        }

        /// <summary>
        /// 构造终结点。给出用户名时按 HTTP Basic 认证发送凭据。
        /// </summary>
        public static ServiceEndpoint CreateServiceEndpoint(Type contractType, string url, BindingTypes bindingType, string userName = null, string password = null)
        {
            var address = new EndpointAddress(url);
            var endpoint = new ServiceEndpoint(ContractDescription.GetContract(contractType), CreateBinding(bindingType, address.Uri, userName), address);
            if (!string.IsNullOrEmpty(userName))
            {
                var credentials = new ClientCredentials();
                credentials.UserName.UserName = userName;
                credentials.UserName.Password = password;
                endpoint.Behaviors.Add(credentials);
            }
            return endpoint;
        }

        private static Binding CreateBinding(BindingTypes bindingType, Uri uri, string userName)
        {
            // An https URL selects Transport security; any other scheme starts with no security.
            var https = uri.Scheme == Uri.UriSchemeHttps;
            var binding = new BasicHttpBinding(https ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                SendTimeout = TimeSpan.FromSeconds(30),
                ReceiveTimeout = TimeSpan.FromSeconds(30)
            };
            // The size and reader quotas are raised to int.MaxValue together with the message
            // limits, so large replies are not rejected by the default WCF limits.
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            if (!string.IsNullOrEmpty(userName))
            {
                // Over plain http, TransportCredentialOnly sends the Basic credentials without
                // TLS. Over https, Transport mode is kept and Basic is added on top.
                if (!https) binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            }
            return binding;
        }
    }
}
