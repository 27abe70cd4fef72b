/*
 * Holds the reservoir's parameters and its state between steps. Coefficient, area and step length
 * are set from properties, while storage and outflow are updated by each Calculate. Clone and
 * CopyInfo copy all five fields.
 */
using System;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Data;

namespace PridaVia
{
    [Serializable]
    public class LinearReservoirModelWithRainInputInfo : McCalInfo
    {
        public double m_k;                  //貯留量に対する流出係数[1/sec]
        public double m_area;               //貯留池面積[m2]
        /// <summary>
        /// Step length taken from the property step time; Calculate divides by it.
        /// </summary>
        public double m_dt;

        public double m_storage;            //貯留量[m3]
        public double m_outflow;            //流出量[m3/sec]

        #region [Function]

        public override McCalInfo Clone()
        {
            LinearReservoirModelWithRainInputInfo csInfo = new LinearReservoirModelWithRainInputInfo();
            csInfo.CopyInfo(this);
            return csInfo;
        }

        /// <summary>
        /// インスタンスのシャローコピー
        /// </summary>
        /// <param name="csOrgInfo">コピー元</param>
        /// <returns>真偽値</returns>
        public override bool CopyInfo(McCalInfo csOrgInfo)
        {
            // The source must be this same type, or the cast throws. Every field is a double, so
            // the copy shares nothing with the source.
            LinearReservoirModelWithRainInputInfo csInfo = (LinearReservoirModelWithRainInputInfo)csOrgInfo;
            
            m_k = csInfo.m_k;
            m_area = csInfo.m_area;
            m_dt = csInfo.m_dt;

            m_storage = csInfo.m_storage;
            m_outflow = csInfo.m_outflow;
            
            return true;
        }

        #endregion
    }
}
