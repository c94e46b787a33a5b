#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.Agent.OrganizationMembers.Ids.Item;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace GarleVik.KiotaModels.Api.Agent.OrganizationMembers.Ids {
    /// <summary>
    /// Builds and executes requests for operations under /api/agent/organization-members/ids
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class IdsRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Gets an item from the GarleVik.KiotaModels.api.agent.organization_members.ids.item collection
        /// </summary>
        /// <param name="position">Username</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.Agent.OrganizationMembers.Ids.Item.WithUsernameItemRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.Agent.OrganizationMembers.Ids.Item.WithUsernameItemRequestBuilder this[string position] { get {
            var urlTplParams = new Dictionary<string, object>(PathParameters);
            urlTplParams.Add("username", position);
            return new global::GarleVik.KiotaModels.Api.Agent.OrganizationMembers.Ids.Item.WithUsernameItemRequestBuilder(urlTplParams, RequestAdapter);
        } }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.OrganizationMembers.Ids.IdsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/organization-members/ids", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.OrganizationMembers.Ids.IdsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/organization-members/ids", rawUrl) {
        }
    }
}
#pragma warning restore CS0618
