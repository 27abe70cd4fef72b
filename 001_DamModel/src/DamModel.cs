/*
 * Implements a dam reservoir as a forecast-model element: it takes upstream inflow and rainfall
 * through its input ports, keeps storage volume and water level in step, and decides an outflow
 * each time step. SetProperty must run first: it binds the shared DamModelInfo state (mInf) and
 * fills it from a space-separated parameter file. Initialize then sets the starting level and
 * volume, reads the first inputs and sizes the rain and inflow history buffers. Each Calculate
 * call advances the history, balances the volume, picks an operating condition in Release and
 * clamps the outflow. DataFusion then writes the outflow, level, volume and condition code to the
 * output ports.
 */
using System;
using HymcoCore = CommonMP.HYMCO.CoreImpl;
using HymcoInterface = CommonMP.HYMCO.Interface;
using HyssopCore = CommonMP.HYSSOP.CoreImpl;
using HyssopInterface = CommonMP.HYSSOP.Interface;

namespace PridaVia
{
    /// <summary>
    /// ダムモデルクラス
    /// </summary>
    public class DamModel : HymcoInterface.Model.McForecastModelBase
    {
        /********************/
        #region Method
        protected override bool ReceiveConnectionCheck(ref HymcoInterface.Data.McStructErrorInfo csErrorInf, long lInputDataNum, HymcoInterface.Data.McReceiveCellDataIF[] csInputCellData)
        {
            // Zero inputs is an error. Each input must use either the top-inflow pattern or the
            // point-rain pattern, and every other pattern is reported with the ID of its upstream
            // element.
            bool result = true;
            if (lInputDataNum == 0)
            {
                csErrorInf.AddCheckErrorData(this.GetID(), DamModelDefine.HYDROLOGY_KINEMATIC_EDGE_KIND, "No receive data.");
                result = false;
            }
            else if (lInputDataNum > 0)
            {
                for (long i = 0; i < lInputDataNum; i++)
                {
                    // The loop keeps checking after a bad port, so one pass reports every
                    // unexpected input and not just the first.
                    if (DamModelDefine.IN_PATTERN_TOP.Equals(csInputCellData[i].GetReceivePatternID()))
                    {
                        //OK
                    }else if (DamModelDefine.IN_RAINDATA_POINT.Equals(csInputCellData[i].GetReceivePatternID()))
                    {
                        //OK
                    }
                    else
                    {
                        csErrorInf.AddCheckErrorData(this.GetID(), DamModelDefine.HYDROLOGY_KINEMATIC_EDGE_KIND,
                            "Unexpected receive data type. (Received from " + csInputCellData[i].GetUpperElementID().ToString() + ")");
                        result = false;
                    }
                }
            }


            return result;
        }

        protected override bool SendConnectionCheck(ref HymcoInterface.Data.McStructErrorInfo csErrorInf, long lOutputDataNum, HymcoInterface.Data.McSendCellDataIF[] csOutputCellData)
        {
            bool result = true;

            // No output port only adds a warning and still returns true, so the dam can run as a
            // terminal element with nothing downstream. Any port that is neither the
            // bottom-outflow pattern nor the condition pattern fails the check.
            if (lOutputDataNum == 0)
            {
                //No send port.
                csErrorInf.AddCheckWarningData(this.GetID(), DamModelDefine.HYDROLOGY_KINEMATIC_EDGE_KIND, "No send port.");
            }
            else if (lOutputDataNum > 0)
            {
                for (long i = 0; i < lOutputDataNum; i++)
                {
                    if (DamModelDefine.OUT_PATTERN_BOTTOM.Equals(csOutputCellData[i].GetSendPatternID()))
                    {
                        //OK
                    }else if (DamModelDefine.OUT_PATTERN_COND.Equals(csOutputCellData[i].GetSendPatternID()))
                    {
                        //OK
                    }
                    else
                    {
                        csErrorInf.AddCheckErrorData(this.GetID(), DamModelDefine.HYDROLOGY_KINEMATIC_EDGE_KIND,
                            "Unexpected send data type. (Send To " + csOutputCellData[i].GetLowerElementID().ToString() + ")");
                        result = false;
                    }
                }
            }


            return result;
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="csInitialData">プロパティ情報</param>
        /// <param name="lInputDataNum">入力元件数</param>
        /// <param name="csInputCellData">入力セル情報</param>
        /// <returns>処理の成否</returns>
        protected override bool Initialize(ref HymcoInterface.Data.McPropertyInfoRoot csInitialData, long lInputDataNum, ref HymcoInterface.Data.McReceiveCellDataIF[] csInputCellData)
        {
            HymcoCore.Tool.McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "Initialize", "<<Init>>");

            // If the initial data is not a McInitialInfo, the level and volume keep whatever
            // values SetProperty left in mInf.
            HymcoCore.Data.McInitialInfo csInitInfo = csInitialData as HymcoCore.Data.McInitialInfo;
            HyssopCore.HSData.HySCellData csCellD1 = null;

            if (csInitInfo != null)
            {
                // The level-to-volume conversion needs the level/volume table that SetProperty
                // loads, so SetProperty must already have succeeded.
                csInitInfo.GetInfo("m_wlev", ref mInf.mWlev);
                mInf.mVol = WaterLevelToVol(mInf.mWlev);
            }


            // Inflows from every top-pattern port are added together, while rain takes the value
            // of the last rain port in the loop.
            mInf.mQinNext = 0.0;
            mInf.mRainNext = 0.0;
            for (long i = 0; i < lInputDataNum; i++)
            {
                if (DamModelDefine.IN_PATTERN_TOP.Equals(csInputCellData[i].GetReceivePatternID()))
                {
                    csCellD1 = csInputCellData[i].GetInterpolatedCell(0);
                    mInf.mQinNext += csInputCellData[i].Data(csCellD1, 0);
                }
                else if (DamModelDefine.IN_RAINDATA_POINT.Equals(csInputCellData[i].GetReceivePatternID()))
                {
                    csCellD1 = csInputCellData[i].GetInterpolatedCell(0);
                    mInf.mRainNext = csInputCellData[i].Data(csCellD1, 0);
                }
            }
            // At the start, outflow is set equal to inflow, so the first step begins with no net
            // change in storage.
            mInf.mQoutNext = mInf.mQinNext;

            mInf.mAlertFlagCurrent = false;
            mInf.mPreReleaseFlagCurrent = false;
            mInf.mRainCurrent = mInf.mRainNext;
            mInf.mQinCurrent = mInf.mQinNext;
            mInf.mQoutCurrent = mInf.mQoutNext;
            // Condition 1 is the normal operating state above the target level, which is the same
            // code Release uses.
            mInf.mCondNext = 1;

            // The history buffers must cover the longest look-back window in use. The pre-release
            // window counts only when a pre-release level above zero is configured.
            double maxPastTime = 0.0;
            if (maxPastTime < mInf.mAlertDecideBeforeTime)
            {
                maxPastTime = mInf.mAlertDecideBeforeTime;
            }
            if (maxPastTime < mInf.mAveragingTime)
            {
                maxPastTime = mInf.mAveragingTime;
            }
            if (mInf.mWlevPreRelease > 0.0)
            {
                if (maxPastTime < mInf.mPreReleaseDecideBeforeTime)
                {
                    maxPastTime = mInf.mPreReleaseDecideBeforeTime;
                }
            }

            // For example, a longest window of 10800 s with a 3600 s step gives 10800/3600 + 1 = 4
            // slots. The extra slot is needed because the newest entry is never weighted in
            // GetPastRain or GetPastInflow.
            long stepNum = (long)(maxPastTime / m_csDltTime.TotalSec()) + 1;
            mInf.numberOfPastRainSteps = stepNum;

            mInf.mPastRain = new double[stepNum];
            mInf.mPastTime = new double[stepNum];
            mInf.mPastInflow = new double[stepNum];
            // Seeds slot 0 with the initial rain, the inflow and the current simulation time.
            UpdatePastData();



            return true;
        }





