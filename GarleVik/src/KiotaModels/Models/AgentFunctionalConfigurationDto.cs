/*
 * Holds an agent's functional configuration as a serializable model: nullable switches, two
 * counts, an anonymization level enum, four nested configuration objects and an AdditionalData
 * bag. Reading a payload starts with CreateFromDiscriminatorValue, which hands back an empty
 * instance. The parse node then looks up each incoming property name in the map from
 * GetFieldDeserializers and runs the matching setter on that same instance. Serialize writes the
 * same property names back, then appends AdditionalData. GetFieldDeserializers and Serialize must
 * use identical keys, or a value read under one name is lost or written under another.
 */
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using GarleVik.KiotaModels.Models;
namespace GarleVik.KiotaModels.Models {
    #pragma warning disable CS1591
    /// <summary>
    /// Agent functional configuration DTO
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentFunctionalConfigurationDto : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The AnonymizationLevel property</summary>
        public AgentFunctionalConfigurationDto_anonymizationLevel? AnonymizationLevel { get; set; }
        /// <summary>The enableAgentImageRecognition property</summary>
        public bool? EnableAgentImageRecognition { get; set; }
        /// <summary>The enableAllScreenshotsCollection property</summary>
        public bool? EnableAllScreenshotsCollection { get; set; }
        /// <summary>The enablePageLoadingTimeTracking property</summary>
        public bool? EnablePageLoadingTimeTracking { get; set; }
        /// <summary>The enableRecordModeInExtension property</summary>
        public bool? EnableRecordModeInExtension { get; set; }
        /// <summary>The enableRepresentativesScreenshotsCollection property</summary>
        public bool? EnableRepresentativesScreenshotsCollection { get; set; }
        /// <summary>Agent endpoints configuration DTO</summary>
        public EndpointsConfigurationDto? Endpoints { get; set; }
        /// <summary>The functionSendingDisabled property</summary>
        public bool? FunctionSendingDisabled { get; set; }
        /// <summary>The includeActivityChangeInPassiveTimeCalculations property</summary>
        public bool? IncludeActivityChangeInPassiveTimeCalculations { get; set; }
        /// <summary>Mouse screenshot dimensions DTO</summary>
        public MouseScreenshotDimensionsDto? MouseScreenshotDimensions { get; set; }
        /// <summary>Number of screenshots DTO</summary>
        public NumberOfScreenshotsDto? NumberOfScreenshots { get; set; }
        /// <summary>The processDiscoveryEnabled property</summary>
        public bool? ProcessDiscoveryEnabled { get; set; }
        /// <summary>Sampling configuration DTO</summary>
        public SamplingConfigurationDto? SamplingConfiguration { get; set; }
        /// <summary>The screenshotRepresentativesNumber property</summary>
        public int? ScreenshotRepresentativesNumber { get; set; }
        /// <summary>The screenshotRepresentativesRefreshDays property</summary>
        public int? ScreenshotRepresentativesRefreshDays { get; set; }
        /// <summary>The screenshotsDisabled property</summary>
        public bool? ScreenshotsDisabled { get; set; }
        /// <summary>The screenshotsGreyscaleEnabled property</summary>
        public bool? ScreenshotsGreyscaleEnabled { get; set; }
        /// <summary>The taskLevelEnabled property</summary>
        public bool? TaskLevelEnabled { get; set; }
        /// <summary>The taskMiningEnabled property</summary>
        public bool? TaskMiningEnabled { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="AgentFunctionalConfigurationDto"/> and sets the default values.
        /// </summary>
        public AgentFunctionalConfigurationDto() {
            // AdditionalData starts as an empty dictionary, so Serialize can hand it to
            // WriteAdditionalData and the parse node can add properties this class does not model,
            // without a null check. The public setter can still replace it.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static AgentFunctionalConfigurationDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The parse node is only checked for null and is never read. This type has no subtypes
            // to choose between, so any non-null node yields a plain instance. A null node throws
            // ArgumentNullException.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // Every property except AdditionalData is null here. The values arrive afterwards
            // through the setters from GetFieldDeserializers.
            return new AgentFunctionalConfigurationDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each call builds a fresh dictionary whose lambdas capture this instance, so the map
            // must come from the object being filled. Keys are the camelCase names on the wire. A
            // property absent from the payload leaves its value null rather than false or zero.
            // For example, reading {"taskMiningEnabled": true, "screenshotRepresentativesNumber":
            // 5} runs only two entries, which set TaskMiningEnabled to true and
            // ScreenshotRepresentativesNumber to 5 and leave the other seventeen properties null.
            return new Dictionary<string, Action<IParseNode>> {
                {"anonymizationLevel", n => { AnonymizationLevel = n.GetEnumValue<AgentFunctionalConfigurationDto_anonymizationLevel>(); } },
                {"enableAgentImageRecognition", n => { EnableAgentImageRecognition = n.GetBoolValue(); } },
                {"enableAllScreenshotsCollection", n => { EnableAllScreenshotsCollection = n.GetBoolValue(); } },
                {"enablePageLoadingTimeTracking", n => { EnablePageLoadingTimeTracking = n.GetBoolValue(); } },
                {"enableRecordModeInExtension", n => { EnableRecordModeInExtension = n.GetBoolValue(); } },
                {"enableRepresentativesScreenshotsCollection", n => { EnableRepresentativesScreenshotsCollection = n.GetBoolValue(); } },
                {"endpoints", n => { Endpoints = n.GetObjectValue<EndpointsConfigurationDto>(EndpointsConfigurationDto.CreateFromDiscriminatorValue); } },
                {"functionSendingDisabled", n => { FunctionSendingDisabled = n.GetBoolValue(); } },
                {"includeActivityChangeInPassiveTimeCalculations", n => { IncludeActivityChangeInPassiveTimeCalculations = n.GetBoolValue(); } },
                {"mouseScreenshotDimensions", n => { MouseScreenshotDimensions = n.GetObjectValue<MouseScreenshotDimensionsDto>(MouseScreenshotDimensionsDto.CreateFromDiscriminatorValue); } },
                {"numberOfScreenshots", n => { NumberOfScreenshots = n.GetObjectValue<NumberOfScreenshotsDto>(NumberOfScreenshotsDto.CreateFromDiscriminatorValue); } },
                {"processDiscoveryEnabled", n => { ProcessDiscoveryEnabled = n.GetBoolValue(); } },
                {"samplingConfiguration", n => { SamplingConfiguration = n.GetObjectValue<SamplingConfigurationDto>(SamplingConfigurationDto.CreateFromDiscriminatorValue); } },
                {"screenshotRepresentativesNumber", n => { ScreenshotRepresentativesNumber = n.GetIntValue(); } },
                {"screenshotRepresentativesRefreshDays", n => { ScreenshotRepresentativesRefreshDays = n.GetIntValue(); } },
                {"screenshotsDisabled", n => { ScreenshotsDisabled = n.GetBoolValue(); } },
                {"screenshotsGreyscaleEnabled", n => { ScreenshotsGreyscaleEnabled = n.GetBoolValue(); } },
                {"taskLevelEnabled", n => { TaskLevelEnabled = n.GetBoolValue(); } },
                {"taskMiningEnabled", n => { TaskMiningEnabled = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before anything is written, so a failed call leaves no partial
            // object in the output.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The key "anonymizationLevel" is the same one GetFieldDeserializers reads. Renaming
            // it in only one place breaks round-tripping of this enum.
            writer.WriteEnumValue<AgentFunctionalConfigurationDto_anonymizationLevel>("anonymizationLevel", AnonymizationLevel);
            // Keys are written in the same alphabetical order as the deserializer map. Readers
            // look values up by name, so the order is not required for reading, but keeping it
            // makes the two lists easy to compare.
            writer.WriteBoolValue("enableAgentImageRecognition", EnableAgentImageRecognition);
            writer.WriteBoolValue("enableAllScreenshotsCollection", EnableAllScreenshotsCollection);
            writer.WriteBoolValue("enablePageLoadingTimeTracking", EnablePageLoadingTimeTracking);
            writer.WriteBoolValue("enableRecordModeInExtension", EnableRecordModeInExtension);
            writer.WriteBoolValue("enableRepresentativesScreenshotsCollection", EnableRepresentativesScreenshotsCollection);
            // WriteObjectValue calls the nested model's own Serialize, so the endpoints
            // configuration appears as a nested object under this key. The same applies to the
            // mouse screenshot, screenshot count and sampling objects below.
            writer.WriteObjectValue<EndpointsConfigurationDto>("endpoints", Endpoints);
            writer.WriteBoolValue("functionSendingDisabled", FunctionSendingDisabled);
            writer.WriteBoolValue("includeActivityChangeInPassiveTimeCalculations", IncludeActivityChangeInPassiveTimeCalculations);
            writer.WriteObjectValue<MouseScreenshotDimensionsDto>("mouseScreenshotDimensions", MouseScreenshotDimensions);
            writer.WriteObjectValue<NumberOfScreenshotsDto>("numberOfScreenshots", NumberOfScreenshots);
            writer.WriteBoolValue("processDiscoveryEnabled", ProcessDiscoveryEnabled);
            writer.WriteObjectValue<SamplingConfigurationDto>("samplingConfiguration", SamplingConfiguration);
            // The two counts are written exactly as set, with no range check. A zero or negative
            // count or refresh period goes out unchanged.
            writer.WriteIntValue("screenshotRepresentativesNumber", ScreenshotRepresentativesNumber);
            writer.WriteIntValue("screenshotRepresentativesRefreshDays", ScreenshotRepresentativesRefreshDays);
            writer.WriteBoolValue("screenshotsDisabled", ScreenshotsDisabled);
            writer.WriteBoolValue("screenshotsGreyscaleEnabled", ScreenshotsGreyscaleEnabled);
            writer.WriteBoolValue("taskLevelEnabled", TaskLevelEnabled);
            writer.WriteBoolValue("taskMiningEnabled", TaskMiningEnabled);
            // Extra data goes last, so properties this class does not model are echoed back after
            // the known fields. Anything placed in AdditionalData by hand is written as well.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
