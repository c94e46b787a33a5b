#pragma warning disable CS0618
using GarleVik.KiotaModels.Models;
using Microsoft.Kiota.Abstractions.Extensions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.Item {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent\agent-notification\id\{memberUuid}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class WithMemberUuItemRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithMemberUuItemRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-notification/id/{memberUuid}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithMemberUuItemRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/agent-notification/id/{memberUuid}", rawUrl)
        {
        }
        /// <summary>
        /// GET /api/agent/agent-notification/id/{memberUuid}
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::System.Collections.Generic.List<global::GarleVik.KiotaModels.Models.AgentNotificationDto>"/></returns>
        public async Task<List<global::GarleVik.KiotaModels.Models.AgentNotificationDto>?> GetAsync(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Microsoft.Kiota.Abstractions.DefaultQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // This route has no query parameters of its own, so only headers and options from the
            // caller matter here.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The response is read as a JSON array of AgentNotificationDto through the shared
            // adapter, with no error mapping given.
            var collectionResult = await this.RequestAdapter.SendCollectionAsync<global::GarleVik.KiotaModels.Models.AgentNotificationDto>(requestInfo, global::GarleVik.KiotaModels.Models.AgentNotificationDto.CreateFromDiscriminatorValue, default, cancellationToken).ConfigureAwait(false);
            // The null-conditional passes on a null collection as null instead of an empty list,
            // so callers must handle both cases.
            return collectionResult?.AsList();
        }
        /// <summary>
        /// GET /api/agent/agent-notification/id/{memberUuid}
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::Microsoft.Kiota.Abstractions.DefaultQueryParameters>>? requestConfiguration = default)
        {
            // The template needs {memberUuid}, so this builder should come from the parent indexer
            // or from a full raw URL.
            var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.GET, UrlTemplate, PathParameters);
            // DefaultQueryParameters is used because this endpoint declares no query parameters of
            // its own.
            requestInfo.Configure<global::Microsoft.Kiota.Abstractions.DefaultQueryParameters>(requestConfiguration);
            // TryAdd keeps an Accept header the caller already set.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder WithUrl(string rawUrl)
        {
            // A raw URL replaces the template, so the memberUuid given through the indexer is not
            // carried over.
            return new global::GarleVik.KiotaModels.Api.Agent.AgentNotification.Id.Item.WithMemberUuItemRequestBuilder(rawUrl, RequestAdapter);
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