        /// <summary>
        /// 実行時に初期化(使用しない)
        /// </summary>
        /// <param name="csInitialData">プロパティ情報</param>
        /// <param name="lInputDataNum">入力元件数</param>
        /// <param name="csInputCellData">入力セル情報</param>
        /// <returns>処理の成否</returns>
        protected override bool OnlineInitialize(ref HymcoInterface.Data.McPropertyInfoRoot csInitialData, long lInputDataNum, ref HymcoInterface.Data.McReceiveCellDataIF[] csInputCellData)
        {
            // Does nothing and reports success.
            return true;
        }

        /// <summary>
        /// 計算処理
        /// </summary>
        /// <param name="lInputDataNum">入力元件数</param>
        /// <param name="csInputCellData">入力セル情報</param>
        /// <returns>計算結果</returns>
        protected override long Calculate(long lInputDataNum, ref HymcoInterface.Data.McReceiveCellDataIF[] csInputCellData)
        {
            HymcoCore.Tool.McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "Calculate", "<<Start>>");

            HyssopCore.HSData.HySCellData csCellD1 = null;
            // Both accumulators are cleared on each step, so inflows from the top ports are added
            // again from zero and rain takes the value of the last non-top port.
            mInf.mQinNext = 0.0;
            mInf.mRainNext = 0.0;

            for (long i = 0; i < lInputDataNum; i++)
            {
                if (DamModelDefine.IN_PATTERN_TOP.Equals(csInputCellData[i].GetReceivePatternID()))
                {
                    csInputCellData[i].SetCurrentTime(m_csSimTime + m_csDltTime);		//引数が絶対時間なので、現在時間をシミュレーション終了時間に更新
                    csCellD1 = csInputCellData[i].GetInterpolatedCell(0);
                    mInf.mQinNext += csInputCellData[i].Data(csCellD1, 0);
                }
                else
                {
                    // Every input that is not a top-inflow port is read as rain here. This relies
                    // on ReceiveConnectionCheck having limited the inputs to the two known
                    // patterns.
                    csInputCellData[i].SetCurrentTime(m_csSimTime + m_csDltTime);		//引数が絶対時間なので、現在時間をシミュレーション終了時間に更新
                    csCellD1 = csInputCellData[i].GetInterpolatedCell(0);
                    mInf.mRainNext = csInputCellData[i].Data(csCellD1, 0);
                }
            }

            // A zero or negative total inflow is replaced with the previous step's inflow, so a
            // gap in the upstream data holds the last value instead of draining the balance.
            if (mInf.mQinNext <= 0.0) mInf.mQinNext = mInf.mQinCurrent;

            // The history is updated before any look-back query in this step, so the averages
            // include the inflow and rain just read.
            UpdatePastData();

