#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace GarleVik.KiotaModels.Models {
    /// <summary>
    /// Settings for the agent's CPU guard. Every field is nullable, so an absent key stays null and
    /// is not read as zero or false.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentPerformanceGuardConfigurationResponse : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Calculation period. Agent must calculate the average CPU usage during this period.</summary>
        public long? CalculationPeriodSec { get; set; }
        /// <summary>CPU usage [%] when the agent must stop its operation.</summary>
        public long? CpuThreshold { get; set; }
        /// <summary>CPU usage [%] when the agent must send an alert, but continue to operate.</summary>
        public long? CpuThresholdAlert { get; set; }
        /// <summary>Whether agent should enable its internal performance guard that monitors CPU usage.</summary>
        public bool? EnablePerfguard { get; set; }
        /// <summary>Whether Agent should reduce its CPU usage while processing files. Used when Shepherd run the file search Activity.</summary>
        public bool? LowCpuFileSearchEnabled { get; set; }
        /// <summary>Whether Agent should skip creation of thumbnails and performing OCR for file search. Used when Shepherd run the file search Activity.</summary>
        public bool? SimplifiedFileSearchEnabled { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Models.AgentPerformanceGuardConfigurationResponse"/> and sets the default values.
        /// </summary>
        public AgentPerformanceGuardConfigurationResponse()
        {
            // An empty dictionary collects any keys the server adds later, and those keys are
            // written back out unchanged when the object is serialized.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::GarleVik.KiotaModels.Models.AgentPerformanceGuardConfigurationResponse"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::GarleVik.KiotaModels.Models.AgentPerformanceGuardConfigurationResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::GarleVik.KiotaModels.Models.AgentPerformanceGuardConfigurationResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The thresholds are read as 64-bit integers. Per the property comments, CpuThreshold
            // is the percentage at which the agent stops and CpuThresholdAlert is the percentage
            // at which it only alerts, so the alert value is presumably the lower of the two. For
            // example, an alert at 70 and a stop at 90.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"calculationPeriodSec", n => { CalculationPeriodSec = n.GetLongValue(); } },
                {"cpuThreshold", n => { CpuThreshold = n.GetLongValue(); } },
                {"cpuThresholdAlert", n => { CpuThresholdAlert = n.GetLongValue(); } },
                {"enablePerfguard", n => { EnablePerfguard = n.GetBoolValue(); } },
                {"lowCpuFileSearchEnabled", n => { LowCpuFileSearchEnabled = n.GetBoolValue(); } },
                {"simplifiedFileSearchEnabled", n => { SimplifiedFileSearchEnabled = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Null values are passed to the writer as they are. Whether a null is written or
            // skipped is decided by the writer, not by this model.
            writer.WriteLongValue("calculationPeriodSec", CalculationPeriodSec);
            writer.WriteLongValue("cpuThreshold", CpuThreshold);
            writer.WriteLongValue("cpuThresholdAlert", CpuThresholdAlert);
            writer.WriteBoolValue("enablePerfguard", EnablePerfguard);
            writer.WriteBoolValue("lowCpuFileSearchEnabled", LowCpuFileSearchEnabled);
            writer.WriteBoolValue("simplifiedFileSearchEnabled", SimplifiedFileSearchEnabled);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
