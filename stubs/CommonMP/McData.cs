// Stand-in for the CommonMP platform (HYMCO data types): not the real product, only what the plug-ins call.
using System;
using System.Collections.Generic;
using System.Globalization;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYSSOP.Interface.HSData;

namespace CommonMP.HYMCO.Interface.Data
{
    /// <summary>A model's calculation state, made by its factory.</summary>
    [Serializable]
    public abstract class McCalInfo
    {
        public abstract McCalInfo Clone();
        public abstract bool CopyInfo(McCalInfo csOrgInfo);
    }

    /// <summary>Named parameters, each with a label, a value kind and a value, in the order they are declared.</summary>
    public abstract class McPropertyInfoRoot
    {
        private readonly List<string> m_csKeys = new List<string>();
        private readonly Dictionary<string, string> m_csLabels = new Dictionary<string, string>();
        private readonly Dictionary<string, McDefine.ValKind> m_csKinds = new Dictionary<string, McDefine.ValKind>();
        private readonly Dictionary<string, object> m_csValues = new Dictionary<string, object>();

        public void AddInfoType(string sKey, string sLabel, McDefine.ValKind eKind)
        {
            m_csKeys.Add(sKey);
            m_csLabels[sKey] = sLabel;
            m_csKinds[sKey] = eKind;
        }

        public void SetInfo(string sKey, string sValue) { m_csValues[sKey] = sValue; }
        public void SetInfo(string sKey, double dValue) { m_csValues[sKey] = dValue; }
        public void SetInfo(string sKey, long lValue) { m_csValues[sKey] = lValue; }

        /// <returns>false, with the value left as it was, for a key never set</returns>
        public bool GetInfo(string sKey, ref string sValue)
        {
            if (!m_csValues.TryGetValue(sKey, out object csValue)) return false;
            sValue = Convert.ToString(csValue, CultureInfo.InvariantCulture);
            return true;
        }

        public bool GetInfo(string sKey, ref double dValue)
        {
            if (!m_csValues.TryGetValue(sKey, out object csValue)) return false;
            dValue = Convert.ToDouble(csValue, CultureInfo.InvariantCulture);
            return true;
        }

        public bool GetInfo(string sKey, ref long lValue)
        {
            if (!m_csValues.TryGetValue(sKey, out object csValue)) return false;
            lValue = Convert.ToInt64(csValue, CultureInfo.InvariantCulture);
            return true;
        }

        public IReadOnlyList<string> GetInfoKeys() { return m_csKeys; }
        public string GetInfoLabel(string sKey) { return m_csLabels[sKey]; }
        public McDefine.ValKind GetInfoKind(string sKey) { return m_csKinds[sKey]; }
    }

    /// <summary>A model element's property, as the factory makes it.</summary>
    public interface McCellModelPropertyIF
    {
    }

    /// <summary>What a model receives from one upper element.</summary>
    public interface McReceiveCellDataIF
    {
        HySID GetReceivePatternID();
        HySID GetUpperElementID();
        void SetCurrentTime(HySTime csTime);
        HySCellData GetInterpolatedCell(long lCell);
        HySCellData GetInterpolatedCell(long lX, long lY);
        double Data(HySCellData csCell, long lIndex);
        void GetDimension(ref long lDim1, ref long lDim2, ref long lDim3, ref long lDim4);
    }

    /// <summary>What a model sends to one lower element.</summary>
    public interface McSendCellDataIF
    {
        HySID GetSendPatternID();
        HySID GetLowerElementID();
        HySCellData[] PrepareSendCellD1();
    }

    /// <summary>Errors and warnings of the connection checks.</summary>
    public class McStructErrorInfo
    {
        private readonly List<string> m_csErrors = new List<string>();
        private readonly List<string> m_csWarnings = new List<string>();

        public void AddCheckErrorData(HySID csElementID, HySObjectKind csModelKind, string sMessage)
        {
            m_csErrors.Add(csModelKind + " " + csElementID + ": " + sMessage);
        }

        public void AddCheckWarningData(HySID csElementID, HySObjectKind csModelKind, string sMessage)
        {
            m_csWarnings.Add(csModelKind + " " + csElementID + ": " + sMessage);
        }

        public IReadOnlyList<string> GetErrors() { return m_csErrors; }
        public IReadOnlyList<string> GetWarnings() { return m_csWarnings; }
    }

    public class McDefine
    {
        /// <summary>Kind of a parameter's value; the aliases are the spellings that models use.</summary>
        public enum ValKind
        {
            STRING, Val_STRING = STRING,
            DOUBLE, DOUBLE_SCALAR = DOUBLE, DOUBLE_TYPE = DOUBLE, Val_DOUBLE = DOUBLE,
            LONG_TYPE
        }
    }

    /// <summary>Cell kinds of transfer patterns.</summary>
    public class McTranInfoDefine
    {
        public static readonly HySObjectKind SINGLE_CELL_SERIAL = new HySObjectKind("SINGLE_CELL_SERIAL");
        public static readonly HySObjectKind D2_CELL_SERIAL = new HySObjectKind("D2_CELL_SERIAL");
    }

