#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent\agent-ai-snapshot
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class AgentAiSnapshotRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// The id property
        /// </summary>
        public global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.IdRequestBuilder Id
        {
            // A new builder is made on each access, sharing this builder's path parameters and
            // adapter. The member key is added by the next indexer.
            get => new global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.IdRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.AgentAiSnapshotRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AgentAiSnapshotRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-ai-snapshot", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.AgentAiSnapshotRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AgentAiSnapshotRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-ai-snapshot", rawUrl)
        {
        }
    }
}
