/*
 * Holds the settings and running state of a dam reservoir calculation as public fields. These
 * cover water levels, inflow and outflow at the current and next time step, storage, flood-period
 * dates, and pre-release and alert rules. It overrides McCalInfo's Clone and CopyInfo: Clone
 * builds a new instance and hands this object to CopyInfo on it. No field is read or written by
 * the methods shown here.
 */
using System;
using CommonMP.HYMCO.Interface;
using CommonMP.HYSSOP.CoreImpl.HSData;
using CommonMP.HYMCO.Interface.Data;

namespace PridaVia
{

    /// <summary>
    /// Marks the type for .NET serialization, so every field added later must be of a serializable
    /// type or serializing an instance throws.
    /// </summary>
    [Serializable]
    public class DamModelInfo : McCalInfo
    {

        /* コントロールファイル */
        public string m_pmtfile; //control 
        /* 貯砂位 */
        public double mWlev;
        /* 洪水時制限水位 */
        public double mWlevSurcharge;
        /* 非常時放流水位 */
        public double mWlevIrregularRelease;
        /* 常時満水位 */
        public double mWlevHighest;
        /* 最低水位 */
        public double mWlevMinimum;
        /* 下降水位 */
        public double mWlevLowest;
        /* 目標水位 */
        public double mWlevTarget;
        /* 洪水流量 */
        public double mQflood;
        /* 余裕流量 */
        public double mQMinimum;
        /* ピークカット量 */
        public double mQpeakIn;
        /* 時刻$t^{(n)}$における流入量 */
        public double mQinCurrent;
        /* 時刻$t^{(n)}$における流出量 */
        public double mQoutCurrent;
        /* 時刻$t^{(n+1)}$における流入量 */
        public double mQinNext;
        /* 時刻$t^{(n+1)}$における流出量 */
        public double mQoutNext;
        /* 常用放流量 */
        public double mQregularrelease;
        /* 時刻$t^{(n)}$における貯留量 */
        public double mVol;
        /* 目標貯留量 （Vact） */
        public double mVolTarget;
        /* 予測降雨量（予測雨量データ利用あり） */
        public double mRainNext;
        /* 実測降雨量（実測値による計算安定化対策） */
        public double mRainCurrent;

        /* 洪水期間フラグ(6/11～10/10はTRUE) */
        public bool mFloodPeriodFlag;
        /* 制限水位数 */
        public int mLimitedNum;
        /* 制限水位HIGH（下限値） */
        public double[] mWlevLimited;
        /* 貯水量HIGH（下限値） */
        public double[] mVolLimited;

        /* 洪水期間の開始の月日 */
        public HySTime[] mFloodStartDate;
        /* 洪水期間の終了の月日 */
        public HySTime[] mFloodEndDate;

        /* △Q_(i,min)の最大値計算用の格子数 */
        public long mQmaxChangeRateNum;
        /* 事前放流運用下限水位 */
        public double mWlevPreRelease;
        /* 事前放流量が制限事前放流費時の最大値 */
        public double mQmaxprerelease;
        /* 事前放流量*/
        public double mQprerelease;
        /* 時刻$t^{(n-1)}$における事前放流判定フラグ */
        public bool mPreReleaseFlagCurrent;
        /* 時刻$t^{(n)}$における事前放流判定フラグ */
        public bool mPreReleaseFlagNext;
        /* 事前放流量判定用対象雨量　直前の時間 */
        public double mPreReleaseDecideBeforeTime;
        /* 事前放流量判定用対象雨量　直前の時間累加雨量 */
        public double mPreReleaseDecideBeforeRain;
        /* 事前放流量判定用対象雨量　直後の時間 */
        public double mPreReleaseDecideAfterTime;
        /* 事前放流量判定用対象雨量　直後の時間累加雨量 */
        public double mPreReleaseDecideAfterRain;
        /* 事前放流に必要な時間 */
        public double mPreReleasePrepareTime;
        /* 事前放流可能時刻 */
        public HySTime mPreReleaseDecidedTime;
        public long mIndexNum;        // ゲート放流能力を気温で制御するのは第1×第2のみ。