    /// <summary>Divisions and classifications of models in a library.</summary>
    public class McModelLibraryDefine
    {
        public static readonly HySObjectKind DIVISION_CALCULATION_MODEL = new HySObjectKind("DIVISION_CALCULATION_MODEL");
        public static readonly HySObjectKind MODEL_CLASSIFICATION_CAL_DAM = new HySObjectKind("MODEL_CLASSIFICATION_CAL_DAM");
        public static readonly HySObjectKind MODEL_CLASSIFICATION_CAL_HYDROLOGY = new HySObjectKind("MODEL_CLASSIFICATION_CAL_HYDROLOGY");
        public static readonly HySObjectKind MODEL_CLASSIFICATION_CAL_RIVER = new HySObjectKind("MODEL_CLASSIFICATION_CAL_RIVER");
    }
}

namespace CommonMP.HYMCO.CoreImpl.Data
{
    using CommonMP.HYMCO.Interface.Data;

    /// <summary>Initial parameters of a model element.</summary>
    public class McInitialInfo : McPropertyInfoRoot
    {
        public McInitialInfo(HySID csLibraryID, HySObjectKind csModelKind) { }
    }

    /// <summary>A data pattern that a model receives or sends.</summary>
    public class McTranInfoPattern
    {
        private readonly HySID m_csPatternID;
        private readonly HySObjectKind m_csCellKind;
        private readonly string m_sName;
        private HySDataCharacteristicInCell m_csCharacteristic = new HySDataCharacteristicInCell(0);
        private HySDefine.InterpolateType m_eInterpolateType = HySDefine.InterpolateType.LINEAR;

        public McTranInfoPattern(HySID csPatternID, HySObjectKind csCellKind, string sName)
        {
            m_csPatternID = csPatternID;
            m_csCellKind = csCellKind;
            m_sName = sName;
        }

        public HySDataCharacteristicInCell CreateCellDataCharacteristic(long lDataNum) { return new HySDataCharacteristicInCell(lDataNum); }
        public void SetCellDataCharacteristic(HySDataCharacteristicInCell csCharacteristic) { m_csCharacteristic = csCharacteristic; }
        public void SetInterpolateType(HySDefine.InterpolateType eType) { m_eInterpolateType = eType; }

        public HySID GetPatternID() { return m_csPatternID; }
        public HySObjectKind GetCellKind() { return m_csCellKind; }
        public string GetPatternName() { return m_sName; }
        public HySDataCharacteristicInCell GetCellDataCharacteristic() { return m_csCharacteristic; }
        public HySDefine.InterpolateType GetInterpolateType() { return m_eInterpolateType; }
    }

    /// <summary>Property of a model element: step time, parameters, receive and send patterns.</summary>
    public class McCellModelPropertyInfo : McPropertyInfoRoot, McCellModelPropertyIF
    {
        private double m_dStepTime;
        private readonly List<McTranInfoPattern> m_csReceivePatterns = new List<McTranInfoPattern>();
        private readonly List<McTranInfoPattern> m_csSendPatterns = new List<McTranInfoPattern>();

        public McCellModelPropertyInfo(HySID csLibraryID, HySObjectKind csModelKind) { }

        public void SetStepTime(double dStepTime) { m_dStepTime = dStepTime; }
        public double GetStepTime() { return m_dStepTime; }

        public McTranInfoPattern CreateTranInforPattern(HySID csPatternID, HySObjectKind csCellKind, string sName)
        {
            return new McTranInfoPattern(csPatternID, csCellKind, sName);
        }

        public void AddReceivePattern(McTranInfoPattern csPattern) { m_csReceivePatterns.Add(csPattern); }
        public void AddSendPattern(McTranInfoPattern csPattern) { m_csSendPatterns.Add(csPattern); }
        public IReadOnlyList<McTranInfoPattern> GetReceivePatterns() { return m_csReceivePatterns; }
        public IReadOnlyList<McTranInfoPattern> GetSendPatterns() { return m_csSendPatterns; }
    }

    /// <summary>What a factory tells of one of its models.</summary>
    public class McModelInfo
    {
        private readonly HySObjectKind m_csModelKind;
        private readonly HySString m_csModelName;
        private string m_sVersion = "";
        private string m_sSummary = "";
        private string m_sCreator = "";

        public McModelInfo(HySIdentifier csFactoryID, HySObjectKind csDivision, HySObjectKind csClassification, HySObjectKind csModelKind, HySString csModelName)
        {
            m_csModelKind = csModelKind;
            m_csModelName = csModelName;
        }

        public void SetVersionInf(string sVersion) { m_sVersion = sVersion; }
        public void SetSummaryInf(string sSummary) { m_sSummary = sSummary; }
        public void SetCreatorInf(string sCreator) { m_sCreator = sCreator; }
        public void SetIconName(string sIconName) { }

        public HySObjectKind GetModelKind() { return m_csModelKind; }
        public HySString GetModelName() { return m_csModelName; }
        public string GetVersionInf() { return m_sVersion; }
        public string GetSummaryInf() { return m_sSummary; }
        public string GetCreatorInf() { return m_sCreator; }
    }
}

namespace CommonMP.HYMCO.CoreImpl.Tool
{
    public class McLog
    {
        /// <summary>Writes one debug line to standard error.</summary>
        public static void DebugOut(HySTime csTime, HySID csID, string sClass, string sMethod, string sMessage)
        {
            Console.Error.WriteLine(DateTime.UnixEpoch.AddSeconds(csTime.GetTime()).ToString("yyyy-MM-dd HH:mm:ss") + " " + csID + " " + sClass + "." + sMethod + ": " + sMessage);
        }
    }
}
