#pragma warning disable CS0618
using GarleVik.KiotaModels.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent\applications-definition\{unitKey}
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class WithUnitKeyItemRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithUnitKeyItemRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/applications-definition/{unitKey}{?hashCode*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public WithUnitKeyItemRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/applications-definition/{unitKey}{?hashCode*}", rawUrl)
        {
        }
        /// <summary>
        /// Достает описания приложений, используемых агентом
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.ApplicationDefinitionResponse"/></returns>
        public async Task<global::GarleVik.KiotaModels.Models.ApplicationDefinitionResponse?> GetAsync(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder.WithUnitKeyItemRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built first so the caller's HashCode and headers are part of it
            // before it is sent.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The response is read as one ApplicationDefinitionResponse through the shared
            // adapter, with no error mapping given. The result can be null.
            return await this.RequestAdapter.SendAsync<global::GarleVik.KiotaModels.Models.ApplicationDefinitionResponse>(requestInfo, global::GarleVik.KiotaModels.Models.ApplicationDefinitionResponse.CreateFromDiscriminatorValue, default, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Достает описания приложений, используемых агентом
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder.WithUnitKeyItemRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // The template here includes {unitKey}, so the key added by the parent indexer must be
            // in PathParameters for the URL to be complete.
            var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.GET, UrlTemplate, PathParameters);
            // The caller's configuration is applied before the default Accept header, so the
            // caller's values take precedence.
            requestInfo.Configure<global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder.WithUnitKeyItemRequestBuilderGetQueryParameters>(requestConfiguration);
            // TryAdd does not replace an Accept header the caller already set.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder WithUrl(string rawUrl)
        {
            // A raw URL bypasses the template, so the unitKey and hashCode held by this builder no
            // longer apply.
            return new global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder(rawUrl, RequestAdapter);
        }

        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class WithUnitKeyItemRequestBuilderGetRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder.WithUnitKeyItemRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// Достает описания приложений, используемых агентом
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class WithUnitKeyItemRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// Идентификатор описания приложения
            /// </summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("hashCode")]
            public int? HashCode { get; set; }
        }
    }
}
