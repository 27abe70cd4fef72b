/*
 * Tests the kinematic-wave routing model through ModelElement: one test checks the inflow counts
 * set by the connection check, the other feeds steady inflows and checks the outflow at the start
 * and end of a run.
 */
using System.Linq;
using Xunit;

namespace PridaVia.Tests
{
    public class SimpleRoutingTests
    {
        private const string ASSEMBLY = "PridaVia.SimpleRoutingModelWithKinematicWave";

        [Fact]
        public void ConnectionCheckCountsUpperAndLateralInflows()
        {
            // TopIn appears twice and Lateral once among the connections, which gives the expected
            // counts of 2 and 1.
            ModelElement csOwn = ModelElement.AssertConnectionCheck(() => new ModelElement(ASSEMBLY), "RainDataPoint", "TopIn", "Lateral", "TopIn");
            SimpleRoutingModelWithKinematicWaveInfo csInfo = (SimpleRoutingModelWithKinematicWaveInfo)csOwn.CalInfo;
            Assert.Equal(2, csInfo.mNumUpInflow);
            Assert.Equal(1, csInfo.mNumLateral);
        }

        [Fact]
        public void SteadyInflowReachesTheDownstreamEndAndLateralInflowAddsToIt()
        {
            ModelElement csTop = new ModelElement(ASSEMBLY);
            csTop.Input("TopIn", 0, 1.0, 60, 3.0);
            // Keeps only column 0 of each output row.
            double[] dTop = csTop.SendAll().Prepare().Run(200).Select(d => d[0]).ToArray();
            Assert.Equal(1.0, dTop[0], 6);
            Assert.Equal(3.0, dTop.Last(), 6);

            ModelElement csLateral = new ModelElement(ASSEMBLY);
            csLateral.Input("TopIn", 0, 3.0);
            csLateral.Input("Lateral", 0, 0.0, 60, 0.5);
            // The last output is expected to be the sum of both inflows: 3.0 from TopIn plus 0.5
            // from Lateral gives 3.5.
            Assert.Equal(3.5, csLateral.SendAll().Prepare().Run(200).Last()[0], 6);
        }
    }
}
