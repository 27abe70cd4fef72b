/*
 * Loads each of the four plug-in assemblies through ModelElement and checks what its factory
 * reports before any run. It checks the model kind and name, version, summary and creator, step
 * time, property values, receive and send patterns, and initial info. AssertModel holds the checks
 * every model shares, and each test adds the values of its own model. The expected strings follow
 * the formats of ModelElement.Describe and Values.
 */
using System.Collections.Generic;
using Xunit;

namespace PridaVia.Tests
{
    /// <summary>Each plug-in, loaded through its creator, lists its model with the property and initial info it makes.</summary>
    public class CatalogueTests
    {
        /// <summary>
        /// Kind and name must both equal the assembly name passed as sKind, and the step time must
        /// equal dStep exactly, since no tolerance is given.
        /// </summary>
        private static void AssertModel(ModelElement csElement, string sKind, string sVersion, string sSummary, string sCreator, double dStep)
        {
            Assert.Equal(sKind, csElement.Info.GetModelKind().ToString());
            Assert.Equal(sKind, csElement.Info.GetModelName().ToString());
            // The version, summary and creator are compared as one array, so a failure shows all
            // three side by side; every expected version carries a trailing space.
            Assert.Equal(new[] { sVersion, sSummary, sCreator },
                new[] { csElement.Info.GetVersionInf(), csElement.Info.GetSummaryInf(), csElement.Info.GetCreatorInf() });
            // Model is the object the factory created for the info's kind, so null here means no
            // calculation model was built.
            Assert.NotNull(csElement.Model);
            Assert.Equal(dStep, csElement.Property.GetStepTime());
        }

        [Fact]
        public void DamModel()
        {
            ModelElement csElement = new ModelElement("PridaVia.DamModel");
            AssertModel(csElement, "PridaVia.DamModel", "Ver1.0 ", "ダムモデル", "Example Hydrology Lab", 600.0);
            // Values reads every key as a string, so numeric defaults are compared in their text
            // form; the dam property holds only its parameter file path.
            Assert.Equal(new Dictionary<string, string> { ["m_pmtfile"] = "./ModelSample/DamSample.dat" }, ModelElement.Values(csElement.Property));
            // Receive patterns get their interpolation type appended, and the array order is the
            // order in which the property declares them.
            Assert.Equal(new[] {
                "TopIn SINGLE_CELL_SERIAL QUANTITY_OF_WATER_FLOW[m3/sec] LINEAR",
                "RainDataPoint SINGLE_CELL_SERIAL SCALOR_RAIN_FALL[mm/hour] LINEAR" },
                ModelElement.Describe(csElement.Property.GetReceivePatterns(), true));
            // DamCondition carries three data kinds, so its send data adds three values to each
            // row that Run collects.
            Assert.Equal(new[] {
                "BottomOut SINGLE_CELL_SERIAL QUANTITY_OF_WATER_FLOW[m3/sec]",
                "DamCondition SINGLE_CELL_SERIAL WATER_LEVEL[m] WATER_VOLUME[m3] ANY_VALUE[]" },
                ModelElement.Describe(csElement.Property.GetSendPatterns(), false));
            Assert.Equal(new Dictionary<string, string> { ["m_wlev"] = "280" }, ModelElement.Values(csElement.InitialInfo));
        }

