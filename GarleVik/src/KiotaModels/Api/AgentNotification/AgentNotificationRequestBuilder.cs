#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.AgentNotification.Id;
using System.Collections.Generic;
namespace GarleVik.KiotaModels.Api.AgentNotification {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent-notification
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class AgentNotificationRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// The id property
        /// </summary>
        public global::GarleVik.KiotaModels.Api.AgentNotification.Id.IdRequestBuilder Id
        {
            // Unlike the builder under /api/agent, this builder targets /api/agent-notification. A
            // new child is made on each access, sharing the path parameters and adapter.
            get => new global::GarleVik.KiotaModels.Api.AgentNotification.Id.IdRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.AgentNotification.AgentNotificationRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AgentNotificationRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent-notification", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.AgentNotification.AgentNotificationRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AgentNotificationRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent-notification", rawUrl)
        {
        }
    }
}
