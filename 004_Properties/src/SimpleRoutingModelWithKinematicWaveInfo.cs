/*
 * Holds the parameters and per-node working state of a river routing calculation that can be
 * serialized: storage and outflow constants, roughness, channel length, width and bed height, the
 * step sizes, six arrays with one value per node, lateral inflows and connector counts.
 * Initialize_mDiv sizes the arrays for a division count, Clone builds a new instance and fills it
 * through CopyInfo, and CopyInfo resizes the target from the source's mDiv before copying every
 * value.
 */
using System;

using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface;
using CommonMP.HYMCO.Interface.Data;

namespace PridaVia
{
    /// <summary>
    /// 流下経路の下に 箱モデル追加
    /// </summary> 
    [Serializable]
    public class SimpleRoutingModelWithKinematicWaveInfo : McCalInfo
    {
        /// <summary>
        /// 前回データ送信時間
        /// </summary>
        public HySTime m_csLastSendTime = new HySTime(0);
        /// <summary>
        /// 貯留定数[s]
        /// </summary>
        public double mK;
        /// <summary>
        /// 流出指数
        /// </summary>
        public double mZ;

        /// <summary>
        ///マニングの粗度係数[m-1/3s]
        /// </summary>
        public double mMan;
        /// <summary>
        /// 河道の長さ[km]
        /// </summary>
        public double mL;
        /// <summary>
        /// 川幅[m] 
        /// </summary>
        public double mB;
        /// <summary>
        /// 河道の敷高[m] 河道の敷高の上流端
        /// </summary>
        public double mG;

        /// <summary>
        /// 次fL,fBで分割していることでのそれぞれ辺りの分割数
        /// Initialize でのみ指定可能
        /// </summary>
        public long mDiv;
        /// <summary>
        /// 差分[m]
        /// </summary>
        public double mDx;
        /// <summary>
        /// 差分[s]
        /// </summary>
        public long mDt;

        /// <summary>
        /// αに使う水深ｈの比例常数
        /// </summary>
        public double mTheta;

        #region 計算用メンバ [使用可能]  
        /// <summary>
        /// Continuity
        /// </summary>
        public double[] mAlpha;
        /// <summary>
        /// Momentum
        /// </summary>
        public double[] mM;

        /// <summary>
        /// Continuity計算用変数[m3/s]
        /// </summary>
        public double[] mQc;
        /// <summary>
        /// Momentum計算用変数[m3/s]
        /// </summary>
        public double[] mQn;

        /// <summary>
        /// Continuity計算用変数[m2]
        /// </summary>
        public double[] mAc;
        /// <summary>
        /// Momentum計算用変数[m2]
        /// </summary>
        public double[] mAn;
        /// <summary>
        /// Continuity計算用 支川流入量[m3/s]
        /// </summary>
        public double mQlc;
        /// <summary>
        /// Momentum計算用 支川流入量[m3/s]
        /// </summary>
        public double mQln;
        #endregion

        /// <summary>
        /// フラッグ
        /// </summary>
        public int initFlag;

        /// <summary>
        /// numLateral[川] リンクコネクタ数
        /// </summary>
        public long mNumLateral;
        /// <summary>
        ///numUpInflow [川] リンクコネクタ数 
        /// </summary>
        public long mNumUpInflow;
        /// <summary>
        /// Allocates six new arrays of iDiv + 1 entries, one per node including both ends, so iDiv
        /// = 4 gives indices 0 to 4, and clears mK, mZ and both lateral inflows; the other
        /// parameters keep their values.
        /// </summary>
        public void Initialize_mDiv(long iDiv)
        {
            mDiv = iDiv;
            mK = 0;
            mZ = 0;
            // New arrays replace any earlier ones, so values held before the call are lost.
            mAlpha = new double[iDiv + 1];
            mM = new double[iDiv + 1];
            mQc = new double[iDiv + 1];
            mQn = new double[iDiv + 1];
            mAc = new double[iDiv + 1];
            mAn = new double[iDiv + 1];
            mQlc = 0;
            mQln = 0;

        }
        /// <summary>
        /// Clone gets a separate instance whose arrays are newly allocated in CopyInfo, so the
        /// clone does not share array storage with this one.
        /// </summary>
        public override McCalInfo Clone()
        {
            SimpleRoutingModelWithKinematicWaveInfo csCopyParam = new SimpleRoutingModelWithKinematicWaveInfo();
            csCopyParam.CopyInfo(this);
            return csCopyParam;
        }
        //! 値コピー
        public override bool CopyInfo(McCalInfo csOrgInfo)
        {
            SimpleRoutingModelWithKinematicWaveInfo csOrg;
            // A source of any other McCalInfo type makes this cast throw InvalidCastException, and
            // a null source fails on the next line.
            csOrg = (SimpleRoutingModelWithKinematicWaveInfo)csOrgInfo;
            // SetTime is called on this instance's own time object instead of assigning the
            // source's reference to the field.
            this.m_csLastSendTime.SetTime(csOrg.m_csLastSendTime);
            // This must come before copying mK, mZ, the arrays and the lateral inflows, because it
            // zeroes them and replaces the arrays with ones sized to the source's mDiv.
            this.Initialize_mDiv(csOrg.mDiv);

            this.mMan = csOrg.mMan;
            this.mL = csOrg.mL;
            this.mB = csOrg.mB;
            this.mG = csOrg.mG;
            this.mDx = csOrg.mDx;
            this.mDt = csOrg.mDt;
            this.mTheta = csOrg.mTheta;
            this.mNumLateral = csOrg.mNumLateral;
            this.mNumUpInflow = csOrg.mNumUpInflow;

            //計算用
            this.mK = csOrg.mK;
            this.mZ = csOrg.mZ;
            // The bound is inclusive to match the mDiv + 1 entries, so the source's arrays must
            // hold at least that many entries or indexing throws.
            for (long i = 0; i <= mDiv; i++)
            {
                this.mAlpha[i] = csOrg.mAlpha[i];
                this.mM[i] = csOrg.mM[i];
                this.mQc[i] = csOrg.mQc[i];
                this.mQn[i] = csOrg.mQn[i];
                this.mAc[i] = csOrg.mAc[i];
                this.mAn[i] = csOrg.mAn[i];
            }
            // These inflows are copied after the loop, overwriting the zeros that Initialize_mDiv
            // set.
            this.mQlc = csOrg.mQlc;
            this.mQln = csOrg.mQln;
            return true;
        }
    }
}