            //体積の収支から新しい体積を算定
            double inVolume = (mInf.mQinCurrent + mInf.mQinNext) * m_csDltTime.TotalSec() * 0.5;
            // Inflow is averaged over the step with the trapezoid rule, but outflow uses only the
            // previous step's release. For example, inflow going from 10 to 20 over 3600 s adds
            // 54000, and an outflow of 12 removes 43200, for a net gain of 10800.
            double outVolume = mInf.mQoutCurrent * m_csDltTime.TotalSec();
            mInf.mVol = mInf.mVol + inVolume - outVolume;

            //体積から水位を算定
            mInf.mWlev = WaterVolToLev(mInf.mVol);



            // The target starts at the highest normal level each step and is lowered only if the
            // end of the step falls inside a configured flood period.
            mInf.mWlevTarget = mInf.mWlevHighest;

            // GetPastInflow returns a volume over the averaging window, so dividing by the window
            // length gives the mean inflow rate. This regular release is the base value that the
            // operation methods adjust.
            mInf.mQregularrelease = GetPastInflow(mInf.mAveragingTime) / mInf.mAveragingTime;

            // Flood periods are matched by month and day only. The first period that holds the end
            // of the step supplies its limited level as the target.
            for (int n = 0; n < mInf.mLimitedNum; n++)
            {
                if (CompareDate(mInf.mFloodStartDate[n], m_csSimTime + m_csDltTime) && CompareDate(m_csSimTime + m_csDltTime, mInf.mFloodEndDate[n]))
                {
                    mInf.mFloodPeriodFlag = true;
                    mInf.mWlevTarget = mInf.mWlevLimited[n];
                    break;
                }
            }

            // The target volume is taken from the same level/volume table, so the operation
            // methods can compare storage directly with it.
            mInf.mVolTarget = WaterLevelToVol(mInf.mWlevTarget);
            double Qout_forecast = Release();

            // Condition 14 (irregular release) passes the inflow through unchanged and skips the
            // rate limit, the flood cap and the minimum.
            if (mInf.mCondNext != 14)
            {
                // The rate limit applies only to rising releases and only when a change-rate table
                // was loaded.
                if (mInf.mQmaxChangeRateNum > 0)
                {
                    if (Qout_forecast > mInf.mQoutCurrent)
                    {
                        double maxChangeRate = 0.0;
                        int m = 0;
                        // Finds the first table flow above the forecast. The rate stored with that
                        // flow is the allowed hourly increase for this release band.
                        for (m = 0; m < mInf.mQmaxChangeRateNum; m++)
                        {
                            if (Qout_forecast < mInf.mQmaxChangeFlowRate[m]) break;
                        }
                        // When the forecast is above every table flow, the last rate is scaled in
                        // proportion to forecast/last flow, so larger releases may rise faster.
                        if (m == mInf.mQmaxChangeRateNum)
                        {
                            maxChangeRate = Qout_forecast * mInf.mQmaxChangeRate[m - 1] / mInf.mQmaxChangeFlowRate[m - 1];
                        }
                        else
                        {
                            maxChangeRate = mInf.mQmaxChangeRate[m];
                        }
                        // The step change is turned into an hourly rate before the comparison. For
                        // example, going from 100 to 200 over a 600 s step is 600 per hour; with a
                        // limit of 60 the release becomes 100 + 60/3600 × 600 = 110.
                        if ((Qout_forecast - mInf.mQoutCurrent) / m_csDltTime.TotalSec() * 3600.0 > maxChangeRate)
                        {
                            Qout_forecast = mInf.mQoutCurrent + maxChangeRate / 3600.0 * m_csDltTime.TotalSec();
                        }
                    }

                }

                // The flood discharge is a hard upper bound and the minimum is a lower bound.
                // Because of this, condition 0's zero release still ends up at mQMinimum.
                if (Qout_forecast > mInf.mQflood)
                {
                    Qout_forecast = mInf.mQflood;
                }
                if (Qout_forecast < mInf.mQMinimum)
                {
                    Qout_forecast = mInf.mQMinimum;
                }
            }







            mInf.mQoutNext = Qout_forecast;


            //現在値を更新
            mInf.mAlertFlagCurrent = mInf.mAlertFlagNext;
            // The flags and flows decided in this step become the "current" values that the next
            // step's balance and decisions read.
            mInf.mPreReleaseFlagCurrent = mInf.mPreReleaseFlagNext;
            mInf.mQinCurrent = mInf.mQinNext;
            mInf.mQoutCurrent = mInf.mQoutNext;

            return 0;
        }



        private double GetFutureRain(double futureTime)
        {
            // Future rain is estimated as twice the latest rain value.
            return mInf.mRainNext * 2.0;
        }

        private bool DecideAlert()
        {
            // Dividing the rate × seconds sums by 3600 puts the past and future totals on a
            // per-hour basis. The future window covers this step plus the configured look-ahead.
            double futureRain = GetFutureRain(m_csDltTime.TotalSec() + mInf.mAlertDecideAfterTime) / 3600.0;
            double pastRain = GetPastRain(mInf.mAlertDecideBeforeTime) / 3600.0;
            if (futureRain + pastRain >= mInf.mAlertDecideRain)
            {
                return true;
            }
            // Inflow at or above half the flood discharge starts an alert whatever the rain is.
            if (mInf.mQinNext >= mInf.mQflood * 0.5)
            {
                return true;
            }
            // Once an alert is on, it holds while recent rain stays at or above the stop
            // threshold, or while the level is still more than 0.1% above the target.
            if (mInf.mAlertFlagCurrent)
            {
                double stopRain = GetPastRain(mInf.mAlertStopBeforeTime) / 3600.0;
                if (stopRain >= mInf.mAlertStopRain)
                {
                    return true;
                }
                if (mInf.mWlev >= mInf.mWlevTarget * 1.001)
                {
                    return true;
                }
            }
            // The peak flag is cleared only when the alert ends, so the after-peak state (15)
            // lasts for the whole alert episode.
            mInf.mPeakFlag = false;
            return false;
        }

