/*
 * Holds the model-wide calculation state passed through the McCalInfo interface. It carries the
 * edge array and its count, the time step and input file names, the grid origin and cell size, and
 * running totals of discharge, rain, area, storage and evaporation. It also keeps a key table that
 * maps Int64 keys to dense indices in the order they were added. InitializeKey must run before
 * AddKey, and GetKey then recovers a key's index.
 */
using System;

namespace PridaVia
{
[Serializable]
public class DistributedModelWithKinematicWaveInfo : CommonMP.HYMCO.Interface.Data.McCalInfo
{
    #region public fields
    public Int64 numberOfEdges;
    public Edge[] edgeArray;
    public int mDt;
    public string m_s1file;
    public string m_s2file;

    public double m_xorig;
    public double m_yorig;
    public double m_dx;
    public double m_dy;

    public double mQoutc;
    public double mQoutn;
    public double mSumRain;
    public double mSumQout;
    public double mSumArea;
    public double mStorage;
    public double mSumEvp;

    public double spSarea;
    public double spStorage;
    public double spEvp;

    public string m_edgeDisFileName;
    public int mTopoDataType = 0;
    private Int64[] m_KeyStock;
    private int m_NumKeyStock = 0;
    /// <summary>
    /// Stores Key in the next free slot and returns that slot's index. A repeated key gets a second
    /// slot, but GetKey only ever finds the first one.
    /// </summary>
    public int AddKey(Int64 Key)
    {
        m_KeyStock[m_NumKeyStock++] = Key;
        return m_NumKeyStock - 1;
    }
    /// <summary>
    /// Linear scan over the filled slots; returns -1 when Key was never added.
    /// </summary>
    public int GetKey(Int64 Key)
    {
        for (int sKeyStock = 0; sKeyStock < m_NumKeyStock; sKeyStock++)
        {
            if (Key == m_KeyStock[sKeyStock]) { return sKeyStock; }
        }      
        return -1;
    }
    public void InitializeKey(Int64 MaxRange) 
    {
        m_NumKeyStock = 0;
        m_KeyStock = new Int64[MaxRange];        
    }
    #endregion
    #region McCalInfo members
    /// <summary>Clone </summary>
    /// <returns>DistributedModelWithKinematicWaveInfo</returns>
    public override CommonMP.HYMCO.Interface.Data.McCalInfo Clone()
    {
        DistributedModelWithKinematicWaveInfo ret = new DistributedModelWithKinematicWaveInfo();
        ret.CopyInfo(this);
        return ret;
    }
    /// <summary>Copy Info</summary>
    /// <param name="csOrgInfo">McCalInfo</param>
    /// <returns></returns>
    public override bool CopyInfo(CommonMP.HYMCO.Interface.Data.McCalInfo csOrgInfo)
    {
        DistributedModelWithKinematicWaveInfo csInfo = (DistributedModelWithKinematicWaveInfo)csOrgInfo;

        return false ;
    }
    #endregion
}
}
