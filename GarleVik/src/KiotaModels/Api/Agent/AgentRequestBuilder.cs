#pragma warning disable CS0618
using GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot;
using GarleVik.KiotaModels.Api.Agent.AgentNotification;
using GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords;
using GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig;
using GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition;
using GarleVik.KiotaModels.Api.Agent.BusinessAttributes;
using GarleVik.KiotaModels.Api.Agent.ConfigurationFunctional;
using GarleVik.KiotaModels.Api.Agent.DynamicXpathConfiguration;
using GarleVik.KiotaModels.Api.Agent.ExtensionDefinitions;
using GarleVik.KiotaModels.Api.Agent.ImagePatternDefinitions;
using GarleVik.KiotaModels.Api.Agent.Installers;
using GarleVik.KiotaModels.Api.Agent.Logs;
using GarleVik.KiotaModels.Api.Agent.Message;
using GarleVik.KiotaModels.Api.Agent.OrganizationMembers;
using GarleVik.KiotaModels.Api.Agent.Parameters;
using GarleVik.KiotaModels.Api.Agent.PerformanceGuard;
using GarleVik.KiotaModels.Api.Agent.PromtailSettings;
using GarleVik.KiotaModels.Api.Agent.Servertime;
using GarleVik.KiotaModels.Api.Agent.Status;
using GarleVik.KiotaModels.Api.Agent.TaskLevel;
using GarleVik.KiotaModels.Api.Agent.TaskLevelRecord;
using GarleVik.KiotaModels.Api.Agent.TaskLevelRecordedActivity;
using GarleVik.KiotaModels.Api.Agent.TaskMining;
using GarleVik.KiotaModels.Api.Agent.TaskMiningRecord;
using GarleVik.KiotaModels.Api.Agent.TaskMiningRecordedActivity;
using GarleVik.KiotaModels.Api.Agent.ViewMappingRules;
using System.Collections.Generic;
using System.IO;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace GarleVik.KiotaModels.Api.Agent {
    /// <summary>
    /// Builds and executes requests for operations under /api/agent
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AgentRequestBuilder : BaseRequestBuilder {
        /// <summary>The agent-ai-snapshot property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.AgentAiSnapshotRequestBuilder AgentAiSnapshot { get =>new global::GarleVik.KiotaModels.Api.Agent.AgentAiSnapshot.AgentAiSnapshotRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The agent-notification property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.AgentNotification.AgentNotificationRequestBuilder AgentNotification { get =>new global::GarleVik.KiotaModels.Api.Agent.AgentNotification.AgentNotificationRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The anonymization-banned-words property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder AnonymizationBannedWords { get =>new global::GarleVik.KiotaModels.Api.Agent.AnonymizationBannedWords.AnonymizationBannedWordsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The anonymization-rule-config property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder AnonymizationRuleConfig { get =>new global::GarleVik.KiotaModels.Api.Agent.AnonymizationRuleConfig.AnonymizationRuleConfigRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The applications-definition property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder ApplicationsDefinition { get =>new global::GarleVik.KiotaModels.Api.Agent.ApplicationsDefinition.ApplicationsDefinitionRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The business-attributes property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.BusinessAttributes.BusinessAttributesRequestBuilder BusinessAttributes { get =>new global::GarleVik.KiotaModels.Api.Agent.BusinessAttributes.BusinessAttributesRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The configuration-functional property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.ConfigurationFunctional.ConfigurationFunctionalRequestBuilder ConfigurationFunctional { get =>new global::GarleVik.KiotaModels.Api.Agent.ConfigurationFunctional.ConfigurationFunctionalRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The dynamic-xpath-configuration property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.DynamicXpathConfiguration.DynamicXpathConfigurationRequestBuilder DynamicXpathConfiguration { get =>new global::GarleVik.KiotaModels.Api.Agent.DynamicXpathConfiguration.DynamicXpathConfigurationRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The extension-definitions property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.ExtensionDefinitions.ExtensionDefinitionsRequestBuilder ExtensionDefinitions { get =>new global::GarleVik.KiotaModels.Api.Agent.ExtensionDefinitions.ExtensionDefinitionsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The image-pattern-definitions property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.ImagePatternDefinitions.ImagePatternDefinitionsRequestBuilder ImagePatternDefinitions { get =>new global::GarleVik.KiotaModels.Api.Agent.ImagePatternDefinitions.ImagePatternDefinitionsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The installers property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.Installers.InstallersRequestBuilder Installers { get =>new global::GarleVik.KiotaModels.Api.Agent.Installers.InstallersRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The logs property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.Logs.LogsRequestBuilder Logs { get =>new global::GarleVik.KiotaModels.Api.Agent.Logs.LogsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The message property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.Message.MessageRequestBuilder Message { get =>new global::GarleVik.KiotaModels.Api.Agent.Message.MessageRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The organization-members property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.OrganizationMembers.OrganizationMembersRequestBuilder OrganizationMembers { get =>new global::GarleVik.KiotaModels.Api.Agent.OrganizationMembers.OrganizationMembersRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The parameters property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.Parameters.ParametersRequestBuilder Parameters { get =>new global::GarleVik.KiotaModels.Api.Agent.Parameters.ParametersRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The performance-guard property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.PerformanceGuard.PerformanceGuardRequestBuilder PerformanceGuard { get =>new global::GarleVik.KiotaModels.Api.Agent.PerformanceGuard.PerformanceGuardRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The promtail-settings property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.PromtailSettings.PromtailSettingsRequestBuilder PromtailSettings { get =>new global::GarleVik.KiotaModels.Api.Agent.PromtailSettings.PromtailSettingsRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The servertime property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.Servertime.ServertimeRequestBuilder Servertime { get =>new global::GarleVik.KiotaModels.Api.Agent.Servertime.ServertimeRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The status property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.Status.StatusRequestBuilder Status { get =>new global::GarleVik.KiotaModels.Api.Agent.Status.StatusRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The task-level property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.TaskLevel.TaskLevelRequestBuilder TaskLevel { get =>new global::GarleVik.KiotaModels.Api.Agent.TaskLevel.TaskLevelRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The task-level-record property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.TaskLevelRecord.TaskLevelRecordRequestBuilder TaskLevelRecord { get =>new global::GarleVik.KiotaModels.Api.Agent.TaskLevelRecord.TaskLevelRecordRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The task-level-recorded-activity property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.TaskLevelRecordedActivity.TaskLevelRecordedActivityRequestBuilder TaskLevelRecordedActivity { get =>new global::GarleVik.KiotaModels.Api.Agent.TaskLevelRecordedActivity.TaskLevelRecordedActivityRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The task-mining property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.TaskMining.TaskMiningRequestBuilder TaskMining { get =>new global::GarleVik.KiotaModels.Api.Agent.TaskMining.TaskMiningRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The task-mining-record property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.TaskMiningRecord.TaskMiningRecordRequestBuilder TaskMiningRecord { get =>new global::GarleVik.KiotaModels.Api.Agent.TaskMiningRecord.TaskMiningRecordRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The task-mining-recorded-activity property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.TaskMiningRecordedActivity.TaskMiningRecordedActivityRequestBuilder TaskMiningRecordedActivity { get =>new global::GarleVik.KiotaModels.Api.Agent.TaskMiningRecordedActivity.TaskMiningRecordedActivityRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>The view-mapping-rules property</summary>
        public global::GarleVik.KiotaModels.Api.Agent.ViewMappingRules.ViewMappingRulesRequestBuilder ViewMappingRules { get =>new global::GarleVik.KiotaModels.Api.Agent.ViewMappingRules.ViewMappingRulesRequestBuilder(PathParameters, RequestAdapter);
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="pathParameters">Path parameters for the request</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AgentRequestBuilder(Dictionary<string, object> pathParameters, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent", pathParameters) {
        }
        /// <summary>
        /// Instantiates a new <see cref="global::GarleVik.KiotaModels.Api.Agent.AgentRequestBuilder"/> and sets the default values.
        /// </summary>
        /// <param name="rawUrl">The raw URL to use for the request builder.</param>
        /// <param name="requestAdapter">The request adapter to use to execute the requests.</param>
        public AgentRequestBuilder(string rawUrl, IRequestAdapter requestAdapter) : base(requestAdapter, "{+baseurl}/api/agent", rawUrl) {
        }
    }
}
#pragma warning restore CS0618