        private bool DecidePreRelease()
        {
            // Pre-release starts only if past rain, forecast rain and the level above the
            // pre-release level all meet their thresholds together.
            if (!mInf.mPreReleaseFlagCurrent)
            {
                double pastRain = GetPastRain(mInf.mPreReleaseDecideBeforeTime) / 3600.0;
                double futureRain = GetFutureRain(mInf.mPreReleaseDecideAfterTime) / 3600.0;
                if (pastRain >= mInf.mPreReleaseDecideBeforeRain && futureRain >= mInf.mPreReleaseDecideAfterRain &&
                    mInf.mWlev > mInf.mWlevPreRelease)
                {
                    return true;
                }
            }
            else
            {
                // An active pre-release ends when the level has fallen to the pre-release level or
                // when inflow reaches the flood discharge.
                if (mInf.mWlev <= mInf.mWlevPreRelease)
                {
                    return false;
                }
                if (mInf.mQinNext >= mInf.mQflood)
                {
                    return false;
                }
            }
            // If neither branch decides, the current state carries over. So an inactive
            // pre-release stays off and an active one stays on.
            return mInf.mPreReleaseFlagCurrent;
        }

        private double Operation_Default()
        {
            // Releases the average inflow plus the storage above 99.9% of the target spread over
            // the long target time. For example, with storage 1.1e6, target 1e6 and a long target
            // time of 86400, this adds 101000/86400 ≈ 1.17.
            double Q = mInf.mQregularrelease + (mInf.mVol - mInf.mVolTarget * 0.999) / mInf.mLongTargetTime;
            return Q;
        }

        private double Operation_Alert()
        {
            double Q = Operation_Default();
            return Q;
        }

        private double Operation_ReadyPreRelease()
        {
            double Q = Operation_Default();
            return Q;
        }

        private double Operation_PreRelease()
        {
            double PreReleaseVolume = WaterLevelToVol(mInf.mWlevPreRelease);
            // Works the same way as the default rule, but draws down toward the pre-release level
            // over the shorter target time, and is capped at the maximum pre-release discharge.
            double Q = mInf.mQregularrelease + (mInf.mVol - PreReleaseVolume * 0.999) / mInf.mShortTargetTime;
            if (Q > mInf.mQmaxprerelease) Q = mInf.mQmaxprerelease;
            return Q;
        }

        private double Operation_PeakCut()
        {
            // Without a positive flow-rate setting, peak cut releases the flood discharge.
            // Otherwise it releases a linear function of the stored peak inflow, capped at the
            // flood discharge.
            double Q = mInf.mQflood;
            if (mInf.mQFlowRate > 0)
            {
                Q = mInf.mQpeakIn * mInf.mQFlowParameter + mInf.mQFlowRate;
                if (Q > mInf.mQflood) Q = mInf.mQflood;
            }
            return Q;
        }

        private double Operation_Irregular()
        {
            // Passes the current inflow straight through.
            double Q = mInf.mQinNext;
            return Q;

        }

        private double Operation_PeakAfter()
        {
            double Q;
            // Below the target volume, this falls back to the slow default drawdown. Above it, the
            // excess is released over the short target time.
            if (mInf.mVol < mInf.mVolTarget)
            {
                Q = Operation_Default();
            }
            else
            {
                Q = mInf.mQregularrelease + (mInf.mVol - mInf.mVolTarget * 0.999) / mInf.mShortTargetTime;
            }

            return Q;
        }







        private double Release()
        {
            double Q;
            // At or below the lowest level nothing is released (condition 0), and no alert or
            // pre-release decision is made.
            if (mInf.mWlev <= mInf.mWlevLowest)
            {
                mInf.mCondNext = 0;
                return 0.0;
            }
            else
            {
                // The condition codes set below are 1 and 2 for normal operation, 10 for alert, 11
                // for preparing pre-release, 12 for pre-release, 13 for peak cut, 14 for irregular
                // release and 15 for after the peak. DataFusion sends the chosen code on the
                // condition port.
                mInf.mAlertFlagNext = DecideAlert();
                if (mInf.mAlertFlagNext)
                {
                    // Pre-release is checked only while an alert is active and a positive
                    // pre-release level is configured.
                    if (mInf.mWlevPreRelease > 0.0)
                    {
                        mInf.mPreReleaseFlagNext = DecidePreRelease();
                        // The decision time is recorded only on the step where pre-release
                        // switches on, so the preparation time is counted from that moment.
                        if (!mInf.mPreReleaseFlagCurrent)
                        {
                            if (mInf.mPreReleaseFlagNext)
                            {
                                mInf.mPreReleaseDecidedTime = m_csSimTime + m_csDltTime;
                            }
                        }

                        if (mInf.mPreReleaseFlagNext)
                        {
                            // During the preparation time, the release follows the default rule
                            // (11). After it, the active drawdown runs (12).
                            if (m_csSimTime.TotalSec() + m_csDltTime.TotalSec() < mInf.mPreReleaseDecidedTime.TotalSec() +
                                mInf.mPreReleasePrepareTime)
                            {
                                mInf.mCondNext = 11;
                                Q = Operation_ReadyPreRelease();
                            }
                            else
                            {
                                mInf.mCondNext = 12;
                                Q = Operation_PreRelease();
                            }
                            return Q;
                        }


                    }

                    double Qout_QB;

                    // The peak-cut threshold is the flow-rate setting when it is positive, and
                    // otherwise the flood discharge.
                    Qout_QB = mInf.mQflood;
                    if (mInf.mQFlowRate > 0)
                    {
                        Qout_QB = mInf.mQFlowRate;
                    }
                    // Below the threshold, the alert rule applies until a peak has been cut. After
                    // that, the after-peak drawdown applies.
                    if (mInf.mQinNext < Qout_QB)
                    {
                        if (mInf.mPeakFlag != true)
                        {
                            mInf.mCondNext = 10;
                            Q = Operation_Alert();
                            return Q;
                        }
                        else
                        {
                            mInf.mCondNext = 15;
                            Q = Operation_PeakAfter();
                            return Q;

                        }
                    }
                    // Inflow has reached the threshold. If the level has also reached the
                    // irregular-release level, inflow passes straight through.
                    if (mInf.mWlev >= mInf.mWlevIrregularRelease)
                    {
                        mInf.mCondNext = 14;
                        Q = Operation_Irregular();
                        return Q;
                    }
                    // Marks that a peak cut took place, which routes later sub-threshold steps of
                    // the same alert to the after-peak rule.
                    mInf.mPeakFlag = true;
                    mInf.mCondNext = 13;
                    Q = Operation_PeakCut();
                    return Q;
                }
                else
                {
                    // Without an alert, both normal codes use the default rule. The code only
                    // records whether the level is above the target.
                    if (mInf.mWlev > mInf.mWlevTarget)
                    {
                        mInf.mCondNext = 1;
                        Q = Operation_Default();
                    }
                    else
                    {
                        mInf.mCondNext = 2;
                        Q = Operation_Default();
                    }
                    return Q;
                }
            }
        }

