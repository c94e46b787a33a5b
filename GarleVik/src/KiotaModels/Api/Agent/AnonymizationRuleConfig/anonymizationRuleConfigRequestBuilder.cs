#pragma warning disable CS0618
using GarleVik.KiotaModels.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent\anonymization-rule-config
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class AnonymizationRuleConfigRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AnonymizationRuleConfigRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/anonymization-rule-config{?hashCode*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AnonymizationRuleConfigRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/anonymization-rule-config{?hashCode*}", rawUrl)
        {
        }
        /// <summary>
        /// GET /api/agent/anonymization-rule-config
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AnonymizationRuleConfigResponse"/></returns>
        public async Task<global::GarleVik.KiotaModels.Models.AnonymizationRuleConfigResponse?> GetAsync(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder.AnonymizationRuleConfigRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built first so the caller's hashCode is part of it. That hash decides
            // whether the server sends the configuration again or answers 304.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The result is nullable. Per the query parameter's own description, an unchanged hash
            // gets 304 with no configuration, so callers should keep their current rules when
            // nothing comes back.
            return await this.RequestAdapter.SendAsync<global::GarleVik.KiotaModels.Models.AnonymizationRuleConfigResponse>(requestInfo, global::GarleVik.KiotaModels.Models.AnonymizationRuleConfigResponse.CreateFromDiscriminatorValue, default, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// GET /api/agent/anonymization-rule-config
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder.AnonymizationRuleConfigRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // With HashCode null the optional query part is dropped. The server then always sends
            // the full configuration.
            var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.GET, UrlTemplate, PathParameters);
            // The caller's configuration sets HashCode here, before the Accept header is added.
            requestInfo.Configure<global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder.AnonymizationRuleConfigRequestBuilderGetQueryParameters>(requestConfiguration);
            // TryAdd leaves an Accept header the caller set in configuration untouched.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder WithUrl(string rawUrl)
        {
            // A raw URL bypasses the template, so any hashCode set through query parameters is not
            // carried over and has to be in the URL itself.
            return new global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder(rawUrl, RequestAdapter);
        }

        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class AnonymizationRuleConfigRequestBuilderGetRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder.AnonymizationRuleConfigRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// GET /api/agent/anonymization-rule-config
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class AnonymizationRuleConfigRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// Параметр для проверки обновления конфигурации анонимизации агентом. Если параметр отсутствует или не равен хэшу конфигурации на сервере - конфигурация отправляется агенту, иначе сервер отдает код ответа HTTP.NotModified (304).
            /// </summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("hashCode")]
            public int? HashCode { get; set; }
        }
    }
}
