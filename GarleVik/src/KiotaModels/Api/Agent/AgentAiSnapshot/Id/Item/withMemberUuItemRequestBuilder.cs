#pragma warning disable CS0618
using GarleVik.KiotaModels.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.Item {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent\agent-ai-snapshot\id\{memberUuid}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class WithMemberUuItemRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.Item.WithMemberUuItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithMemberUuItemRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-ai-snapshot/id/{memberUuid}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.Item.WithMemberUuItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithMemberUuItemRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-ai-snapshot/id/{memberUuid}", rawUrl)
        {
        }
        /// <summary>
        /// GET /api/agent/agent-ai-snapshot/id/{memberUuid}
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AiSnapshotDto"/></returns>
        public async Task<global::GarleVik.KiotaModels.Models.AiSnapshotDto?> GetAsync(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Microsoft.Kiota.Abstractions.DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // This endpoint has no query parameters; the caller can only add headers and options.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // One AiSnapshotDto is read through the shared adapter with no error mapping given. A
            // null result has to be handled by the caller.
            return await this.RequestAdapter.SendAsync<global::GarleVik.KiotaModels.Models.AiSnapshotDto>(requestInfo, global::GarleVik.KiotaModels.Models.AiSnapshotDto.CreateFromDiscriminatorValue, default, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// GET /api/agent/agent-ai-snapshot/id/{memberUuid}
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Microsoft.Kiota.Abstractions.DefaultQueryParameters>>? requestConfiguration = default)
        {
            // The template requires {memberUuid} to be present in PathParameters.
            var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.GET, UrlTemplate, PathParameters);
            // The caller's configuration is applied before the default Accept header.
            requestInfo.Configure<global::Microsoft.Kiota.Abstractions.DefaultQueryParameters>(requestConfiguration);
            // TryAdd leaves a caller-set Accept header in place.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.Item.WithMemberUuItemRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.Item.WithMemberUuItemRequestBuilder WithUrl(string rawUrl)
        {
            // A raw URL replaces the template, so the memberUuid set earlier is not used.
            return new global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.Id.Item.WithMemberUuItemRequestBuilder(rawUrl, RequestAdapter);
        }

        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class WithMemberUuItemRequestBuilderGetRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Microsoft.Kiota.Abstractions.DefaultQueryParameters>
        {
        }
    }
}