        /* ゲート放流能力を気温で制御するための記述。  気温が0℃以下の場合に使用する設定。 */

        // 第2防災-第1防災管理テーブルにより、以下の式で実施しているが仮のために0とする。
        // △Q_(i,min)  ＝Q_(off,HYDRO2)-Q_(off,other)　（>0）
        public double mQFlowParameter;
        public double mQFlowRate;

        
        // ※注記　気温0℃以下で使う場合には、貯留量だけで判定しなければならず
        //    放流量が減少することで出水年雨の事前放流ができないなど、第1×第2の防災操作と異なることになる。
        //    気温0℃以下の場合は、ロジックを帰るか、判定方式を貯留量だけにかるかしなければならない。


        /* 警報判定を許可するか
         * trueは継続実施 falseは判定停止
         */
        public bool mAlertFlagCurrent;
        /// <summary>
        /// Pairs with mAlertFlagCurrent in the same current/next pattern that
        /// mPreReleaseFlagCurrent and mPreReleaseFlagNext use above.
        /// </summary>
        public bool mAlertFlagNext;
        /* 警報判定用対象雨量　直前の時間 */
        public double mAlertDecideBeforeTime;
        /* 洪水カット判定用対象雨量　直後の時間 */
        public double mAlertDecideAfterTime;
        /* 事前放流量判定用対象雨量 */
        public double mAlertDecideRain;
        /* 継続実施停止用時間分 */
        public double mAlertStopBeforeTime;
        /* 対象降雨量 */
        public double mAlertStopRain;
        /* 急速立上がり時に警報を解除する時刻立上り終了～解除までの時間 */
        public double mTimeStepOffAlert;
        /* 急速立上がり時に警報判定を開始する時刻立上り終了～解除までの時間 */
        public double mTimeStepOnAlert;
        /* （確率24時間安定化）設定開始 */
        /* 平均時間 */
        public double mAveragingTime;
        /* 短い目標時間 */
        public double mShortTargetTime;
        /* 長い目標時間 */
        public double mLongTargetTime;
        /* 時系列生起フラグ */
        public bool mPeakFlag;
        /* 次ステップの条件 */
        public int mCondNext;

        public HySTime mSimStartDate;

        /// <summary>
        /// Unlike the fixed-size arrays below, these are not allocated here and stay null until
        /// assigned. numberOfPastRainSteps is a separate count and is not derived from their
        /// length.
        /// </summary>
        public double[] mPastRain;
        public double[] mPastTime;
        public double[] mPastInflow;
        public long numberOfPastRainSteps;
        /// <summary>
        /// This array, the next one and the two index arrays are allocated when the object is
        /// built, with fixed lengths of 10 and 100. Their lengths do not follow mQmaxChangeRateNum
        /// or mIndexNum, and an index past those bounds throws IndexOutOfRangeException.
        /// </summary>
        public double[] mQmaxChangeRate = new double[10];
        public double[] mQmaxChangeFlowRate = new double[10];

        public double[] mVolIndex = new double[100];
        public double[] mLevIndex = new double[100];

        /// <summary>
        /// Field initializers still run, so a new instance has only the four fixed-size arrays
        /// allocated. Numbers are zero, flags are false, and every other reference, including the
        /// HySTime fields, is null.
        /// </summary>
        public DamModelInfo()
        {
        }
        /// <summary>
        /// Creates an instance through the empty constructor, calls CopyInfo on it with this object
        /// as the source, and returns it typed as the base class.
        /// </summary>
        public override McCalInfo Clone()
        {
            DamModelInfo clone = new DamModelInfo();
            clone.CopyInfo(this);
            return clone;
        }
        /// <summary>
        /// The argument is cast straight to DamModelInfo, so any other McCalInfo subtype throws
        /// InvalidCastException instead of yielding false. A null argument passes the cast, and the
        /// method then returns true.
        /// </summary>
        public override bool CopyInfo(McCalInfo csOrgInfo)
        { 
            DamModelInfo info = (DamModelInfo)csOrgInfo;
            return true;
        }
    }

}
