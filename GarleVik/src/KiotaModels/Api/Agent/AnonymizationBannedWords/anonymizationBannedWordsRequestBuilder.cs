#pragma warning disable CS0618
using GarleVik.KiotaModels.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords {
    /// <summary>
    /// Builds and executes requests for operations under \api\agent\anonymization-banned-words
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public partial class AnonymizationBannedWordsRequestBuilder : global::Microsoft.Kiota.Abstractions.BaseRequestBuilder
    {
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">The raw url or the Url template parameters for the request.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AnonymizationBannedWordsRequestBuilder(Dictionary<string, object> pathParameters, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/anonymization-banned-words{?hashCode*}", pathParameters)
        {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AnonymizationBannedWordsRequestBuilder(string rawUrl, global::Microsoft.Kiota.Abstractions.IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent/anonymization-banned-words{?hashCode*}", rawUrl)
        {
        }
        /// <summary>
        /// GET /api/agent/anonymization-banned-words
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <param name="cancellationToken">Cancellation token to use when cancelling requests</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AnonymizationBannedWordsResponse"/></returns>
        public async Task<global::GarleVik.KiotaModels.Models.AnonymizationBannedWordsResponse?> GetAsync(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder.AnonymizationBannedWordsRequestBuilderGetQueryParameters>>? requestConfiguration = default, CancellationToken cancellationToken = default)
        {
            // The request is built first so the caller's hashCode for the banned-word list is part
            // of it. The server compares that hash with its own to decide between a new list and
            // 304.
            var requestInfo = ToGetRequestInformation(requestConfiguration);
            // The result is nullable. Per the parameter's description, a matching hash gets 304
            // and no list, so callers should keep the banned words they already hold in that case.
            return await this.RequestAdapter.SendAsync<global::GarleVik.KiotaModels.Models.AnonymizationBannedWordsResponse>(requestInfo, global::GarleVik.KiotaModels.Models.AnonymizationBannedWordsResponse.CreateFromDiscriminatorValue, default, cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// GET /api/agent/anonymization-banned-words
        /// </summary>
        /// <param name="requestConfiguration">Configuration for the request such as headers, query parameters, and middleware options.</param>
        /// <returns>A <see cref="global::Microsoft.Kiota.Abstractions.RequestInformation"/></returns>
        public global::Microsoft.Kiota.Abstractions.RequestInformation ToGetRequestInformation(Action<global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder.AnonymizationBannedWordsRequestBuilderGetQueryParameters>>? requestConfiguration = default)
        {
            // A null HashCode leaves out the query part, so the server sends the whole banned-word
            // list.
            var requestInfo = new global::Microsoft.Kiota.Abstractions.RequestInformation(global::Microsoft.Kiota.Abstractions.Method.GET, UrlTemplate, PathParameters);
            // The caller's configuration is applied before the default header, so HashCode and any
            // custom headers are already set.
            requestInfo.Configure<global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder.AnonymizationBannedWordsRequestBuilderGetQueryParameters>(requestConfiguration);
            // TryAdd adds JSON as the Accept value only if the caller did not set one.
            requestInfo.Headers.TryAdd("Accept", "application/json");
            return requestInfo;
        }
        /// <summary>
        /// Returns a request builder with the provided arbitrary URL. Using this method means any other path or query parameters are ignored.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder"/></returns>
        public global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder WithUrl(string rawUrl)
        {
            // A raw URL bypasses the template, so this builder's hashCode is not carried over.
            return new global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder(rawUrl, RequestAdapter);
        }

        /// <summary>
        /// Configuration for the request such as headers, query parameters, and middleware options.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        [Obsolete("This class is deprecated. Please use the generic RequestConfiguration class generated by the generator.")]
        public partial class AnonymizationBannedWordsRequestBuilderGetRequestConfiguration : global::Microsoft.Kiota.Abstractions.RequestConfiguration<global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder.AnonymizationBannedWordsRequestBuilderGetQueryParameters>
        {
        }
        /// <summary>
        /// GET /api/agent/anonymization-banned-words
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
        public partial class AnonymizationBannedWordsRequestBuilderGetQueryParameters 
        {
            /// <summary>
            /// Параметр для проверки обновления конфигурации списка запрещенных слов для анонимизации агентом. Если параметр отсутствует или не равен хэшу конфигурации списка запрещенных слов на сервере - конфигурация списка запрещенных слов отправляется агенту, иначе сервер отдает код ответа HTTP.NotModified (304).
            /// </summary>
            [global::Microsoft.Kiota.Abstractions.QueryParameterAttribute("hashCode")]
            public int? HashCode { get; set; }
        }
    }
}
