#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.Item;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent\agent-ai-snapshot\id
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class IdRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the GarleVik.KiotaModels.api.agent.agentAiSnapshot.id.item collection
        /// </summary>
        /// <param name="position">memberUuid item</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.Item.WithMemberUuItemRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.Item.WithMemberUuItemRequestBuilder this[string position]
        {
            // Each access makes its own child builder, so member keys from different calls never
            // mix.
            get
            {
                // The parameters are copied so the added key stays out of this builder's
                // dictionary, and indexing again does not hit a duplicate key.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Add throws if "memberUuid" is already present. The value goes into the path
                // unchecked.
                urlTplParams.Add("memberUuid", position);
                // The child reuses this builder's adapter, so it uses the same base URL and
                // request pipeline.
                return new global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.Item.WithMemberUuItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.IdRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-ai-snapshot/id", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.IdRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public IdRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-ai-snapshot/id", rawUrl)
        {
        }
    }
}
