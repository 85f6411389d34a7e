/*
 * Holds the parameter set for one aspirate step as public fields. Most fields map to PascalCase
 * JSON names through Newtonsoft attributes, so a serialized recipe loads straight into this
 * object. Fields marked JsonIgnore are never written or read by the serializer and keep their
 * defaults until other code sets them at run time. Values are stored as given: nothing here checks
 * ranges, compares counts with list or array lengths, or requires a flag's related values to be
 * present.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DriverLib.Engine
{
    public class AspirateMParamSH
    {
        [JsonProperty("PossibleChannelIdxs")]
        public List<int> possibleChannelIdxs = new List<int>();
        [JsonProperty("ChannelId")]
        public int channelId;
        [JsonProperty("ChannelCount")]
        public int channelCount;
        [JsonProperty("YChannelGapVal")]
        public float yChannelGapVal;
        [JsonProperty("IsSurvey")]
        public bool isSurvey = false;
        [JsonProperty("SurveySpeed")]
        public float surveySpeed;
        [JsonProperty("SurveyCoefficient")]
        public int surveyCoefficient;
        [JsonProperty("SurveyRetryCount")]
        public int surveyRetryCount;
        [JsonProperty("SurveyInitzVal")]
        public float surveyInitzVal;
        [JsonProperty("SurveyMaxzVal")]
        public float surveyMaxzVal;
        [JsonProperty("BeforeAirDelay")]
        public int beforeAirDelay;
        [JsonProperty("AspirateSpeed")]
        public float aspirateSpeed;
        [JsonProperty("AspirateAcceleration")]
        public float aspirateAcceleration;
        [JsonProperty("AspirateDeceleration")]
        public float aspirateDeceleration;
        [JsonProperty("AspirateEnterSpeed")]
        public float aspirateEnterSpeed;
        [JsonProperty("AspirateOutSpeed")]
        public float aspirateOutSpeed;
        [JsonProperty("IsMix")]
        public bool isMix = false;
        [JsonProperty("IsMixFollowup")]
        public bool isMixFollowup = false;
        [JsonProperty("MixCount")]
        public int mixCount;
        [JsonProperty("MixAspiratePositionValue")]
        public int mixAspiratePositionValue;
        [JsonProperty("MixDispensePositionValue")]
        public int mixDispensePositionValue;
        [JsonProperty("MixAspirateDistance")]
        public float mixAspirateDistance;
        [JsonProperty("MixDispenseDistance")]
        public float mixDispenseDistance;
        [JsonProperty("IsCheckAspirate")]
        public bool isCheckAspirate = false;
        [JsonProperty("IsCheckAspirateEmpty")]
        public bool isCheckAspirateEmpty = false;
        [JsonProperty("IsCheckAspirateBlock")]
        public bool isCheckAspirateBlock = false;
        [JsonProperty("IsCheckAspirateFoam")]
        public bool isCheckAspirateFoam = false;
        /// <summary>
        /// Typed as object, so Newtonsoft stores whatever token it reads here, such as a JArray for
        /// a JSON array or a boxed long for an integer. Readers must check the runtime type before
        /// casting.
        /// </summary>
        [JsonProperty("AspirateEmptyThreshhold")]
        public object aspirateEmptyThreshhold;
        [JsonProperty("AspirateBlockThreshhold")]
        public object aspirateBlockThreshhold;
        [JsonProperty("AspirateFoamThreshhold")]
        public object aspirateFoamThreshhold;
        [JsonProperty("IsKnockWall")]
        public bool isKnockWall = false;
        [JsonProperty("KnockSpeed")]
        public int knockSpeed;
        [JsonProperty("KnockDirection")]
        public int knockDirection;
        [JsonProperty("WellDiameter")]
        public float wellDiameter;
        [JsonProperty("XAxisKnockOffsetVal")]
        public float xAxisKnockOffsetVal;
        [JsonProperty("YAxisKnockOffsetVal")]
        public float yAxisKnockOffsetVal;
        [JsonProperty("FollowupType")]
        public int followupType;
        [JsonProperty("FollowupDistance")]
        public float followupDistance;
        [JsonProperty("SurveyFailHandleType")]
        public int surveyFailHandleType;
        /// <summary>
        /// These two public fields carry no JsonProperty, so Newtonsoft still serializes them, but
        /// under their own lower-case names rather than a PascalCase key.
        /// </summary>
        public bool isMultiPointAspirate;
        public int multiPointAspirateCount;

        /// <summary>
        /// The axis positions and well geometry below are excluded from JSON. They stay at zero, or
        /// null for zAxisVal, until assigned at run time.
        /// </summary>
        [JsonIgnore]
        public float xAxisVal;
        [JsonIgnore]
        public float yAxisVal;
        [JsonIgnore]
        public float[] zAxisVal;
        [JsonIgnore]
        public float wellzAxisVal;
        [JsonIgnore]
        public float mixzAxisVal;
        [JsonIgnore]
        public float wellBottomzAxisVal;
        [JsonIgnore]
        public float tipVolume;
        [JsonIgnore]
        public float IncLiquidBeforepAxisVal;
        [JsonIgnore]
        public float IncLiquidAfterpAxisVal;
        [JsonIgnore]
        public float knockWellxOryAxisVal;
        [JsonIgnore]
        public float sectionalArea;
    }
}
