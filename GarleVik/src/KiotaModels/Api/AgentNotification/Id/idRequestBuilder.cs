#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.AgentNotification.Id.Item;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Api.AgentNotification.Id {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent-notification\id
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class IdRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the GarleVik.KiotaModels.api.agentNotification.id.item collection
        /// </summary>
        /// <param name="position">memberUuid item</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder this[string position]
        {
            // Each access returns a new child for the given member key.
            get
            {
                // The parameters are copied so that adding the key never changes this builder's
                // dictionary, and repeated indexing does not throw.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Add throws if "memberUuid" is already present. The string is used as given, with
                // no format check.
                urlTplParams.Add("memberUuid", position);
                // The child shares this builder's adapter, so it uses the same base URL and
                // pipeline.
                return new global::GarleVik.KiotaModels.Api.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.AgentNotification.Id.IdRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent-notification/id", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.AgentNotification.Id.IdRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent-notification/id", rawUrl)
        {
        }
    }
}