        /// <summary>
        /// 水位から貯水量に変換
        /// </summary>
        private double WaterLevelToVol(double aL)
        {
            // Piecewise linear interpolation through the loaded table, which assumes levels and
            // volumes rise together. For example, with levels {10, 20} and volumes {100, 300},
            // level 15 gives 100 + 200 × 5/10 = 200.
            double vol = 0.0;
            for (int i = 0; i < mInf.mIndexNum; i++)
            {
                if (aL < mInf.mLevIndex[i])
                {
                    if (i == 0)
                    {
                        // Below the first table level, volume is interpolated linearly from zero
                        // at level zero. For example, level 5 gives 100 × 5/10 = 50.
                        vol = mInf.mVolIndex[0] * aL / mInf.mLevIndex[0];
                    }
                    else
                    {
                        vol = mInf.mVolIndex[i - 1] + (mInf.mVolIndex[i] - mInf.mVolIndex[i - 1]) *
                            (aL - mInf.mLevIndex[i - 1]) / (mInf.mLevIndex[i] - mInf.mLevIndex[i - 1]);
                    }
                    break;
                }
            }

            // At or above the last level, the slope of the last segment is extended. For example,
            // level 25 gives 300 + 200 × 5/10 = 400. The parser requires more than two rows, so
            // index n−1 exists.
            if (aL >= mInf.mLevIndex[mInf.mIndexNum - 1])
            {
                int n = (int)(mInf.mIndexNum - 1);
                vol = mInf.mVolIndex[n] + (mInf.mVolIndex[n] - mInf.mVolIndex[n - 1]) *
                      (aL - mInf.mLevIndex[n]) / (mInf.mLevIndex[n] - mInf.mLevIndex[n - 1]);
            }


            return vol;
        }
        /// <summary>
        /// 貯水量から水位に変換
        /// </summary>
        private double WaterVolToLev(double aV)
        {
            // The inverse of WaterLevelToVol on the same table. It interpolates level from volume,
            // goes linearly from the origin below the first row and extrapolates above the last.
            double lev = 0.0;
            for (int i = 0; i < mInf.mIndexNum; i++)
            {
                if (aV < mInf.mVolIndex[i])
                {
                    if (i == 0)
                    {
                        lev = (aV) * mInf.mLevIndex[0] / mInf.mVolIndex[0];
                    }
                    else
                    {
                        lev = mInf.mLevIndex[i - 1] + (mInf.mLevIndex[i] - mInf.mLevIndex[i - 1]) *
                            (aV - mInf.mVolIndex[i - 1]) / (mInf.mVolIndex[i] - mInf.mVolIndex[i - 1]);
                    }
                    break;
                }
            }


            if (aV >= mInf.mVolIndex[mInf.mIndexNum - 1])
            {
                int n = (int)(mInf.mIndexNum - 1);
                lev = mInf.mLevIndex[n] + (mInf.mLevIndex[n] - mInf.mLevIndex[n - 1]) *
                      (aV - mInf.mVolIndex[n]) / (mInf.mVolIndex[n] - mInf.mVolIndex[n - 1]);
            }


            return lev;
        }

