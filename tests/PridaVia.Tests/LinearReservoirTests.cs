/*
 * Checks the linear reservoir plug-in's connection cases and its steady state under constant
 * inflow and rain.
 */
using System.Linq;
using Xunit;

namespace PridaVia.Tests
{
    public class LinearReservoirTests
    {
        private const string ASSEMBLY = "PridaVia.LinearReservoirModelWithRainInput";

        [Fact]
        public void ConnectionCheck()
        {
            ModelElement.AssertConnectionCheck(() => new ModelElement(ASSEMBLY), "Lateral", "TopIn", "RainDataPoint");
        }

        [Fact]
        public void SteadyInflowAndRainSettleAtInflowPlusRainOnTheArea()
        {
            ModelElement csElement = new ModelElement(ASSEMBLY);
            csElement.Property.SetInfo("m_area", 10000.0);
            csElement.Input("TopIn", 0, 2.0);
            csElement.Input("RainDataPoint", 0, 36.0);
            double[] dLast = csElement.SendAll().Prepare().Run(200).Last();
            // 10000 x 36 / 1000 / 3600 = 0.1, so outflow settles at 2.1 and storage at 2.1 / 0.66,
            // about 3.18, with 0.66 the default m_k.
            double dOutflow = 2.0 + 10000.0 * 36.0 / 1000 / 3600;
            Assert.Equal(dOutflow, dLast[0], 9);
            Assert.Equal(dOutflow / 0.66, dLast[1], 9);
        }
    }
}
