/*
 * Drives the dam plug-in step by step and checks its outflow and dam condition against the
 * operation number it reports. Dam builds an element with a dam file and an initial level. Run
 * connects an inflow and an optional point rain, adds the send data, then prepares and runs the
 * element. Each row holds outflow, level, volume and operation number, in that order. The start
 * time decides the season, so tests pass July1 where flood-period behaviour is wanted and
 * otherwise take the default start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;
using Xunit;

namespace PridaVia.Tests
{
    public class DamModelTests
    {
        private const string ASSEMBLY = "PridaVia.DamModel";
        /// <summary>
        /// Relative to the repository root: ModelElement.Sample turns it into a full path, and
        /// Edited writes an altered copy of it.
        /// </summary>
        private const string DAM_FILE = "001_DamModel/ModelSample/DamSample.dat";
        private static readonly HySTime July1 = HySCalendar.CreateTime(2026, 7, 1, 0, 0, 0);

        /// <summary>The dam element with a dam file and an initial level, not yet prepared.</summary>
        private static ModelElement Dam(string sDamFile, double dLevel, HySTime csStart = null)
        {
            ModelElement csElement = new ModelElement(ASSEMBLY, csStart);
            csElement.Property.SetInfo("m_pmtfile", sDamFile);
            csElement.InitialInfo.SetInfo("m_wlev", dLevel);
            return csElement;
        }

        /// <summary>Runs the dam; each row is outflow, level, volume and operation number.</summary>
        private static List<double[]> Run(int iSteps, double dLevel, double[] dInflow, double[] dRain = null, HySTime csStart = null, string sDamFile = null)
        {
            // A given sDamFile, such as a copy made by Edited, replaces the sample file.
            ModelElement csElement = Dam(sDamFile ?? ModelElement.Sample(DAM_FILE), dLevel, csStart);
            csElement.Input("TopIn", dInflow);
            if (dRain != null) csElement.Input("RainDataPoint", dRain);
            // SendAll must come before Prepare so the connection check sees the send data; Prepare
            // throws if setting the property, the check or initialization fails.
            return csElement.SendAll().Prepare().Run(iSteps);
        }

        /// <summary>
        /// Column 3 of each row is the operation number, sent as a double and cast back here.
        /// </summary>
        private static int[] Operations(List<double[]> csRows) { return csRows.Select(r => (int)r[3]).ToArray(); }

        /// <summary>A rain that starts after the second step, so that the first steps see none.</summary>
        private static readonly double[] HEAVY_RAIN = { 0, 0, 600, 0, 1200, 30 };

        [Fact]
        public void RunSendsOutflowAndDamConditionThroughAFlood()
        {
            double[] dLevels = { 250, 260, 270, 280, 290, 300 };
            double[] dVolumes = { 5e6, 10e6, 17e6, 26e6, 37e6, 50e6 };
            // Inflow and rain are (seconds from start, value) pairs. Inflow stays at 20 for three
            // hours, reaches 600 at six, holds to ten and falls to 100 at twelve. Rain rises from
            // 0 at one hour to 30 at two, holds to eight and ends at nine. 108 steps of 600
            // seconds cover eighteen hours.
            List<double[]> csRows = Run(108, 280.0, new double[] { 0, 20, 10800, 20, 21600, 600, 36000, 600, 43200, 100 },
                new double[] { 0, 0, 3600, 0, 7200, 30, 28800, 30, 32400, 0 }, July1);

            foreach (double[] dRow in csRows)
            {
                // One outflow value plus the three DamCondition values.
                Assert.Equal(4, dRow.Length);
                // The volume must follow the level by linear interpolation in this table. A level
                // of 285 finds 290 at index 4 and gives 26e6 + 11e6 x 5 / 10 = 31.5e6. A level
                // below 250, or at 300 or above, would index outside the table, so every level
                // must stay in that range.
                int i = Array.FindIndex(dLevels, l => l > dRow[1]);
                double dVolume = dVolumes[i - 1] + (dVolumes[i] - dVolumes[i - 1]) * (dRow[1] - dLevels[i - 1]) / (dLevels[i] - dLevels[i - 1]);
                Assert.Equal(dVolume, dRow[2], 1e-3);
                Assert.InRange(dRow[0], 2.0, 500.0);
            }
            // Distinct keeps the order in which the numbers first appear, so this pins the
            // sequence of operations through the flood, not just their set.
            Assert.Equal(new[] { 2, 10, 11, 12, 13, 15, 1 }, Operations(csRows).Distinct().ToArray());
        }

        [Fact]
        public void NormalOperationTargetsTheLimitedLevelOnlyInsideAFloodPeriod()
        {
            // At level 285 with inflow 20, the default start gives operation 2 with outflow below
            // inflow. The July1 start gives operation 1 with outflow above inflow, which lowers
            // the reservoir.
            List<double[]> csJune = Run(1, 285.0, new double[] { 0, 20 });
            Assert.Equal(2, (int)csJune[0][3]);
            Assert.True(csJune[0][0] < 20.0);

            List<double[]> csJuly = Run(1, 285.0, new double[] { 0, 20 }, null, July1);
            Assert.Equal(1, (int)csJuly[0][3]);
            Assert.True(csJuly[0][0] > 20.0);
        }

        [Fact]
        public void AlertOnHeavyRainOrHalfTheFloodFlow()
        {
            Assert.Equal(new[] { 2, 2, 10 }, Operations(Run(3, 276.0, new double[] { 0, 20 }, HEAVY_RAIN)));
            // An inflow of 250 alone, with no rain, starts the alert on the first step.
            Assert.Equal(new[] { 10 }, Operations(Run(1, 276.0, new double[] { 0, 250 })));
        }

        [Fact]
        public void RainFromTheFirstStepCountsAsPastRainOnce()
        {
            // the alert rain is 20 mm over the past 3 hours: 6 mm/hour makes 18 mm, 7 mm/hour 21 mm
            Assert.Equal(new[] { 2, 2 }, Operations(Run(2, 276.0, new double[] { 0, 20 }, new double[] { 0, 6 })));
            // Operation 10 on both steps shows that a constant 7 from the first step already fills
            // the past window instead of building up over three hours.
            Assert.Equal(new[] { 10, 10 }, Operations(Run(2, 276.0, new double[] { 0, 20 }, new double[] { 0, 7 })));
        }

        [Fact]
        public void PeakCutAndIrregularReleaseAboveItsLevel()
        {
            List<double[]> csPeakCut = Run(1, 285.0, new double[] { 0, 400 });
            // At level 285 an inflow of 400 is cut to 300 under operation 13; at 298.5 an inflow
            // of 800 passes through whole under operation 14.
            Assert.Equal(new[] { 300.0, 13 }, new[] { csPeakCut[0][0], csPeakCut[0][3] });

            List<double[]> csIrregular = Run(1, 298.5, new double[] { 0, 800 });
            Assert.Equal(new[] { 800.0, 14 }, new[] { csIrregular[0][0], csIrregular[0][3] });
        }

        [Fact]
        public void PreReleasePreparesForItsTimeThenReleases()
        {
            int[] iOperations = Operations(Run(12, 285.0, new double[] { 0, 20 }, HEAVY_RAIN));
            // The first operation 11 must not be at step 0, and six steps of it, one hour at 600
            // seconds each, must give way to 12.
            int iFirst = Array.IndexOf(iOperations, 11);
            Assert.True(iFirst > 0);
            Assert.Equal(new[] { 11, 11, 11, 11, 11, 11, 12 }, iOperations.Skip(iFirst).Take(7));
        }

        [Fact]
        public void ReleaseStopsAtTheLowestLevelAndKeepsItsChangeRateAndBounds()
        {
            // At level 254 the release stops at the outflow floor of 2.0 with operation 0.
            double[] dLowest = Run(1, 254.0, new double[] { 0, 20 })[0];
            Assert.Equal(new[] { 2.0, 0 }, new[] { dLowest[0], dLowest[3] });
            // The change rate limits the release: 50 per 3600 seconds over a 600-second step adds
            // 8.333 to the inflow of 20, giving 28.333.
            Assert.Equal(20.0 + 50.0 / 3600.0 * 600.0, Run(1, 295.0, new double[] { 0, 20 })[0][0], 9);
            Assert.Equal(2.0, Run(1, 280.0, new double[] { 0, 20 })[0][0]);
            // With these passages of the dam file replaced, the same case reaches 500 in one step,
            // the upper bound also used by the flood test's range.
            string sNoRateLimit = ModelElement.Edited(DAM_FILE, "50.0 100.0\n100.0 300.0\n150.0 500.0\n", "0 0\n", "\n259200\n", "\n600\n");
            Assert.Equal(500.0, Run(1, 295.0, new double[] { 0, 20 }, null, null, sNoRateLimit)[0][0]);
        }

        [Fact]
        public void ConnectionCheck()
        {
            // Lateral is the foreign pattern, and a fresh dam element is built for each of the
            // four connection cases.
            ModelElement.AssertConnectionCheck(() => Dam(ModelElement.Sample(DAM_FILE), 280.0), "Lateral", "TopIn", "RainDataPoint");
        }

        [Fact]
        public void MissingOrMalformedDamFileFailsSetProperty()
        {
            // A missing dam file, or a line cut to three values, makes SetProperty return false
            // rather than throw.
            Assert.False(Dam(ModelElement.Sample("001_DamModel/ModelSample/NoSuchDam.dat"), 280.0).SetProperty());
            string sShortLine = ModelElement.Edited(DAM_FILE, "300.0 298.0 290.0 260.0 255.0 500.0 2.0", "300.0 298.0 290.0");
            Assert.False(Dam(sShortLine, 280.0).SetProperty());
        }
    }
}
