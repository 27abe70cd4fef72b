/*
 * Runs the distributed kinematic-wave plug-in over the sample edge network. It checks the
 * discharge, storage and evapotranspiration outputs and the per-edge state left in the calculation
 * info. Network builds an element from the edge, parameter and initial-state files, and any of
 * them can be replaced by an edited copy. Tests then add point or 2 x 2 grid inputs and send data,
 * prepare and run. Rows hold the outlet discharge, a value in m2, the water volume and the
 * evapotranspiration volume; Edges reads the edge array for per-edge checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYSSOP.CoreImpl.HSData;
using Xunit;

namespace PridaVia.Tests
{
    public class DistributedModelTests
    {
        private const string ASSEMBLY = "PridaVia.DistributedModelWithKinematicWave";
        private const string DIR = "002_DistributedModelWithKinematicWav/ModelSample/";
        private const string EDGES = DIR + "EdgeSample.dat";
        private const string INITIAL = DIR + "EdgeIstSample.dat";

        /// <summary>The sample network, or the given files in its place, not yet prepared.</summary>
        private static ModelElement Network(string sEdges = null, string sParameters = null, string sInitial = null)
        {
            ModelElement csElement = new ModelElement(ASSEMBLY);
            csElement.Property.SetInfo("m_s1file", sEdges ?? ModelElement.Sample(EDGES));
            csElement.Property.SetInfo("m_s2file", sParameters ?? ModelElement.Sample(DIR + "EdgePmtSample.dat"));
            csElement.InitialInfo.SetInfo("m_edgeDisFileName", sInitial ?? ModelElement.Sample(INITIAL));
            return csElement;
        }

        /// <summary>
        /// The model got this CalInfo in the ModelElement constructor, so after Prepare or Run its
        /// edgeArray holds the edges' current state.
        /// </summary>
        private static Edge[] Edges(ModelElement csElement) { return ((DistributedModelWithKinematicWaveInfo)csElement.CalInfo).edgeArray; }

        /// <summary>Runs the network under rain on the 2 x 2 grid, one value a cell (north row first), from the first step on.</summary>
        private static ModelElement RunGridRain(int iSteps, params double[] dCells)
        {
            ModelElement csElement = Network();
            // A single point at Start gives each grid cell a constant rain.
            csElement.Grid("RainData2D", 2, 2).AddData(csElement.Start, dCells);
            csElement.SendAll().Prepare().Run(iSteps);
            return csElement;
        }

        /// <summary>
        /// One lower-end discharge per edge, in edgeArray order.
        /// </summary>
        private static double[] LowerEnds(ModelElement csElement) { return Edges(csElement).Select(e => e.DischargeLowerEnd()).ToArray(); }

        [Fact]
        public void GridRainRaisesTheOutletDischargeWhichRecedesAfterIt()
        {
            ModelElement csElement = Network();
            McReceiveCellData csRain = csElement.Grid("RainData2D", 2, 2);
            csRain.AddData(csElement.Start, new double[] { 0, 0, 0, 0 });
            // Rain is 0 at the start, reaches the cell values at one hour, holds them to three
            // hours and is back to 0 at four; 72 steps of 600 seconds cover twelve hours.
            csRain.AddData(csElement.Start + new HySTime(3600), new double[] { 30, 40, 20, 50 });
            csRain.AddData(csElement.Start + new HySTime(10800), new double[] { 30, 40, 20, 50 });
            csRain.AddData(csElement.Start + new HySTime(14400), new double[] { 0, 0, 0, 0 });
            List<double[]> csRows = csElement.SendAll().Prepare().Run(72);

            double[] dOutlet = csRows.Select(r => r[0]).ToArray();
            int iPeak = Array.IndexOf(dOutlet, dOutlet.Max());
            // The peak must fall between steps 6 and 40 and exceed ten times the first outlet
            // value, and the last value must have dropped below half of it.
            Assert.InRange(iPeak, 6, 40);
            Assert.True(dOutlet[iPeak] > 10 * dOutlet[0]);
            Assert.True(dOutlet.Last() < dOutlet[iPeak] / 2);
            Assert.All(csRows, r => Assert.All(r, d => Assert.True(double.IsFinite(d) && d >= 0.0)));
            // At the peak the m2 value is positive and the volume exceeds its first value. The
            // last column, the evapotranspiration volume, stays 0 because there is no evaporation
            // input.
            Assert.True(csRows[iPeak][1] > 0.0 && csRows[iPeak][2] > csRows[0][2] && csRows[iPeak][3] == 0.0);
        }

        [Fact]
        public void RainOnAGridCellReachesOnlyItsEdgesAndPointRainReachesEvery()
        {
            double[] dDry = LowerEnds(RunGridRain(6, 0, 0, 0, 0));
            // edge 3 lies in the north-west cell, edge 1 in the south-west, edge 2 in the south-east
            double[] dWetCell = LowerEnds(RunGridRain(6, 30, 0, 0, 0));
            // Rain on the north-west cell alone leaves indices 0 and 1 exactly as in the dry run
            // and raises index 2, the edge in that cell.
            Assert.Equal(new[] { dDry[0], dDry[1] }, new[] { dWetCell[0], dWetCell[1] });
            Assert.True(dWetCell[2] > dDry[2]);

            ModelElement csPoint = Network();
            csPoint.Input("RainDataPoint", 0, 30.0);
            csPoint.SendAll().Prepare().Run(6);
            double[] dPoint = LowerEnds(csPoint);
            // A point rain has no cell, so it raises all three edges above the dry run.
            Assert.All(new[] { 0, 1, 2 }, i => Assert.True(dPoint[i] > dDry[i]));
        }

        [Fact]
        public void EvapotranspirationLowersTheRunoff()
        {
            double[] dOutlet = new double[2], dEvp = new double[2];
            for (int i = 0; i < 2; i++)
            {
                ModelElement csElement = Network();
                csElement.Input("RainDataPoint", 0, 10.0);
                // Run 0 has no evaporation and run 1 has 2.0, both under a rain of 10 from the
                // first step.
                csElement.Input("EvpDataPoint", 0, 2.0 * i);
                double[] dLast = csElement.SendAll().Prepare().Run(12).Last();
                dOutlet[i] = dLast[0];
                dEvp[i] = dLast[3];
            }
            Assert.True(dOutlet[1] < dOutlet[0]);
            // The evaporation volume is exactly 0 without evaporation input and positive with it.
            Assert.True(dEvp[1] > 0.0 && dEvp[0] == 0.0);
        }

        [Fact]
        public void EvapotranspirationGrowsWithTheAverageDeficitUpToTheTransitionDeficit()
        {
            // a land edge's uniform discharge of 0.003 m3/sec holds about 0.6 of its transition deficit, 0.05 m3/sec more than it
            double[] dEvp = new[] { "0.003", "0.05" }.Select(q =>
            {
                // Each pair replaces one edge's initial line so that edges 1 to 3 start with a
                // uniform discharge q at both ends. Under the same evaporation input, 0.05 must
                // yield more evaporation than 0.003.
                ModelElement csElement = Network(null, null, ModelElement.Edited(INITIAL,
                    "1 0.0 0.02", "1 " + q + " " + q, "2 0.02 0.04", "2 " + q + " " + q, "3 0.0 0.02", "3 " + q + " " + q));
                csElement.Input("EvpDataPoint", 0, 1.0);
                return csElement.SendAll().Prepare().Run(1)[0][3];
            }).ToArray();
            Assert.True(dEvp[0] < dEvp[1]);
        }

        [Fact]
        public async Task StorageOfAnEdgeEndsWithAZeroErrorTolerance()
        {
            // The tolerance parameter changes from 0.000001 to 0. The run goes on its own task, so
            // a run that does not finish fails the test after 30 seconds instead of holding it.
            ModelElement csElement = Network(null, ModelElement.Edited(DIR + "EdgePmtSample.dat", "0.000001", "0"));
            csElement.Input("RainDataPoint", 0, 30.0);
            Task<List<double[]>> csRun = Task.Run(() => csElement.SendAll().Prepare().Run(12));
            // WhenAny returns whichever task completes first, so the run must finish before the
            // delay.
            Assert.Same(csRun, await Task.WhenAny(csRun, Task.Delay(TimeSpan.FromSeconds(30))));
            Assert.All(await csRun, r => Assert.All(r, d => Assert.True(double.IsFinite(d))));
        }

        [Fact]
        public void V3FormatTakesItsOwnDistributionRateAndUpperArea()
        {
            // The pairs rename the format to V.3 and append a distribution rate and an upper area
            // to each edge line. The second edge gets an upper area of 250000, and the last line
            // gets a rate of 0.5.
            string sV3 = ModelElement.Edited(EDGES, "edge connection V.2", "edge connection V.3",
                " 1000.0 0.2 1000000.0\n2 ", " 1000.0 0.2 1000000.0 1.0 0.0\n2 ",
                " 1 4 1 1000.0 0.2 1000000.0\n3", " 1 4 1 1000.0 0.2 1000000.0 1.0 250000.0\n3",
                "0 1 4 1 1000.0 0.2 1000000.0\n4", "0 1 4 1 1000.0 0.2 1000000.0 1.0 0.0\n4",
                " 0 2\n", " 0 2 0.5 3000000.0\n");
            ModelElement csElement = Network(sV3);
            csElement.Input("RainDataPoint", 0, 30.0);
            double[] dLast = csElement.SendAll().Prepare().Run(6).Last();
            Edge[] csEdges = Edges(csElement);
            // With that rate of 0.5, the outlet value equals half the sum of the lower ends at
            // indices 1 and 2, to 12 decimal places.
            Assert.Equal(0.5 * (csEdges[1].DischargeLowerEnd() + csEdges[2].DischargeLowerEnd()), dLast[0], 12);
            Assert.Equal(250000.0, csEdges[1].UpperArea());
        }

        [Fact]
        public void InitialAllStateFormatSetsEveryNode()
        {
            // Eleven node discharges of 0.001 i squared for i from 0 to 10, so the last node holds
            // 0.1; invariant culture keeps a decimal point in the file text.
            double[] dNodes = Enumerable.Range(0, 11).Select(i => 0.001 * i * i).ToArray();
            string sNodes = string.Join(" ", dNodes.Select(d => d.ToString(CultureInfo.InvariantCulture)));
            // the outlet edge has 2 divisions and comes first, before the edges of 10 divisions
            string sParameters = ModelElement.Edited(DIR + "EdgePmtSample.dat", "\n4 0.4 1.6667 0.01 1.0 0.1 0.05 4.0 0.6 0.0001 1.0 0.000001 10",
                "\n4 0.4 1.6667 0.01 1.0 0.1 0.05 4.0 0.6 0.0001 1.0 0.000001 2");
            // The header becomes the all-state format, and each land edge's line gets the full
            // node list. Edge 4's three nodes are written first and its old line is removed.
            string sAllState = ModelElement.Edited(INITIAL, "Initial State Format", "Initial All State Format",
                "1 0.0 0.02", "4 0.0 0.03 0.06\n1 " + sNodes, "2 0.02 0.04", "2 " + sNodes, "3 0.0 0.02", "3 " + sNodes, "\n4 0.06 0.06", "");
            ModelElement csElement = Network(null, sParameters, sAllState);
            csElement.Input("RainDataPoint", 0, 0.0);
            // Only Prepare runs, so the node discharges checked are the ones read from the initial
            // file.
            csElement.SendAll().Prepare();
            Assert.All(Edges(csElement).Take(3), e => Assert.Equal(dNodes, e.mQn));
            // The outlet edge with 2 divisions holds three nodes.
            Assert.Equal(new[] { 0.0, 0.03, 0.06 }, Edges(csElement)[3].mQn);
        }

        [Fact]
        public void ConnectionCheck()
        {
            // TopIn is the foreign pattern here, because this model takes only rain and
            // evaporation inputs.
            ModelElement.AssertConnectionCheck(() => Network(), "TopIn", "RainData2D", "RainDataPoint", "EvpData2D", "EvpDataPoint");
        }

        [Fact]
        public void UnknownFormatOrMissingFileFailsSetPropertyOrInitialize()
        {
            // An unknown format version or a missing parameter file makes SetProperty fail.
            Assert.False(Network(ModelElement.Edited(EDGES, "edge connection V.2", "edge connection V.9")).SetProperty());
            Assert.False(Network(null, ModelElement.Sample(DIR + "NoSuchParameters.dat")).SetProperty());

            // A missing initial-state file passes SetProperty and the check and fails only at
            // initialization. So InitializeModel is called directly, not through Prepare, which
            // would throw.
            ModelElement csNoInitial = Network(null, null, ModelElement.Sample(DIR + "NoSuchInitialState.dat"));
            csNoInitial.Input("RainDataPoint", 0, 10.0);
            Assert.True(csNoInitial.SetProperty() && csNoInitial.Check());
            Assert.False(csNoInitial.Model.InitializeModel(csNoInitial.InitialInfo, csNoInitial.Inputs.ToArray()));
        }
    }
}
