#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.OrganizationMembers.Ids.Item;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace GarleVik.KiotaModels.Api.OrganizationMembers.Ids {
    /// <summary>
    /// Builds and executes requests for operations under /api/organization-members/ids
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class IdsRequestBuilder : BaseRequestBuilder {
        /// <summary>
        /// Gets an item from the GarleVik.KiotaModels.api.organization_members.ids.item collection
        /// </summary>
        /// <param name="position">Username</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.OrganizationMembers.Ids.Item.WithUsernameItemRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.OrganizationMembers.Ids.Item.WithUsernameItemRequestBuilder this[string position] { get {
            // Copies the parent's parameters so that adding "username" does not alter this
            // builder, which stays reusable for other usernames.
            var urlTplParams = new Dictionary<string, object>(PathParameters);
            // Add throws if "username" is already in the parent's parameters, and the key must
            // match {username} in the child's URL template.
            urlTplParams.Add("username", position);
            // The template expands {username} as a simple variable, so reserved characters in the
            // username are percent-encoded and cannot add extra path segments.
            return new global::GarleVik.KiotaModels.Api.OrganizationMembers.Ids.Item.WithUsernameItemRequestBuilder(urlTplParams, RequestAdapter);
        } }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.OrganizationMembers.Ids.IdsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdsRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/organization-members/ids", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.OrganizationMembers.Ids.IdsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdsRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/organization-members/ids", rawUrl) {
        }
    }
}
#pragma warning restore CS0618
