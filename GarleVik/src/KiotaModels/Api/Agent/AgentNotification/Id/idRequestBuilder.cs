#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.Item;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Api.Agent.AgentNotification.Id {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent\agent-notification\id
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class IdRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the GarleVik.KiotaModels.api.agent.agentNotification.id.item collection
        /// </summary>
        /// <param name="position">memberUuid item</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder this[string position]
        {
            // Each access builds a fresh child, so indexing twice with different member keys gives
            // two independent builders.
            get
            {
                // The parameters are copied so that adding "memberUuid" does not change this
                // builder's dictionary. Without the copy, a second index would fail on a duplicate
                // key.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Add throws if "memberUuid" is already among the inherited parameters. The string
                // goes into the path as given and is not checked to be a UUID.
                urlTplParams.Add("memberUuid", position);
                // The child keeps the same request adapter, so authentication and the base URL are
                // shared.
                return new global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.IdRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-notification/id", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.IdRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-notification/id", rawUrl)
        {
        }
    }
}
