using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using CommonMP.HYMCO._SYSTEM_;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.CoreImpl.HSTools;

namespace PridaVia.Tests
{
    /// <summary>One model element of a plug-in, loaded and driven through the stand-in's host part as CommonMP does.</summary>
    internal class ModelElement
    {
        public static readonly HySTime June1 = HySCalendar.CreateTime(2026, 6, 1, 0, 0, 0);

        public readonly HySTime Start;

        public readonly McModelFactory Factory;
        public readonly McModelInfo Info;
        public readonly McForecastModelBase Model;
        public readonly McCalInfo CalInfo;
        public readonly McCellModelPropertyInfo Property;
        public readonly McPropertyInfoRoot InitialInfo;
        public readonly List<McReceiveCellDataIF> Inputs = new List<McReceiveCellDataIF>();
        public readonly List<McSendCellData> Outputs = new List<McSendCellData>();
        public McStructErrorInfo Errors = new McStructErrorInfo();

        public ModelElement(string sAssembly, HySTime csStart = null)
        {
            Start = csStart ?? June1;
            // The plug-in DLL must sit in the test build output under its assembly name.
            Factory = McModelLibraryLoader.LoadFactory(Path.Combine(AppContext.BaseDirectory, sAssembly + ".dll"));
            // Only the first model in the factory's list is used.
            Info = (McModelInfo)Factory.GetCalModelInfoList().First.Value;
            HySID csLibraryID = (HySID)Factory.GetFactoryID();
            Model = (McForecastModelBase)Factory.CreateCalModel(Info.GetModelKind());
            CalInfo = Factory.CreateCalInfo(Info.GetModelKind());
            // The calculation info is given to the model before any property or connection call,
            // as the later steps expect.
            Model.SetCalInfo(CalInfo);
            Model.SetID(new HySID("element"));
            Model.SetSimulationTime(Start);
            Property = (McCellModelPropertyInfo)Factory.CreateModelProperty(csLibraryID, Info.GetModelKind());
            InitialInfo = Factory.CreateModelInitialInfo(csLibraryID, Info.GetModelKind());
        }

        /// <summary>A single-cell input series of (seconds from start, value) points, read as the property declares.</summary>
        public McReceiveCellData Input(string sPatternID, params double[] dPoints)
        {
            // A single input is a 1 x 1 grid. Points come as pairs, so an odd count throws on the
            // last index.
            McReceiveCellData csInput = Grid(sPatternID, 1, 1);
            for (int i = 0; i < dPoints.Length; i += 2)
            {
                csInput.AddData(Start + new HySTime(dPoints[i]), new[] { dPoints[i + 1] });
            }
            return csInput;
        }

        /// <summary>An input series of a width x height grid, with no points yet.</summary>
        public McReceiveCellData Grid(string sPatternID, long lWidth, long lHeight)
        {
            // All inputs share the "upper" ID. They differ only by pattern.
            McReceiveCellData csInput = new McReceiveCellData(Property, new HySID(sPatternID), new HySID("upper"), Start, lWidth, lHeight);
            Inputs.Add(csInput);
            return csInput;
        }

        /// <summary>One send data for each send pattern that the property declares.</summary>
        public ModelElement SendAll()
        {
            // Calling SendAll twice would duplicate the outputs and lengthen every Run row.
            Outputs.AddRange(Property.GetSendPatterns().Select(p => new McSendCellData(p, new HySID("lower"))));
            return this;
        }

        public bool SetProperty() { return Model.SetProperty(Property); }
        public bool Check() { return Model.CheckConnection(ref Errors, Inputs.ToArray(), Outputs.ToArray()); }

        /// <summary>SetProperty, then the connection checks with an input of each pattern, and the send data or none.</summary>
        public bool Connect(bool bSend, params string[] sPatternIDs)
        {
            // The result of SetProperty is ignored here. A failure shows up through Check.
            SetProperty();
            foreach (string sPatternID in sPatternIDs) Input(sPatternID, 0, 1.0);
            if (bSend) SendAll();
            return Check();
        }

