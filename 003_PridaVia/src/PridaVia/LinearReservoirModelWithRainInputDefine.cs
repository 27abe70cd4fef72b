/*
 * Holds the shared identifiers for this reservoir model: the factory library ID, model kinds with
 * their display names, and port pattern IDs. The factory declares these pattern IDs, and the
 * model's connection checks and Calculate compare against them.
 */
using CommonMP.HYSSOP.CoreImpl.HSData;

namespace PridaVia
{
    public class LinearReservoirModelWithRainInputDefine
    {
        /// <summary>
        /// Returned by the factory's CreateFactoryID as this library's ID.
        /// </summary>
        public readonly static HySID HYDROLOGY_MODEL_LIB = new HySID("PridaVia.LinearReservoirModelWithRainInput.Factory");
        public static HySID PROPERTY_SCREEN_FACTORY_LIB_ID = new HySID("PridaVia.LinearReservoirModelWithRainInput.PropertyScreenFactory");

        /// <summary>
        /// This kind appears in some of the model's connection-check messages. The factory builds
        /// nothing for it.
        /// </summary>
        public readonly static HySObjectKind HYDROLOGY_LINEAR_RESERVOIR_KIND = new HySObjectKind("PrileRioLinearReservoirModel");
        public readonly static HySString HYDROLOGY_LINEAR_RESERVOIR_NAME = new HySString("PrileRioLinearReservoirModel");

        /// <summary>
        /// The only kind for which the factory builds a model, buffer, property template or initial
        /// info. It is also the kind listed in GetCalModelInfoList.
        /// </summary>
        public readonly static HySObjectKind HYDROLOGY_CUSTOM_RESERVOIR_KIND = new HySObjectKind("PridaVia.LinearReservoirModelWithRainInput");
        public readonly static HySString HYDROLOGY_CUSTOM_RESERVOIR_NAME = new HySString("PridaVia.LinearReservoirModelWithRainInput");

        public readonly static HySObjectKind HYDROLOGY_SIMPLE_KINEMATIC_WAVE_KIND = new HySObjectKind("PrileRioSimpleRiverKinematicWaveModel");
        public readonly static HySString HYDROLOGY_SIMPLE_KINEMATIC_WAVE_NAME = new HySString("PrileRioSimpleRiverKinematicWaveModel");

        public readonly static HySObjectKind HYDROLOGY_KINEMATIC_WAVE_KIND = new HySObjectKind("PrileRioRiverKinematicWaveModel");
        public readonly static HySString HYDROLOGY_KINEMATIC_WAVE_NAME = new HySString("PrileRioRiverKinematicWaveModel");

        public readonly static HySObjectKind HYDROLOGY_KINEMATIC_EDGE_KIND = new HySObjectKind("PrileRioKinematicWaveEdgeModel");
        public readonly static HySString HYDROLOGY_KINEMATIC_EDGE_NAME = new HySString("PrileRioKinematicWaveEdgeModel");

        public readonly static HySObjectKind HYDROLOGY_SIMPLE_DAM_KIND = new HySObjectKind("PrileRioSimpleDamModel");
        public readonly static HySString HYDROLOGY_SIMPLE_DAM_NAME = new HySString("PrileRioSimpleDamModel");

        public readonly static HySObjectKind HYDROLOGY_DAM_KIND = new HySObjectKind("PrileRioDamModel");
        public readonly static HySString HYDROLOGY_DAM_NAME = new HySString("PrileRioDamModel");

        /* Input/Ouput pattarns of linear kinematicwave river/dam/etc model */
        public readonly static HySID IN_RAINDATA_2D = new HySID("RainData2D");
        public readonly static HySID IN_EVPDATA_2D = new HySID("EvpData2D");
        /// <summary>
        /// Point rainfall input in mm/hour. Calculate treats any input that is not TopIn as this
        /// pattern.
        /// </summary>
        public readonly static HySID IN_RAINDATA_POINT = new HySID("RainDataPoint");
        public readonly static HySID IN_EVPDATA_POINT = new HySID("EvpDataPoint");
        public readonly static HySID OUT_PATTERN_COND = new HySID("DamCondition");


        /// <summary>
        /// Upstream inflow in m3/s. Values from several ports with this pattern are summed.
        /// </summary>
        public readonly static HySID IN_PATTERN_TOP = new HySID("TopIn");
        public readonly static HySID IN_PATTERN_LATERAL = new HySID("Lateral");
        /// <summary>
        /// The only accepted output pattern, carrying outflow first and then storage.
        /// </summary>
        public readonly static HySID OUT_PATTERN_BOTTOM = new HySID("BottomOut");
    }
}