        /// <summary>
        /// Get past inflow volume from now to input past time.
        /// </summary>
        /// <param name="pastTime">From now to past time to want to get calculate. [s]</param>
        /// <returns>Inflow volume [m^3]</returns>
        private double GetPastInflow(double pastTime)
        {
            double sum = 0.0;
            double recordedTime = 0.0;
            // Walks the history from newest to oldest. Each older entry is weighted by the time
            // gap to the entry just newer than it, so slot 0's value is never weighted.
            for (int i = 1; i < mInf.numberOfPastRainSteps; i++)
            {
                // A time of zero marks a slot not yet filled.
                if (mInf.mPastTime[i] == 0.0)
                {
                    break;
                }

                // Stops at the first entry at or before the start of the look-back window.
                if (mInf.mPastTime[i] <= m_csSimTime.TotalSec() - pastTime)
                {
                    break;
                }
                sum += mInf.mPastInflow[i] * (mInf.mPastTime[i - 1] - mInf.mPastTime[i]);
                recordedTime += mInf.mPastTime[i - 1] - mInf.mPastTime[i];
            }
            // With no usable history, the current inflow is assumed to hold over the whole window.
            if (recordedTime == 0.0) return mInf.mQinNext * pastTime;

            // The covered volume is scaled up to the full window. For example, 3600 s covered with
            // a sum of 3600·q over a 7200 s window gives 7200·q.
            return sum * pastTime / recordedTime;
        }

        /// <summary>
        /// Get past rain from now to input past time.
        /// </summary>
        /// <param name="pastTime">From now to past time to want to get calculate. [s]</param>
        /// <returns>Rain</returns>
        private double GetPastRain(double pastTime)
        {
            double sum = 0.0;
            double recordedTime = 0.0;
            for (int i = 1; i < mInf.numberOfPastRainSteps; i++)
            {
                if (mInf.mPastTime[i] == 0.0)
                {
                    break;
                }
                if (mInf.mPastTime[i] <= m_csSimTime.TotalSec() - pastTime)
                {
                    break;
                }
                sum += mInf.mPastRain[i] * (mInf.mPastTime[i - 1] - mInf.mPastTime[i]) ;
                recordedTime += mInf.mPastTime[i - 1] - mInf.mPastTime[i];
            }
            // Follows the same weighting as GetPastInflow, falling back to the latest rain when no
            // history is recorded.
            if (recordedTime == 0.0) return mInf.mRainNext * pastTime;

            return sum * pastTime / recordedTime;
        }

        /// <summary>
        /// Update past data.
        /// </summary>
        private void UpdatePastData()
        {
            // Shifts each history entry one slot older and drops the oldest. The buffers must
            // already have been sized by Initialize.
            for (int i = (int)mInf.numberOfPastRainSteps - 1; i > 0; i--)
            {
                mInf.mPastRain[i] = mInf.mPastRain[i - 1];
                mInf.mPastTime[i] = mInf.mPastTime[i - 1];
                mInf.mPastInflow[i] = mInf.mPastInflow[i - 1];
            }

            mInf.mPastRain[0] = mInf.mRainNext;
            mInf.mPastInflow[0] = mInf.mQinNext;
            // Each slot is stamped with the simulation time at the call, and the look-back queries
            // measure their windows against it.
            mInf.mPastTime[0] = m_csSimTime.TotalSec();
        }

        /// <summary>
        /// 入力対応処理
        /// </summary>
        /// <param name="lOutputDataNum">出力先件数</param>
        /// <param name="csOutputCellData">出力データ情報</param>
        /// <returns>計算結果</returns>
        protected override long DataFusion(long lOutputDataNum, ref HymcoInterface.Data.McSendCellDataIF[] csOutputCellData)
        {
            HymcoCore.Tool.McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "DataFusion", "<<Start>>");

            HyssopCore.HSData.HySCellData[] csCellD1 = null;

            // The bottom port carries the outflow. The condition port carries level, volume and
            // condition code, in that order.
            for (long i = 0; i < lOutputDataNum; i++)
            {
                if (DamModelDefine.OUT_PATTERN_BOTTOM.Equals(csOutputCellData[i].GetSendPatternID()))
                {
                    csCellD1 = csOutputCellData[i].PrepareSendCellD1();
                    // After Calculate, mQoutCurrent equals the newly decided release.
                    csCellD1[0].m_dData[0] = mInf.mQoutCurrent;
                }
                else if (DamModelDefine.OUT_PATTERN_COND.Equals(csOutputCellData[i].GetSendPatternID()))
                {
                    csCellD1 = csOutputCellData[i].PrepareSendCellD1();
                    csCellD1[0].m_dData[0] = mInf.mWlev;
                    csCellD1[0].m_dData[1] = mInf.mVol;
                    csCellD1[0].m_dData[2] = mInf.mCondNext;
                }
            }

