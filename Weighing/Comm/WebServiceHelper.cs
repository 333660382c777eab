/*
 * Builds a WCF client endpoint from a contract type and address. The binding comes from the enum,
 * with transport security when the URL starts with https. A user name sets HTTP basic
 * authentication on the basic binding and attaches a user-name credentials behaviour to the
 * endpoint.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace Weighing
{
    /// <summary>Builds WCF client endpoints for plug-ins that call SOAP web services.</summary>
    public static class WebServiceHelper
    {
        public enum BindingTypes
        {
            BasicHttpBinding,
            WSHttpBinding,
            NetTcpBinding
        }

        /// <summary>
        /// An endpoint for the service contract at url with the chosen binding (an https address
        /// gets transport security). With a user name the endpoint carries these credentials, sent
        /// as HTTP basic authentication.
        /// </summary>
        public static ServiceEndpoint CreateServiceEndpoint(Type contractType, string url, BindingTypes bindingType, string userName = null, string password = null)
        {
            bool https = url != null && url.StartsWith("https", StringComparison.OrdinalIgnoreCase);
            Binding binding;
            switch (bindingType)
            {
                case BindingTypes.WSHttpBinding:
                    binding = new WSHttpBinding(https ? SecurityMode.Transport : SecurityMode.None);
                    break;
                case BindingTypes.NetTcpBinding:
                    binding = new NetTcpBinding(SecurityMode.None);
                    break;
                default:
                    // The basic binding is the default case. Only it lifts the received-message
                    // limit to int.MaxValue and sets the credential type.
                    var basic = new BasicHttpBinding(https ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
                    {
                        MaxReceivedMessageSize = int.MaxValue
                    };
                    if (!string.IsNullOrEmpty(userName))
                    {
                        // Without TLS, TransportCredentialOnly lets the basic-auth header go over
                        // plain http. Over https the Transport mode stays and carries it.
                        if (!https) basic.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                        basic.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                    }
                    binding = basic;
                    break;
            }
            var endpoint = new ServiceEndpoint(ContractDescription.GetContract(contractType), binding, new EndpointAddress(url));
            if (!string.IsNullOrEmpty(userName))
            {
                var credentials = new ClientCredentials();
                credentials.UserName.UserName = userName;
                credentials.UserName.Password = password;
                // The behaviours collection is keyed by type and rejects a second
                // ClientCredentials, so any existing one is removed first.
                endpoint.Behaviors.Remove<ClientCredentials>();
                endpoint.Behaviors.Add(credentials);
            }
            return endpoint;
        }
    }
}
