#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item;
using GarleVik.KiotaModels.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent\applications-definition
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class ApplicationsDefinitionRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Gets an item from the GarleVik.KiotaModels.api.agent.applicationsDefinition.item collection
        /// </summary>
        /// <param name="position">Unique identifier item</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder this[string position]
        {
            get
            {
                // The parent's path parameters are copied so that adding the key for this item
                // never changes the dictionary this builder shares with other builders made from
                // it.
                var urlTplParams = new Dictionary<string, object>(PathParameters);
                // Dictionary.Add throws if "unitKey" is already present, so the parent's
                // parameters must not already hold that key. The string is put into the URL
                // template as given; an empty string leaves that path segment empty.
                urlTplParams.Add("unitKey", position);
                // The child builder gets the copied parameters and the same request adapter, so
                // requests from it go through the same pipeline and base URL.
                return new global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.Item.WithUnitKeyItemRequestBuilder(urlTplParams, RequestAdapter);
            }
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ApplicationsDefinitionRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/applications-definition{?hashCode*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public ApplicationsDefinitionRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/applications-definition{?hashCode*}", rawUrl)
        {
        }
        /// <summary>
        /// GET /api/agent/applications-definition
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.ApplicationDefinitionResponse"/></returns>
        public async Task<global::GarleVik.KiotaModels.Models.ApplicationDefinitionResponse?> GetAsync(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder.ApplicationsDefinitionRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built first so the caller's configuration (headers, query, options)
            // is applied before anything is sent.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The request goes through the shared adapter with no error mapping (default), and the
            // caller's token can cancel it. The result is nullable, so callers must handle a null
            // definition. ConfigureAwait(false) keeps the continuation off the caller's
            // synchronization context.
            return await this.RequestAdapter.SendAsync<global::GarleVik.KiotaModels.Models.ApplicationDefinitionResponse>(requestInfo, global::GarleVik.KiotaModels.Models.ApplicationDefinitionResponse.CreateFromDiscriminatorValue, default, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// GET /api/agent/applications-definition
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder.ApplicationsDefinitionRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // The GET uses this builder's template, so a HashCode left null drops the optional
            // "hashCode" query part from the URL.
            var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.GET, UrlTemplate, PathParameters);
            // The caller's configuration runs before the Accept header is added. Headers and query
            // values the caller sets are therefore already in place.
            requestInfo.Configure<global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder.ApplicationsDefinitionRequestBuilderGetQueryParameters>(requestConfiguration);
            // TryAdd keeps an Accept value the caller set in the configuration step above, and
            // adds JSON only when none was given.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder WithUrl(string rawUrl)
        {
            // The raw URL replaces the template, so path and query values set on this builder,
            // including unitKey and hashCode, are not carried over.
            return new global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder(rawUrl, RequestAdapter);
        }

        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class ApplicationsDefinitionRequestBuilderGetRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder.ApplicationsDefinitionRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// GET /api/agent/applications-definition
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class ApplicationsDefinitionRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// Идентификатор описания приложения
            /// </summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("hashCode")]
            public int? HashCode { get; set; }
        }
    }
}