        /// <summary>The model's own patterns pass; no input, or a foreign pattern, is an error; no send port is a warning.</summary>
        /// <returns>the element connected with its own patterns</returns>
        public static ModelElement AssertConnectionCheck(Func<ModelElement> csNew, string sForeign, params string[] sOwn)
        {
            ModelElement csOwn = csNew();
            Assert.True(csOwn.Connect(true, sOwn));
            // The model's own patterns must produce neither errors nor warnings.
            Assert.Empty(csOwn.Errors.GetErrors().Concat(csOwn.Errors.GetWarnings()));
            ModelElement csNone = csNew();
            Assert.False(csNone.Connect(true));
            Assert.EndsWith("No receive data.", Assert.Single(csNone.Errors.GetErrors()));
            ModelElement csForeign = csNew();
            Assert.False(csForeign.Connect(true, sOwn.Append(sForeign).ToArray()));
            Assert.Contains("Unexpected receive data type", Assert.Single(csForeign.Errors.GetErrors()));
            ModelElement csNoSend = csNew();
            Assert.True(csNoSend.Connect(false, sOwn));
            Assert.Empty(csNoSend.Errors.GetErrors());
            Assert.EndsWith("No send port.", Assert.Single(csNoSend.Errors.GetWarnings()));
            return csOwn;
        }

        /// <summary>SetProperty, the connection checks and Initialize, each of which must pass.</summary>
        public ModelElement Prepare()
        {
            // Check runs only after SetProperty succeeds, and Initialize only after Check. The
            // message lists only the errors the check collected.
            if (!SetProperty() || !Check() || !Model.InitializeModel(InitialInfo, Inputs.ToArray()))
            {
                throw new InvalidOperationException("preparing the model failed: " + string.Join("; ", Errors.GetErrors()));
            }
            return this;
        }

        /// <summary>Runs the steps and gives, for each, the values of all send data in turn.</summary>
        public List<double[]> Run(int iSteps)
        {
            List<double[]> csResult = new List<double[]>();
            for (int i = 0; i < iSteps; i++)
            {
                Model.CalculateStep(Inputs.ToArray(), Outputs.ToArray());
                // Only the first cell of each send data is read. The row is all their values
                // concatenated, e.g. 1 + 3 = 4 for the dam.
                csResult.Add(Outputs.SelectMany(o => o.GetSendCellD1()[0].m_dData).ToArray());
            }
            return csResult;
        }

        /// <summary>The full path of a file in the repository.</summary>
        public static string Sample(string sPath)
        {
            DirectoryInfo csDir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(csDir.FullName, "PridaVia.slnx"))) csDir = csDir.Parent;
            return Path.Combine(csDir.FullName, sPath);
        }

        /// <summary>A copy of a sample file, with each (old, new) text pair replaced.</summary>
        public static string Edited(string sPath, params string[] sReplace)
        {
            string sText = File.ReadAllText(Sample(sPath));
            // Pairs apply in order and Replace changes every occurrence, so a later pair sees the
            // results of earlier ones.
            for (int i = 0; i < sReplace.Length; i += 2)
            {
                Assert.Contains(sReplace[i], sText);
                sText = sText.Replace(sReplace[i], sReplace[i + 1]);
            }
            string sEdited = Path.GetTempFileName();
            File.WriteAllText(sEdited, sText);
            return sEdited;
        }

        /// <summary>The patterns as "ID cell-kind data-kind[unit] ...", receive patterns with their interpolation.</summary>
        public static List<string> Describe(IEnumerable<McTranInfoPattern> csPatterns, bool bReceive)
        {
            return csPatterns.Select(p =>
            {
                HySDataCharacteristicInCell c = p.GetCellDataCharacteristic();
                IEnumerable<string> csKinds = Enumerable.Range(0, (int)c.GetDataNumber()).Select(i => c.GetDataKind(i) + "[" + c.GetUnit(i) + "]");
                return p.GetPatternID() + " " + p.GetCellKind() + " " + string.Join(" ", csKinds) + (bReceive ? " " + p.GetInterpolateType() : "");
            }).ToList();
        }

        public static Dictionary<string, string> Values(McPropertyInfoRoot csInfo)
        {
            // Every value is read as a string, whatever type it was set with.
            return csInfo.GetInfoKeys().ToDictionary(k => k, k => { string s = ""; csInfo.GetInfo(k, ref s); return s; });
        }
    }
}