            return 0;
        }

        /// <summary>
        /// 時刻の比較(月日のみ)
        /// </summary>
        public bool CompareDate(HyssopCore.HSData.HySTime tTime1, HyssopCore.HSData.HySTime tTime2)
        {
            // Both times are treated as seconds since 1 January 1970, converted to calendar dates,
            // and compared by month and then day, ignoring the year.
            DateTime startTimeForUnixTime = DateTime.Parse("1/1/1970 0:0:0" );
            TimeSpan spanTime1 = TimeSpan.FromMilliseconds(tTime1.GetTime() * 1000.0);
            startTimeForUnixTime = startTimeForUnixTime.Add(spanTime1);
            int time1Month = startTimeForUnixTime.Month;
            int time1Day = startTimeForUnixTime.Day;
            startTimeForUnixTime = DateTime.Parse("1/1/1970 0:0:0");
            TimeSpan spanTime2 = TimeSpan.FromMilliseconds(tTime2.GetTime() * 1000.0);
            startTimeForUnixTime = startTimeForUnixTime.Add(spanTime2);
            int time2Month = startTimeForUnixTime.Month;
            int time2Day = startTimeForUnixTime.Day;

            // Returns true when the first date is on or before the second. For example, a start of
            // 1 June against a simulation date of 15 July gives true.
            if (time1Month > time2Month) return false;
            if ((time1Month == time2Month) && (time1Day > time2Day)) return false;

            return true;
        }





        /// <summary>
        /// The shared calculation state. It stays null until SetProperty binds it, so every other
        /// method depends on that call coming first.
        /// </summary>
        private DamModelInfo mInf = null;
        #endregion

        /********************/
        #region Service
        /// <summary>
        /// 静的パラメータの設定
        /// </summary>
        /// <param name="csCellMdlPropertyInfo">モデルプロパティ情報</param>
        public override bool SetProperty(HymcoInterface.Data.McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            HymcoCore.Tool.McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "<<Init>>");

            // Binds mInf to the base class's calculation-info object, so the values parsed below
            // live in that object.
            mInf = (DamModelInfo)this.m_csCalInfo;
            HymcoCore.Data.McCellModelPropertyInfo csPropertyInfo = csCellMdlPropertyInfo as HymcoCore.Data.McCellModelPropertyInfo;
            // When the property info is of another type, no step time or parameter file is read,
            // yet the method still reports success.
            if (csPropertyInfo != null)
            {
                m_csDltTime = new HyssopCore.HSData.HySTime(csPropertyInfo.GetStepTime());
                csPropertyInfo.GetInfo("m_pmtfile", ref mInf.m_pmtfile);
                int flag = 0;

                string line = "";
                // The parameter file is read line by line. Blank lines and lines starting with '#'
                // are skipped, and each remaining line is split on spaces.
                CommonMP.HYSSOP.CoreImpl.HSTools.HySFile reader = new CommonMP.HYSSOP.CoreImpl.HSTools.HySFile(mInf.m_pmtfile);
                try
                {
                    if (reader.Open(HyssopCore.HSTools.HySFile.OPEN_MODE.Read, HyssopCore.HSTools.HySFile.READ_WRITE_MODE.Text, HyssopCore.HSTools.HySFile.DIRECTORY_MODE.Absolute) < 0)
                    {
                        // File open error
                        throw new Exception("No File.");
                    }

                    while (true)
                    {
                        long ret = reader.ReadText(ref line);
                        // A return of 0 or -1 from ReadText ends the loop. Lines after the last
                        // expected section are read but not stored.
                        if (ret == 0 || ret ==-1)
                        {
                            // end of file
                            break;
                        }
                        if (line.Length < 1)
                        {
                            // empty line
                            continue;
                        }
                        if (line[0] == '#')
                        {
                            // comment line
                            continue;
                        }

                        string[] vals = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                        // flag is the index of the next expected section. A line with the wrong
                        // number of values returns false at once, without logging, but the finally
                        // block still closes the file.
                        switch (flag)
                        {
                            case 0:
                                // Section 0 holds the surcharge, irregular-release, highest,
                                // minimum and lowest levels, then the flood discharge and the
                                // minimum discharge.
                                if (vals.Length != 7) return false;
                                mInf.mWlevSurcharge = Double.Parse(vals[0]);
                                mInf.mWlevIrregularRelease = Double.Parse(vals[1]);
                                mInf.mWlevHighest = Double.Parse(vals[2]);
                                mInf.mWlevMinimum = Double.Parse(vals[3]);
                                mInf.mWlevLowest = Double.Parse(vals[4]);
                                mInf.mQflood = Double.Parse(vals[5]);
                                mInf.mQMinimum = Double.Parse(vals[6]);
                                flag++;
                                break;

                            case 1:
                                if (vals.Length != 2) return false;
                                {
                                    long month = Int64.Parse(vals[0]);
                                    long day = Int64.Parse(vals[1]);
                                    // Exactly two flood periods are supported. Sections 1 to 6
                                    // give each period's start month/day, end month/day and
                                    // limited level.
                                    mInf.mFloodStartDate = new HyssopCore.HSData.HySTime[2];
                                    mInf.mFloodEndDate = new HyssopCore.HSData.HySTime[2];
                                    mInf.mWlevLimited = new double[2];
                                    // Year 0 is used because only month and day are compared
                                    // later.
                                    mInf.mFloodStartDate[0] = CommonMP.HYSSOP.CoreImpl.HSTools.HySCalendar.CreateTime(0L, month, day,0L,0L,0L);
                                    flag++;
                                }
                                break;
                            case 2:
                                if (vals.Length != 2)
                                    return false;
                                {
                                    long month = Int64.Parse(vals[0]);
                                    long day = Int64.Parse(vals[1]);
                                    mInf.mFloodEndDate[0] = CommonMP.HYSSOP.CoreImpl.HSTools.HySCalendar.CreateTime(0L, month, day,0L,0L,0L);
                                    flag++;
                                }
                                break;

                            case 3:
                                if (vals.Length != 1) return false;
                                mInf.mWlevLimited[0] = Double.Parse(vals[0]);
                                flag++;
                                break;
                            case 4:
                                if (vals.Length != 2) return false;
                                {
                                    long month = Int64.Parse(vals[0]);
                                    long day = Int64.Parse(vals[1]);
                                    mInf.mFloodStartDate[1] = CommonMP.HYSSOP.CoreImpl.HSTools.HySCalendar.CreateTime(0L, month, day,0L,0L,0L);
                                    flag++;
                                }
                                break;
                            case 5:
                                if (vals.Length != 2) return false;
                                {
                                    long month = Int64.Parse(vals[0]);
                                    long day = Int64.Parse(vals[1]);
                                    mInf.mFloodEndDate[1] = CommonMP.HYSSOP.CoreImpl.HSTools.HySCalendar.CreateTime(0L, month, day,0L,0L,0L);
                                    flag++;
                                }
                                break;
                            case 6:
                                if (vals.Length != 1) return false;
                                mInf.mWlevLimited[1] = Double.Parse(vals[0]);
                                flag++;
                                // Resets the change-rate row count before section 7 reads its
                                // rows.
                                mInf.mLimitedNum = 2;
                                mInf.mQmaxChangeRateNum = 0;
                                break;
                            case 7:
                                // Section 7 is a list of two-value rows (hourly rate, flow
                                // threshold) ended by the seven-value pre-release line. At least
                                // one row is required before it.
                                if (vals.Length != 2)
                                {
                                    if (mInf.mQmaxChangeRateNum == 0) return false;
                                    if (mInf.mQmaxChangeRateNum == 1)
                                    {
                                        // A single row with a zero rate turns the rate limit off.
                                        if (mInf.mQmaxChangeRate[0] == 0.0) mInf.mQmaxChangeRateNum = 0;
                                    }
                                    if (vals.Length != 7) return false;
                                    mInf.mWlevPreRelease = Double.Parse(vals[0]);
                                    mInf.mQmaxprerelease = Double.Parse(vals[1]);
                                    mInf.mPreReleaseDecideBeforeTime = Double.Parse(vals[2]);
                                    mInf.mPreReleaseDecideBeforeRain = Double.Parse(vals[3]);
                                    mInf.mPreReleaseDecideAfterTime = Double.Parse(vals[4]);
                                    mInf.mPreReleaseDecideAfterRain = Double.Parse(vals[5]);
                                    mInf.mPreReleasePrepareTime = Double.Parse(vals[6]);
                                    flag++;
                                }
                                else
                                {
                                    // More than ten rows is treated as invalid.
                                    if (mInf.mQmaxChangeRateNum >= 10) return false;
                                    mInf.mQmaxChangeRate[mInf.mQmaxChangeRateNum] = Double.Parse(vals[0]);
                                    mInf.mQmaxChangeFlowRate[mInf.mQmaxChangeRateNum] = Double.Parse(vals[1]);
                                    mInf.mQmaxChangeRateNum++;
                                }
                                break;
                            case 8:
                                if (vals.Length != 2) return false;
                                mInf.mQFlowRate = Double.Parse(vals[0]);
                                mInf.mQFlowParameter = Double.Parse(vals[1]);
                                flag++;
                                // Resets the level/volume row count before section 9 reads its
                                // rows.
                                mInf.mIndexNum = 0;
                                break;
                            case 9:
                                if (vals.Length != 2) {
                                    // Section 9 holds level/volume table rows ended by the
                                    // six-value alert line. More than two rows are required, and
                                    // five of the six values are stored.
                                    if (mInf.mIndexNum <= 2) return false;
                                    if (vals.Length != 6) return false;
                                    mInf.mAlertDecideBeforeTime = Double.Parse(vals[0]);
                                    mInf.mAlertDecideAfterTime = Double.Parse(vals[1]);
                                    mInf.mAlertDecideRain = Double.Parse(vals[2]);
                                    mInf.mAlertStopBeforeTime = Double.Parse(vals[3]);
                                    mInf.mAlertStopRain = Double.Parse(vals[4]);

                                    flag++;
                                }
                                else
                                {
                                    mInf.mLevIndex[mInf.mIndexNum] = Double.Parse(vals[0]);
                                    mInf.mVolIndex[mInf.mIndexNum] = Double.Parse(vals[1]);
                                    mInf.mIndexNum++;
                                }
                                break;
                            case 10:
                                if (vals.Length != 2) return false;
                                // Section 10 holds the two alert-related time steps. These are
                                // stored but not read by the calculation here.
                                mInf.mTimeStepOffAlert = Double.Parse(vals[0]);
                                mInf.mTimeStepOnAlert = Double.Parse(vals[1]);
                                flag++;
                                break;
                            case 11:
                                if (vals.Length != 1) return false;
                                // Sections 11 to 13 hold the averaging time, the short target time
                                // and the long target time, all used as divisors in the release
                                // rules.
                                mInf.mAveragingTime = Double.Parse(vals[0]);
                                flag++;
                                break;
                            case 12:
                                if (vals.Length != 1) return false;
                                mInf.mShortTargetTime = Double.Parse(vals[0]);
                                flag++;
                                break;
                            case 13:
                                if (vals.Length != 1) return false;
                                mInf.mLongTargetTime = Double.Parse(vals[0]);
                                flag++;
                                break;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // A parse or open failure is logged with the file name and the last line read,
                    // and then reported as false.
                    HymcoCore.Tool.McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "Initialize", "FileStreamError:" + mInf.m_pmtfile + " Line:" + line);
                    HymcoCore.Tool.McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "Message:" + ex.Message);
                    HymcoCore.Tool.McLog.DebugOut(this.m_csSimTime, this.GetID(), this.GetType().ToString(), "SetProperty", "StackTrace:" + ex.StackTrace);
                    return false;
                }
                finally
                {
                    // Runs on every exit from the try block, including the early false returns.
                    reader.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// 動的パラメータの設定(使用しない)
        /// </summary>
        /// <param name="csCellMdlPropertyInfo">モデルプロパティ情報</param>
        public override bool SetOnlineProperty(HymcoInterface.Data.McCellModelPropertyIF csCellMdlPropertyInfo)
        {
            // Does nothing and reports success.
            return true;
        }
        #endregion
    }
}
