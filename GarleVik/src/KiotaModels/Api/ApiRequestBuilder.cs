#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.Agent;
using GarleVik.KiotaModels.Api.AgentAiSnapshot;
using GarleVik.KiotaModels.Api.AgentNotification;
using GarleVik.KiotaModels.Api.OrganizationMembers;
using System.Collections.Generic;
using System.IO;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace GarleVik.KiotaModels.Api {
    /// <summary>
    /// Builds and executes requests for operations under /api
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ApiRequestBuilder : BaseRequestBuilder {
        /// <summary>The agent property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.AgentRequestBuilder Agent { get =>new global::GarleVik.KiotaModels.Api.Agent.AgentRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The agent-ai-snapshot property</summary>
        public global::GarleVik.KiotaModels.Api.AgentAiSnapshot.AgentAiSnapshotRequestBuilder AgentAiSnapshot { get =>new global::GarleVik.KiotaModels.Api.AgentAiSnapshot.AgentAiSnapshotRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The agent-notification property</summary>
        public global::GarleVik.KiotaModels.Api.AgentNotification.AgentNotificationRequestBuilder AgentNotification { get =>new global::GarleVik.KiotaModels.Api.AgentNotification.AgentNotificationRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The organization-members property</summary>
        public global::GarleVik.KiotaModels.Api.OrganizationMembers.OrganizationMembersRequestBuilder OrganizationMembers { get =>new global::GarleVik.KiotaModels.Api.OrganizationMembers.OrganizationMembersRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.ApiRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ApiRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.ApiRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ApiRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api", rawUrl) {
        }
    }
}
#pragma warning restore CS0618