        [Fact]
        public void DistributedModelWithKinematicWave()
        {
            ModelElement csElement = new ModelElement("PridaVia.DistributedModelWithKinematicWave");
            AssertModel(csElement, "PridaVia.DistributedModelWithKinematicWave", "Ver1.0 ",
                "キネマティックウェーブモデルを適用した分布型斜面流出モデル", "架空機関 流出解析グループ", 600.0);
            // Six keys, two file paths and four grid numbers, all compared as strings.
            Assert.Equal(new Dictionary<string, string> {
                ["m_s1file"] = "./ModelSample/EdgeSample.dat", ["m_s2file"] = "./ModelSample/EdgePmtSample.dat",
                ["m_xorig"] = "-2970.91", ["m_yorig"] = "-3007.172", ["m_dx"] = "2500", ["m_dy"] = "2500" },
                ModelElement.Values(csElement.Property));
            // All four receive patterns use SearchNearestValue rather than LINEAR, and two of them
            // are 2D cell grids.
            Assert.Equal(new[] {
                "RainData2D D2_CELL_SERIAL SCALOR_RAIN_FALL[mm/hour] SearchNearestValue",
                "RainDataPoint SINGLE_CELL_SERIAL SCALOR_RAIN_FALL[mm/hour] SearchNearestValue",
                "EvpData2D D2_CELL_SERIAL SCALOR_RAIN_FALL[mm/hour] SearchNearestValue",
                "EvpDataPoint SINGLE_CELL_SERIAL SCALOR_RAIN_FALL[mm/hour] SearchNearestValue" },
                ModelElement.Describe(csElement.Property.GetReceivePatterns(), true));
            // The single send pattern has four data kinds, which become the four values of each
            // row in DistributedModelTests.
            Assert.Equal(new[] { "BottomOut SINGLE_CELL_SERIAL QUANTITY_OF_WATER_FLOW[m3/sec] ANY_VALUE[m2] WATER_VOLUME[m3] ANY_VALUE[m3]" },
                ModelElement.Describe(csElement.Property.GetSendPatterns(), false));
            Assert.Equal(new Dictionary<string, string> { ["m_edgeDisFileName"] = "./ModelSample/EdgeIstSample.dat" },
                ModelElement.Values(csElement.InitialInfo));
        }

        [Fact]
        public void LinearReservoirModelWithRainInput()
        {
            ModelElement csElement = new ModelElement("PridaVia.LinearReservoirModelWithRainInput");
            // This model's step time is 10, against 600 for the dam and distributed models.
            AssertModel(csElement, "PridaVia.LinearReservoirModelWithRainInput", "Ver1.0 ", "機能を追加した線形貯水池モデル", "Example Lab", 10.0);
            Assert.Equal(new Dictionary<string, string> { ["m_k"] = "0.66", ["m_area"] = "100" }, ModelElement.Values(csElement.Property));
            Assert.Equal(new[] {
                "TopIn SINGLE_CELL_SERIAL QUANTITY_OF_WATER_FLOW[m3/sec] LINEAR",
                "RainDataPoint SINGLE_CELL_SERIAL SCALOR_RAIN_FALL[mm/hour] LINEAR" },
                ModelElement.Describe(csElement.Property.GetReceivePatterns(), true));
            Assert.Equal(new[] { "BottomOut SINGLE_CELL_SERIAL QUANTITY_OF_WATER_FLOW[m3/sec] WATER_VOLUME[m3]" },
                ModelElement.Describe(csElement.Property.GetSendPatterns(), false));
            Assert.Equal(new Dictionary<string, string> { ["m_storage"] = "10" }, ModelElement.Values(csElement.InitialInfo));
        }

        [Fact]
        public void SimpleRoutingModelWithKinematicWave()
        {
            ModelElement csElement = new ModelElement("PridaVia.SimpleRoutingModelWithKinematicWave");
            AssertModel(csElement, "PridaVia.SimpleRoutingModelWithKinematicWave", "Ver1.0 ", "キネマティックウェーブ法による簡易河道流流出モデル", "Sample Creator", 60.0);
            Assert.Equal(new Dictionary<string, string> {
                ["mL"] = "800", ["mB"] = "1", ["mG"] = "0.00418", ["mMan"] = "0.03", ["mDiv"] = "20",
                ["mTheta"] = "0.65", ["mK"] = "0.0171937", ["mZ"] = "1" },
                ModelElement.Values(csElement.Property));
            Assert.Equal(new[] { "TopIn SINGLE_CELL_SERIAL QUANTITY_OF_WATER_FLOW[m3/sec] BEFORE_NEIGHBORHOOD" },
                ModelElement.Describe(csElement.Property.GetReceivePatterns(), true));
            Assert.Equal(new[] { "BottomOut SINGLE_CELL_SERIAL QUANTITY_OF_WATER_FLOW[m3/sec]" },
                ModelElement.Describe(csElement.Property.GetSendPatterns(), false));
            // This model declares no initial info keys, so Values yields an empty dictionary.
            Assert.Empty(ModelElement.Values(csElement.InitialInfo));
        }
    }
}
