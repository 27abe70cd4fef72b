// Stand-in for CommonMP's simulator: not the real product. It does the host's part on the stand-in in stubs/CommonMP:
// lists what a plug-in's factory makes, or runs one model element of it from a case file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CommonMP.HYMCO._SYSTEM_;
using CommonMP.HYMCO.CoreImpl.Data;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;
using CommonMP.HYSSOP.CoreImpl.HSData;

namespace CommonMPRunner
{
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: CommonMPRunner <plugin.dll> [<case file>]");
                return 2;
            }
            try
            {
                McModelFactory csFactory = McModelLibraryLoader.LoadFactory(args[0]);
                if (args.Length == 1)
                {
                    List(csFactory);
                    return 0;
                }
                return Run(csFactory, args[1]);
            }
            catch (Exception ex) when (ex is FormatException || ex is IOException || ex is IndexOutOfRangeException)
            {
                Console.Error.WriteLine("error: " + ex.Message);
                return 1;
            }
        }

        /// <summary>Prints each model of the factory with its property and initial info.</summary>
        private static void List(McModelFactory csFactory)
        {
            HySID csLibraryID = (HySID)csFactory.GetFactoryID();
            foreach (McModelInfo csInfo in csFactory.GetCalModelInfoList())
            {
                Console.WriteLine("model " + csInfo.GetModelKind());
                Console.WriteLine("  name:    " + csInfo.GetModelName());
                Console.WriteLine("  version: " + csInfo.GetVersionInf());
                Console.WriteLine("  summary: " + csInfo.GetSummaryInf());
                Console.WriteLine("  creator: " + csInfo.GetCreatorInf());
                McCellModelPropertyInfo csProperty = (McCellModelPropertyInfo)csFactory.CreateModelProperty(csLibraryID, csInfo.GetModelKind());
                Console.WriteLine("  property: step " + csProperty.GetStepTime() + " s");
                ListInfo(csProperty);
                foreach (McTranInfoPattern csPattern in csProperty.GetReceivePatterns())
                {
                    Console.WriteLine("    receive " + Describe(csPattern) + ", interpolation " + csPattern.GetInterpolateType());
                }
                foreach (McTranInfoPattern csPattern in csProperty.GetSendPatterns())
                {
                    Console.WriteLine("    send " + Describe(csPattern));
                }
                Console.WriteLine("  initial info:");
                ListInfo(csFactory.CreateModelInitialInfo(csLibraryID, csInfo.GetModelKind()));
            }
        }

        private static void ListInfo(McPropertyInfoRoot csInfo)
        {
            foreach (string sKey in csInfo.GetInfoKeys())
            {
                string sValue = "";
                csInfo.GetInfo(sKey, ref sValue);
                Console.WriteLine("    " + sKey + "  " + csInfo.GetInfoLabel(sKey) + "  default " + sValue);
            }
        }

        private static string Describe(McTranInfoPattern csPattern)
        {
            HySDataCharacteristicInCell csCharacteristic = csPattern.GetCellDataCharacteristic();
            IEnumerable<string> csKinds = Enumerable.Range(0, (int)csCharacteristic.GetDataNumber()).Select(i =>
                csCharacteristic.GetLabel(i) + " [" + csCharacteristic.GetUnit(i) + "] " + csCharacteristic.GetDataKind(i));
            return csPattern.GetPatternID() + "  " + csPattern.GetPatternName() + "  " + csPattern.GetCellKind() + ": " + string.Join(", ", csKinds);
        }

        /// <summary>Runs one model element as the case file sets it up, printing the send data after each step.</summary>
        private static int Run(McModelFactory csFactory, string sCaseFile)
        {
            HySObjectKind csModelKind = null;
            DateTime csStart = DateTime.UnixEpoch;
            long lSteps = 0;
            List<string[]> csItems = new List<string[]>();
            foreach (string sLine in File.ReadAllLines(sCaseFile))
            {
                string[] sTokens = sLine.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (sTokens.Length == 0) continue;
                switch (sTokens[0])
                {
                    case "model": csModelKind = new HySObjectKind(sTokens[1]); break;
                    case "start": csStart = DateTime.ParseExact(sTokens[1] + " " + sTokens[2], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal); break;
                    case "steps": lSteps = long.Parse(sTokens[1], CultureInfo.InvariantCulture); break;
                    case "property": case "initial": case "input": csItems.Add(sTokens); break;
                    default: throw new FormatException("unknown case item: " + sLine);
                }
            }
            HySTime csStartTime = new HySTime((csStart - DateTime.UnixEpoch).TotalSeconds);

            HySID csLibraryID = (HySID)csFactory.GetFactoryID();
            csModelKind ??= ((McModelInfo)csFactory.GetCalModelInfoList().First.Value).GetModelKind();
            McForecastModelBase csModel = csFactory.CreateCalModel(csModelKind) as McForecastModelBase;
            if (csModel == null)
            {
                throw new FormatException("the plug-in has no model " + csModelKind);
            }
            csModel.SetCalInfo(csFactory.CreateCalInfo(csModelKind));
            csModel.SetID(new HySID(Path.GetFileNameWithoutExtension(sCaseFile)));
            csModel.SetSimulationTime(csStartTime);
            McCellModelPropertyInfo csProperty = (McCellModelPropertyInfo)csFactory.CreateModelProperty(csLibraryID, csModelKind);
            McPropertyInfoRoot csInitialInfo = csFactory.CreateModelInitialInfo(csLibraryID, csModelKind);

            List<McReceiveCellData> csInputs = new List<McReceiveCellData>();
            foreach (string[] sItem in csItems)
            {
                if (sItem[0] == "property") Override(csProperty, sItem);
                else if (sItem[0] == "initial") Override(csInitialInfo, sItem);
                else AddInput(csInputs, csProperty, csStartTime, sItem);
            }
            McReceiveCellDataIF[] csReceive = csInputs.ToArray();
            McSendCellData[] csSend = csProperty.GetSendPatterns().Select(p => new McSendCellData(p, new HySID("case output"))).ToArray();

            if (!csModel.SetProperty(csProperty))
            {
                Console.Error.WriteLine("SetProperty failed (the reason is in the debug log above)");
                return 1;
            }
            McStructErrorInfo csErrorInf = new McStructErrorInfo();
            bool bConnected = csModel.CheckConnection(ref csErrorInf, csReceive, csSend);
            csErrorInf.GetErrors().ToList().ForEach(s => Console.WriteLine("error: " + s));
            csErrorInf.GetWarnings().ToList().ForEach(s => Console.WriteLine("warning: " + s));
            if (!bConnected || csErrorInf.GetErrors().Count > 0)
            {
                return 1;
            }
            if (!csModel.InitializeModel(csInitialInfo, csReceive))
            {
                Console.Error.WriteLine("Initialize failed (the reason is in the debug log above)");
                return 1;
            }
            for (long lStep = 1; lStep <= lSteps; lStep++)
            {
                csModel.CalculateStep(csReceive, csSend);
                string sLine = csStart.AddSeconds(lStep * csModel.GetDeltaTime().GetTime()).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                foreach (McSendCellData csData in csSend)
                {
                    sLine += "  " + csData.GetSendPatternID() + " " + string.Join(" ",
                        csData.GetSendCellD1()[0].m_dData.Select(d => d.ToString("G6", CultureInfo.InvariantCulture)));
                }
                Console.WriteLine(sLine);
            }
            return 0;
        }

        /// <summary>Sets "property|initial key value", the value parsed by the key's kind.</summary>
        private static void Override(McPropertyInfoRoot csInfo, string[] sItem)
        {
            string sValue = string.Join(" ", sItem.Skip(2));
            if (!csInfo.GetInfoKeys().Contains(sItem[1]))
            {
                throw new FormatException(sItem[0] + " " + sItem[1] + ": the model declares no such parameter");
            }
            switch (csInfo.GetInfoKind(sItem[1]))
            {
                case McDefine.ValKind.STRING: csInfo.SetInfo(sItem[1], sValue); break;
                case McDefine.ValKind.DOUBLE: csInfo.SetInfo(sItem[1], double.Parse(sValue, CultureInfo.InvariantCulture)); break;
                default: csInfo.SetInfo(sItem[1], long.Parse(sValue, CultureInfo.InvariantCulture)); break;
            }
        }

        /// <summary>Adds "input pattern seconds value" or "input pattern seconds width height values..." to the pattern's series.</summary>
        private static void AddInput(List<McReceiveCellData> csInputs, McCellModelPropertyInfo csProperty, HySTime csStart, string[] sItem)
        {
            bool bGrid = sItem.Length > 4;
            long lWidth = bGrid ? long.Parse(sItem[3]) : 1, lHeight = bGrid ? long.Parse(sItem[4]) : 1;
            double[] dValues = sItem.Skip(bGrid ? 5 : 3).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            if (dValues.Length != lWidth * lHeight)
            {
                throw new FormatException("input " + sItem[1] + " at " + sItem[2] + " s: " + lWidth * lHeight + " values wanted");
            }
            McReceiveCellData csInput = csInputs.FirstOrDefault(d => d.GetReceivePatternID().ToString() == sItem[1]);
            if (csInput == null)
            {
                csInput = new McReceiveCellData(csProperty, new HySID(sItem[1]), new HySID("case input " + sItem[1]), csStart, lWidth, lHeight);
                csInputs.Add(csInput);
            }
            csInput.AddData(csStart + new HySTime(double.Parse(sItem[2], CultureInfo.InvariantCulture)), dValues);
        }
    }
}
