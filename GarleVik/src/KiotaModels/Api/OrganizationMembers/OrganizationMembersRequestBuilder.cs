#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.OrganizationMembers.Ids;
using System.Collections.Generic;
using System.IO;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace GarleVik.KiotaModels.Api.OrganizationMembers {
    /// <summary>
    /// Builds and executes requests for operations under /api/organization-members
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class OrganizationMembersRequestBuilder : BaseRequestBuilder {
        /// <summary>The ids property</summary>
        public global::GarleVik.KiotaModels.Api.OrganizationMembers.Ids.IdsRequestBuilder Ids { get =>new global::GarleVik.KiotaModels.Api.OrganizationMembers.Ids.IdsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.OrganizationMembers.OrganizationMembersRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public OrganizationMembersRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/organization-members", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.OrganizationMembers.OrganizationMembersRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public OrganizationMembersRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/organization-members", rawUrl) {
        }
    }
}
#pragma warning restore CS0618
