#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.Agent.AgentNotification.Id;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Api.Agent.AgentNotification {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent\agent-notification
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class AgentNotificationRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// The id property
        /// </summary>
        public global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.IdRequestBuilder Id
        {
            // A new builder is made on each access, and it shares this builder's path parameters
            // and adapter. This segment adds no parameter of its own; the member key is added by
            // the next indexer.
            get => new global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.IdRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentNotification.AgentNotificationRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AgentNotificationRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-notification", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentNotification.AgentNotificationRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AgentNotificationRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-notification", rawUrl)
        {
        }
    }
}
