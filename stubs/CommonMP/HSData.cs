// Stand-in for the CommonMP platform (HYSSOP data types): not the real product, only what the plug-ins call.
using System.Collections.Generic;
using CommonMP.HYSSOP.Interface.HSData;

namespace CommonMP.HYSSOP.Interface.HSData
{
    /// <summary>Identifier of a factory, a model element or a pattern.</summary>
    public interface HySIdentifier
    {
    }
}

namespace CommonMP.HYSSOP.CoreImpl.HSData
{
    /// <summary>A text that is compared by its characters.</summary>
    public class HySString
    {
        private readonly string m_sText;

        public HySString(string sText) { m_sText = sText; }

        public override string ToString() { return m_sText; }
        public override bool Equals(object csObj) { return csObj is HySString csOther && csOther.m_sText == m_sText; }
        public override int GetHashCode() { return m_sText.GetHashCode(); }
        public static bool operator ==(HySString csA, HySString csB) { return ReferenceEquals(csA, csB) || (csA is not null && csA.Equals(csB)); }
        public static bool operator !=(HySString csA, HySString csB) { return !(csA == csB); }
    }

    /// <summary>Identifier made from a text.</summary>
    public class HySID : HySString, HySIdentifier
    {
        public HySID(string sID) : base(sID) { }
    }

    /// <summary>Kind of a model, a cell or a data item.</summary>
    public class HySObjectKind : HySID
    {
        public HySObjectKind(string sKind) : base(sKind) { }
    }

    /// <summary>A time: absolute times are seconds since 1970-01-01 00:00 UTC, spans are seconds.</summary>
    public class HySTime
    {
        private double m_dTime;

        public HySTime(double dTime) { m_dTime = dTime; }

        public double GetTime() { return m_dTime; }
        public long TotalSec() { return (long)m_dTime; }
        public void SetTime(HySTime csTime) { m_dTime = csTime.m_dTime; }
        public static HySTime operator +(HySTime csA, HySTime csB) { return new HySTime(csA.m_dTime + csB.m_dTime); }
    }

    /// <summary>The values of one cell, one for each data kind.</summary>
    public class HySCellData
    {
        public double[] m_dData;

        public HySCellData(long lDataNum) { m_dData = new double[lDataNum]; }
    }

    /// <summary>List of model information objects.</summary>
    public class HySDataLinkedList : LinkedList<object>
    {
    }

    /// <summary>Label, data kind and unit of each value in a cell.</summary>
    public class HySDataCharacteristicInCell
    {
        private readonly string[] m_sLabel;
        private readonly HySObjectKind[] m_csDataKind;
        private readonly string[] m_sUnit;

        public HySDataCharacteristicInCell(long lDataNum)
        {
            m_sLabel = new string[lDataNum];
            m_csDataKind = new HySObjectKind[lDataNum];
            m_sUnit = new string[lDataNum];
        }

        public void SetDataKind(long lIndex, string sLabel, HySObjectKind csDataKind, string sUnit)
        {
            m_sLabel[lIndex] = sLabel;
            m_csDataKind[lIndex] = csDataKind;
            m_sUnit[lIndex] = sUnit;
        }

        public long GetDataNumber() { return m_sLabel.Length; }
        public string GetLabel(long lIndex) { return m_sLabel[lIndex]; }
        public HySObjectKind GetDataKind(long lIndex) { return m_csDataKind[lIndex]; }
        public string GetUnit(long lIndex) { return m_sUnit[lIndex]; }
    }

    /// <summary>Kinds of the data that cells carry.</summary>
    public class HySDataKindDefine
    {
        public static readonly HySObjectKind QUANTITY_OF_WATER_FLOW = new HySObjectKind("QUANTITY_OF_WATER_FLOW");
        public static readonly HySObjectKind SCALOR_RAIN_FALL = new HySObjectKind("SCALOR_RAIN_FALL");
        public static readonly HySObjectKind WATER_LEVEL = new HySObjectKind("WATER_LEVEL");
        public static readonly HySObjectKind WATER_VOLUME = new HySObjectKind("WATER_VOLUME");
        public static readonly HySObjectKind ANY_VALUE = new HySObjectKind("ANY_VALUE");
    }

    public class HySDefine
    {
        /// <summary>How a receiver reads a time series between its points.</summary>
        public enum InterpolateType
        {
            LINEAR,
            BEFORE_NEIGHBORHOOD,
            SearchNearestValue
        }
    }
}
