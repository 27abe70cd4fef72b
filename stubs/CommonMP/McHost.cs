// Stand-in for the CommonMP platform (the host's part that loads a plug-in and feeds one model element):
// not the real product.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Data;
using CommonMP.HYMCO.Interface.Model;

namespace CommonMP.HYMCO._SYSTEM_
{
    public class McModelLibraryLoader
    {
        /// <summary>Loads a plug-in assembly and makes its factory through its HYMCO_MODEL_FACTORY_CREATOR_IMPLE.</summary>
        public static McModelFactory LoadFactory(string sAssemblyPath)
        {
            Assembly csAssembly = Assembly.LoadFrom(Path.GetFullPath(sAssemblyPath));
            HYMCO_MODEL_FACTORY_CREATOR csCreator = (HYMCO_MODEL_FACTORY_CREATOR)csAssembly.CreateInstance("CommonMP.HYMCO._SYSTEM_.HYMCO_MODEL_FACTORY_CREATOR_IMPLE");
            return csCreator.CreateFactory();
        }
    }
}

namespace CommonMP.HYMCO.CoreImpl.Data
{
    /// <summary>A sender's time series, a single cell or a width x height grid, read at the current time.</summary>
    public class McReceiveCellData : McReceiveCellDataIF
    {
        private readonly HySID m_csPatternID;
        private readonly HySID m_csUpperElementID;
        private readonly HySDefine.InterpolateType m_eInterpolateType;
        private readonly long m_lWidth;
        private readonly long m_lHeight;
        private readonly List<double> m_csTimes = new List<double>();
        private readonly List<double[]> m_csValues = new List<double[]>();
        private readonly HySTime m_csCurrentTime = new HySTime(0);

        /// <param name="csProperty">the receiver's property: the series is read with the interpolation that it declares for
        /// the pattern, linear for a pattern it doesn't declare</param>
        /// <param name="csStartTime">the simulation start, the current time until SetCurrentTime</param>
        public McReceiveCellData(McCellModelPropertyInfo csProperty, HySID csPatternID, HySID csUpperElementID, HySTime csStartTime, long lWidth, long lHeight)
        {
            McTranInfoPattern csPattern = csProperty.GetReceivePatterns().FirstOrDefault(p => p.GetPatternID().Equals(csPatternID));
            m_csPatternID = csPatternID;
            m_csUpperElementID = csUpperElementID;
            m_eInterpolateType = csPattern == null ? HySDefine.InterpolateType.LINEAR : csPattern.GetInterpolateType();
            m_csCurrentTime.SetTime(csStartTime);
            m_lWidth = lWidth;
            m_lHeight = lHeight;
        }

        /// <summary>Adds a point of the series: one value a cell, row by row.</summary>
        public void AddData(HySTime csTime, double[] dValues)
        {
            int iPos = m_csTimes.FindLastIndex(dTime => dTime <= csTime.GetTime()) + 1;
            m_csTimes.Insert(iPos, csTime.GetTime());
            m_csValues.Insert(iPos, dValues);
        }

        public HySID GetReceivePatternID() { return m_csPatternID; }
        public HySID GetUpperElementID() { return m_csUpperElementID; }
        public void SetCurrentTime(HySTime csTime) { m_csCurrentTime.SetTime(csTime); }
        public HySCellData GetInterpolatedCell(long lX, long lY) { return GetInterpolatedCell(lY * m_lWidth + lX); }
        public double Data(HySCellData csCell, long lIndex) { return csCell.m_dData[lIndex]; }

        public void GetDimension(ref long lDim1, ref long lDim2, ref long lDim3, ref long lDim4)
        {
            lDim1 = m_lWidth;
            lDim2 = m_lHeight;
            lDim3 = 1;
            lDim4 = 1;
        }

        /// <summary>The cell's value at the current time, by the pattern's interpolation; the end value outside the series.</summary>
        public HySCellData GetInterpolatedCell(long lCell)
        {
            double dTime = m_csCurrentTime.GetTime();
            int iAfter = m_csTimes.FindIndex(dPoint => dPoint > dTime);
            HySCellData csCell = new HySCellData(1);
            if (iAfter <= 0)
            {
                csCell.m_dData[0] = m_csValues[iAfter == 0 ? 0 : m_csValues.Count - 1][lCell];
                return csCell;
            }
            double dT0 = m_csTimes[iAfter - 1], dT1 = m_csTimes[iAfter];
            double dV0 = m_csValues[iAfter - 1][lCell], dV1 = m_csValues[iAfter][lCell];
            switch (m_eInterpolateType)
            {
                case HySDefine.InterpolateType.LINEAR:
                    csCell.m_dData[0] = dV0 + (dV1 - dV0) * (dTime - dT0) / (dT1 - dT0);
                    break;
                case HySDefine.InterpolateType.BEFORE_NEIGHBORHOOD:
                    csCell.m_dData[0] = dV0;
                    break;
                default:
                    csCell.m_dData[0] = (dTime - dT0 <= dT1 - dTime) ? dV0 : dV1;
                    break;
            }
            return csCell;
        }
    }

    /// <summary>What a model sends to one lower element: one cell sized to the pattern's data kinds.</summary>
    public class McSendCellData : McSendCellDataIF
    {
        private readonly McTranInfoPattern m_csPattern;
        private readonly HySID m_csLowerElementID;
        private HySCellData[] m_csCells = new HySCellData[0];

        public McSendCellData(McTranInfoPattern csPattern, HySID csLowerElementID)
        {
            m_csPattern = csPattern;
            m_csLowerElementID = csLowerElementID;
        }

        public HySID GetSendPatternID() { return m_csPattern.GetPatternID(); }
        public HySID GetLowerElementID() { return m_csLowerElementID; }

        public HySCellData[] PrepareSendCellD1()
        {
            m_csCells = new HySCellData[] { new HySCellData(m_csPattern.GetCellDataCharacteristic().GetDataNumber()) };
            return m_csCells;
        }

        /// <summary>The cells that the model filled in its last DataFusion.</summary>
        public HySCellData[] GetSendCellD1() { return m_csCells; }
    }
}
